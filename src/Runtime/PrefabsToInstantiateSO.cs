/*
 * Asset holding a list of prefabs, created from the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Prefabs To Instantiate", menuName = "ScriptableObjects/Prefabs To Instantiate")]
public class PrefabsToInstantiateSO : ScriptableObject
{
    public List<Object> prefabsList;
}
