/*
 * Provides two MonoBehaviour singleton bases. SceneSingleton keeps the first instance that wakes
 * in a scene and clears it when that instance is destroyed. Singleton lazily loads, finds or
 * creates a persistent instance on first access of Instance, and destroys any later duplicate in
 * Awake.
 */
using UnityEngine;

namespace Five
{
    public class SceneSingleton<T> : MonoBehaviour where T : Component
    {
        private static T instance;

        public static T Instance { get { return instance; } }

        protected virtual void Awake()
        {
            // A second instance logs an error but stays alive; Instance keeps pointing to the
            // first.
            if (instance != null)
                Debug.LogError("Only one scene singleton instance can exist.");
            else
                instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }


    public class Singleton<T> : MonoBehaviour where T : Component
    {
        private const string ResourcesPath = "Singletons/";

        private static T instance;


        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // ToString gives the namespace-qualified name, so the prefab must sit at
                    // Singletons/ plus that full name, while a created fallback object is named
                    // with the short Name.
                    var type = typeof(T).ToString();
                    var t = Resources.Load<T>(ResourcesPath + type);
                    if (t != null)
                    {
                        instance = Instantiate<T>(t);
                        if (instance != null) DontDestroyOnLoad(instance.gameObject);
                    }
                }

                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance != null) DontDestroyOnLoad(instance.gameObject);
                }

                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }

                return instance;
            }
        }


        protected virtual void Awake()
        {
            // The first instance to wake persists across scene loads; any later one destroys its
            // whole GameObject.
            if (instance == null)
            {
                instance = this as T;

                DontDestroyOnLoad(gameObject);
            }
            else Destroy(gameObject);
        }
    }
}
