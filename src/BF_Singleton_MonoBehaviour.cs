/*
 * Gives component type T one scene-wide instance. Instance returns the registered component, or
 * finds one in the scene, or creates a GameObject named after the type. Awake registers the
 * component and, when isPersistant is set, keeps it across scene loads.
 */
using UnityEngine;

public abstract class BF_Singleton_MonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    _instance = new GameObject().AddComponent<T>();
                    _instance.gameObject.name = _instance.GetType().Name;
                }
            }
            return _instance;
        }
    }

    [HideInInspector]
    public bool isPersistant = true;

    protected virtual void Awake()
    {
        if (isPersistant)
        {
            if (_instance == null || _instance == this as T)
            {
                _instance = this as T;
                // Marks the root object, so the whole hierarchy above this component survives
                // scene loads.
                DontDestroyOnLoad(transform.root.gameObject);
            }
            else
            {
                // A second persistent copy removes its own GameObject, leaving the first one
                // registered.
                DestroyObject(gameObject);
            }
        }
        else
        {
            _instance = this as T;
        }
    }

    public static bool HasInstance
    {
        get
        {
            return !IsDestroyed;
        }
    }

    public static bool IsDestroyed
    {
        get
        {
            // Unity's null check is also true for a destroyed component, so this reports true
            // after destruction.
            if (_instance == null)
            {
                return true;
            }

            return false;
        }
    }
}
