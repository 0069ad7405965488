using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// A plain class made once, on first use.
    /// </summary>
    public class BF_Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new T();
                return _instance;
            }
        }
    }

    /// <summary>
    /// A component found in the scene, or made on its own object, on first use; kept across scene loads.
    /// </summary>
    public class BF_Singleton_MonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            // The first one made is the instance; a root one is kept across scene loads.
            if (_instance != null && _instance != this)
                return;
            _instance = this as T;
            if (transform.parent == null)
                DontDestroyOnLoad(gameObject);
        }
    }
}
