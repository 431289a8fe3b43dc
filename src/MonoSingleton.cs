/*
 * Gives each MonoBehaviour subclass T one shared instance: Instance returns the cached one, else
 * finds one in the scene, else creates a GameObject carrying T.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance)
            {
                return m_Instance;
            }

            m_Instance = FindObjectOfType(typeof(T)) as T;
                
            if (m_Instance == null)
            {
                // Adding T runs its Awake at once, which registers it and keeps it across scene
                // loads before this assignment completes.
                m_Instance = new GameObject(typeof(T).ToString(), typeof(T))
                    .GetComponent<T>();
                if (m_Instance == null)
                {
                    Debug.LogError("MonoSingleton: Problem during the creation of " + typeof(T));
                }
            }

            return m_Instance;
        }
    }
        
    protected virtual void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }

    protected virtual void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
