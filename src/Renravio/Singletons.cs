/*
 * Keeps one registered instance per type T in a static slot that can only be claimed while it is
 * empty. SingletonAsset and SingletonComponent forward to Singleton<T>, so both share that slot
 * for the same T.
 */
using UnityEngine;

namespace Renravio
{
    public class Singleton<T>
    {
        protected static T instance = default(T);
        public static T Instance
        {
            get
            {
                return instance;
            }
            // Drops the RegisterInstance result, so assigning over an existing instance silently
            // keeps the old one.
            set
            {
                RegisterInstance(value);
            }
        }

        /// <summary>
        /// Returns false for null or when the slot is taken; the holder must deregister first.
        /// </summary>
        public static bool RegisterInstance(T newInstance)
        {
            if (instance != null || newInstance == null)
            {
                return false;
            }
            instance = newInstance;
            return true;
        }

        public static bool DeregisterInstance(T callerInstance)
        {
            // Only the registered instance can clear the slot; any other caller gets false.
            if (!callerInstance.Equals(instance))
            {
                return false;
            }
            instance = default(T);
            return true;
        }
    }

    [System.Serializable]
    public class SingletonAsset<T> : ScriptableObject
    {
        public new static T Instance { get { return Singleton<T>.Instance; } set { Singleton<T>.Instance = value; } }
        public new static bool RegisterInstance(T newInstance) { return Singleton<T>.RegisterInstance(newInstance); }
        public new static bool DeregisterInstance(T callerInstance) { return Singleton<T>.DeregisterInstance(callerInstance); }
    }

    [System.Serializable]
    public class SingletonComponent<T> : MonoBehaviour
    {
        public new static T Instance { get { return Singleton<T>.Instance; } set { Singleton<T>.Instance = value; } }
        public new static bool RegisterInstance(T newInstance) { return Singleton<T>.RegisterInstance(newInstance); }
        public new static bool DeregisterInstance(T callerInstance) { return Singleton<T>.DeregisterInstance(callerInstance); }
    }
}
