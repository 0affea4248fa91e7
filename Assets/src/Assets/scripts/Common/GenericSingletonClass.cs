/*
 * Per-type singleton base, where each closed T keeps its own static instance. Instance returns a T
 * already in the scene or creates a GameObject carrying one. Awake keeps the first instance alive
 * across scene loads and destroys the GameObject of any later duplicate.
 */
using UnityEngine;

namespace Assets.scripts.common
{
    /// <summary>
    /// Generic Class to implement singleton design functionality.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GenericSingletonClass<T> : MonoBehaviour where T : Component
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject obj = new GameObject();
                        obj.name = typeof(T).Name;
                        instance = obj.AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        public virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Removes the whole duplicate GameObject, including any other components on it.
                Destroy(gameObject);
            }
        }
    }
}
