using UnityEngine;

namespace Midelio
{
    /// <summary>
    /// One shared behaviour of type T: the live one, found in the scene when not yet known,
    /// else made on a new GameObject.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        public virtual void Awake()
        {
            _instance = this as T;
        }
    }
}
