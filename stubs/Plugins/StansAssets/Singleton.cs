// Stand-in for Stan's Assets SA.Common.Pattern.Singleton<T> (not the real asset): a component made on its own
// object on first use and kept across scene loads.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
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
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                }
                return _instance;
            }
        }

        /// <summary>Whether the instance exists (without making it).</summary>
        public static bool HasInstance => _instance != null;
    }
}

/// <summary>The calls one stand-in area received, in order (tests read it); each is also logged.</summary>
public sealed class SA_CallLog : System.Collections.Generic.List<string>
{
    private readonly string _area;

    public SA_CallLog(string area) { _area = area; }

    public void Record(string call)
    {
        Add(call);
        Debug.Log("[" + _area + "] " + call);
    }
}
