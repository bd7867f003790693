/*
 * Gives each subclass a static Instance that Awake sets. The last instance to wake overwrites it,
 * and Instance is null until some Awake runs.
 */
using UnityEngine;
/// <summary>
/// 脚本单例
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class MonoSingleton<T> : MonoBehaviour where T :MonoBehaviour
{
   static T m_instance=null;

    public static T Instance
    {
        get {
            return m_instance;
        }

    }

    /// <summary>
    /// 子类构造函数设为protect,保持单例的唯一性
    /// </summary>
    protected MonoSingleton() { }

   protected virtual void Awake()
    {
        m_instance = this as T;
    }


   
}
