/*
 * Base for components that should exist once and survive scene loads. Instance looks for an
 * existing T in the scene or, failing that, creates a new GameObject named after T with T
 * attached. Awake keeps the first instance and destroys the GameObject of any later one.
 */
using UnityEngine;

namespace Assets.scripts.common
{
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
                        instance = new GameObject() { name = typeof(T).Name }.AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        public virtual void Awake()
        {
            if (instance == null || instance == this)
            {
                instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
