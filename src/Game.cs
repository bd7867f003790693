/*
 * Holds a shared list of terrain position groups; each TerrainPositionItem wraps one list of
 * Vector3 positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoSingleton<Game>
{
    /// <summary>
    /// 所有的地形位置
    /// </summary>
    public List<TerrainPositionItem> AllTerrainPositionItem=new List<TerrainPositionItem>();
}

[Serializable]
public class TerrainPositionItem
{
    /// <summary>
    /// 所有的地形位置
    /// </summary>
    public List<Vector3> AllTerrain = new List<Vector3>();
}
