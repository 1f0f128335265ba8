/*
 * Disables this object's Animator and this component once, 1.15–2.95 s after Start.
 */
using UnityEngine;

public class DisableAnimator : MonoBehaviour
{
    Animator animator;
    void Start()
    {
        animator = GetComponent<Animator>();
        Invoke(nameof(DisableAnimatorAndThis), Random.Range(1.15f, 2.95f));
    }


    void DisableAnimatorAndThis()
    {
        animator.enabled = false;
        this.enabled = false;
    }
}
