using UnityEngine;

namespace PelbeVik {
    /// <summary>
    /// The live T in the scene; after a scene load the destroyed one equals null and the new one is
    /// found again.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance {
            get {
                if(instance == null) {
                    instance = FindFirstObjectByType(typeof(T)) as T;
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = this as T;
        }
    }

    /// <summary>
    /// A plain class created once, on first use.
    /// </summary>
    public class SingletonClass<T> where T : class, new()
    {
        private static T instance;

        public static T Instance {
            get { return instance ??= new T(); }
        }
    }
}
