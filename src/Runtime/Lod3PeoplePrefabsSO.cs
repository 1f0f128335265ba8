/*
 * Asset holding 2D and 3D people prefab lists, created from the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Lod3PeoplePrefabs", menuName = "ScriptableObjects/Lod3 People Prefabs")]
public class Lod3PeoplePrefabsSO : ScriptableObject
{
    public List<Object> people2dPrefabsList;
    public List<Object> people3dPrefabsList;
}
