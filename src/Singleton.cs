using UnityEngine;

namespace VRPlayer
{
    /// <summary>
    /// The one instance of T, created on first use on its own object that is kept across scene
    /// loads. A destroyed instance compares equal to null, so the next use creates a new one.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject holder = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
