using UnityEngine;

namespace DortaTix
{
    /// <summary>
    /// Gives the registered instance of T. Until one has registered in its Awake, Instance looks it
    /// up among the active objects, so other Awakes can reach it first.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        /// <summary>
        /// Keeps the object across scene loads; a later copy, as a reloaded scene holds, destroys
        /// its own GameObject.
        /// </summary>
        [SerializeField] private bool _dontDestroyOnLoad;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so its registration lapses with it.
                if (_instance == null)
                {
                    return FindObjectOfType<T>();
                }

                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;

                if (_dontDestroyOnLoad)
                {
                    DontDestroyOnLoad(gameObject);
                }
            }
            else if (_dontDestroyOnLoad)
            {
                Destroy(gameObject);
            }
        }
    }
}
