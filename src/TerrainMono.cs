/*
 * Builds and clears the 3-by-3 grid of pooled terrain tiles under the
 * Canvas/RightDev/UI/TerrainALL node, with TerrainV2 mapping each tile's grid key to its object.
 * StartBrithTerrain takes each tile from the "terrain" pool, places it from Game.Instance's
 * position tables and stamps its x and y; ClearTerrain hands the active children back to
 * ObjectPool, and TerrainObject.OnUnSpawn removes its own key from TerrainV2.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 地图管理脚本
/// </summary>
public static class TerrainMono//地图管理类
{
    public static Dictionary<string, bool> isActivedic = new Dictionary<string, bool>();
    /// <summary>
    /// Keys join x and y as text with a comma, e.g. "1,12".
    /// </summary>
    public static Dictionary<string, GameObject> TerrainV2 = new Dictionary<string, GameObject>();

    /// <summary>
    /// 用于第一次生成
    /// </summary>
    public static void StartBrithTerrain()
    {
        //获取根节点
        GameObject ALL = GameObject.Find("Canvas/RightDev/UI/TerrainALL");
        //开始子对象生成
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                GameObject terrain = ObjectPool.Instance.Spawn("terrain", ALL.transform);
                // Outer index i picks the position row and becomes x, inner index j picks the
                // entry and becomes y, so i = 2, j = 0 is stored under "2,0".
                terrain.transform.localPosition = Game.Instance.AllTerrainPositionItem[i].AllTerrain[j];
                terrain.GetComponent<TerrainObject>().x = i;
                terrain.GetComponent<TerrainObject>().y = j;
                //保存坐标
                TerrainV2[i + "," + j] = terrain;
            }
        }
    }

    /// <summary>
    /// 激活字典中的物体
    /// </summary>
    public static void SetActiveDic()
    {
    }

    /// <summary>
    /// 清除地块
    /// </summary>
    public static void ClearTerrain()
    {
        //获取根节点
        GameObject ALL = GameObject.Find("Canvas/RightDev/UI/TerrainALL");
        //遍历子对象并回收
        int r = ALL.transform.childCount;
        for (int i = 0; i < r; i++)
        {
            if (ALL.transform.GetChild(i).gameObject.activeSelf)
            {
                ObjectPool.Instance.Unspawn(ALL.transform.GetChild(i).gameObject);
            }
        }
    }
}
