/*
 * Gives each subclass T one shared component that survives scene loads. Instance creates a new
 * GameObject carrying T on first access, and Awake keeps the first instance and destroys any later
 * object that carries T.
 */
using UnityEngine;

/// <summary>
/// DonDestory가 있는 싱클톤 모노비헤이비어
/// </summary>
/// <typeparam name="T"></typeparam>
/// <doc required="SingletonMono" depend-on="BaseMonoBehaviour" />
public class SingletonDonDestoryMono<T> : BaseMonoBehaviour where T : MonoBehaviour
{
    private static readonly object sync = new object();
    private static T instance = default(T);

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                lock (sync)
                {
                    // Adding T runs its Awake at once, which already registers the component as
                    // the instance.
                    instance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
            }
            return instance;
        }
    }

    public static bool HasInstance => instance != null;

    protected virtual void Awake()
    {
        if (instance != null)
        {
            if (!instance.Equals(this))
            {
                Destroy(gameObject);
            }
        }
        else
        {
            instance = GetComponent<T>();
            DontDestroyOnLoad(gameObject);
        }
    }
}
