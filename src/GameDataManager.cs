/*
 * Static list of NPC GameObjects, reachable from any script without an instance.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    public static List<GameObject> NpcList = new List<GameObject>();
}
