/*
 * Enabling this component runs no code.
 */
using UnityEngine;

public class People3DGroupOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        
    }
}
