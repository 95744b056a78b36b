/*
 * Keeps one static Instance per derived type T. The first component to run Awake registers itself
 * and can optionally survive scene loads. Any later component of the same type logs a warning and
 * removes itself.
 */
using UnityEngine;

[DisallowMultipleComponent]
public abstract class MonoSingleton<T> : MonoBehaviour
where T: MonoBehaviour
{
    [Header("Singleton")]
    [SerializeField] bool m_DoNotDestroyOnLoad;

    public static T Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Subclasses that override Awake must call base.Awake, or Instance is never set.
    /// </summary>
    protected virtual void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning("MonoSingleton: object of type already exists, instance will be destroyed="+typeof(T).Name);
            // Only this component is destroyed; its GameObject stays.
            Destroy(this);
        }
        else
        {
            Instance = this as T;
            if (m_DoNotDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}
