using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池: hands out copies of the scene's prefabs by name. A returned copy is only deactivated and
/// stays where it is, so callers that walk children by index keep their order.
/// </summary>
public class ObjectPool : MonoSingleton<ObjectPool>
{
    [Tooltip("可回收的预制体, 以名字取用")]
    public GameObject[] prefabs;
    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Reuses an inactive copy or makes a new one, puts it under parent, activates it, then runs OnSpawn.
    /// </summary>
    public GameObject Spawn(string name, Transform parent)
    {
        if (!pool.ContainsKey(name))
        {
            pool[name] = new List<GameObject>();
        }
        GameObject go = pool[name].Find(item => !item.activeSelf);
        if (go == null)
        {
            go = Instantiate(System.Array.Find(prefabs, prefab => prefab.name == name));
            pool[name].Add(go);
        }
        go.transform.SetParent(parent);
        go.SetActive(true);
        foreach (IRoeusable item in go.GetComponents<IRoeusable>())
        {
            item.OnSpawn();
        }
        return go;
    }

    /// <summary>
    /// An inactive object is already back in the pool, so nothing is done twice.
    /// </summary>
    public void Unspawn(GameObject go)
    {
        if (!go.activeSelf)
        {
            return;
        }
        foreach (IRoeusable item in go.GetComponents<IRoeusable>())
        {
            item.OnUnSpawn();
        }
        go.SetActive(false);
    }

    public void UnspawnAll()
    {
        foreach (List<GameObject> list in pool.Values)
        {
            foreach (GameObject go in list.ToArray())
            {
                Unspawn(go);
            }
        }
    }
}
