/*
 * Asset holding a list of item prefabs, created from the editor's asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Droppables", menuName = "Droppables")]
public class Droppables : ScriptableObject
{
    public List<GameObject> items;
}
