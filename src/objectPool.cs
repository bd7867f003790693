/*
 * Lazily created singleton pool that keeps inactive GameObjects in lists keyed by name and parks
 * them under Canvas/PoolFather. _Instantiate hands out a stored object under the prefab's name or
 * instantiates a new one; _Destory parks, deactivates and files an object back.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectPool
{
    private static readonly UnityEngine.Object locker = new UnityEngine.Object();
    public GameObject PoolFather;
    private static objectPool instance;
    public static Dictionary<string, List<GameObject>> Pool;//GmeaObject对象池

    //道具的预制体
    public GameObject[] diaoyu;

    //获取并创建该类的一个单例
    public static objectPool GetInstance()
    {
        if (instance == null)
        {
            lock (locker)
            {
                if (instance == null)
                {
                    instance = new objectPool();
                }
            }
        }
        return instance;
    }
    
    private objectPool()
    {
        Pool = new Dictionary<string, List<GameObject>>();
        PoolFather = GameObject.Find("Canvas/PoolFather");
    }
    
    //实例化一个游戏对象
    public GameObject _Instantiate(GameObject go1)//实例化游戏物体对象
    {       
        GameObject go = null;
        // Takes the first stored object; a reused object keeps its clone name, so it files back
        // under the same key.
        if (Pool.ContainsKey(go1.name) && Pool[go1.name].Count > 0)
        {
            go = Pool[go1.name][0];
            Pool[go1.name].RemoveAt(0);
        }

        if (go == null)
        {
            go = GameObject.Instantiate(go1);
        }
        go.SetActive(true);

        return go;
    }

    //摧毁一个游戏对象
    public void _Destory(GameObject go)
    {
        go.transform.SetParent(GetInstance().PoolFather.transform);
        go.SetActive(false);
        // Drops the last 7 characters, the length of "(Clone)" that Instantiate appends, so
        // "Coin(Clone)" is filed under "Coin", the name _Instantiate looks up.
        string goname = go.name.Substring(0, go.name.Length - 7); //清除在后面的(clone)符号
        if (Pool.ContainsKey(goname))
        {
            Pool[goname].Add(go);
        }
        else
        {
            Pool[goname] = new List<GameObject>();
            Pool[goname].Add(go);
        }

    }
}
