// Stand-in for Unity's Object, Component, Behaviour and MonoBehaviour (UnityEngine): the bases of
// everything in a scene. A destroyed Object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine {
    public class Object {
        private string m_Name = "";
        internal bool destroyed;

        /// <summary>
        /// Reading or setting the name of a destroyed object works normally here, while Unity
        /// throws MissingReferenceException.
        /// </summary>
        public virtual string name {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static implicit operator bool(Object o) {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            bool aliveA = a, aliveB = b;
            return aliveA && aliveB ? ReferenceEquals(a, b) : aliveA == aliveB;
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override string ToString() {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original) {
            return Cloner.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Cloner.Clone(original);
        }

        public static void Destroy(Object obj) {
            Engine.Destroy(obj);
        }

        /// <summary>Keeps the object across scene loads; Engine.Build no longer holds it back.</summary>
        public static void DontDestroyOnLoad(Object target) {
            // A GameObject that has a parent is marked as kept too, while Unity keeps only root
            // GameObjects and logs a warning for the others.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) {
                go.kept = true;
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
                    t.gameObject.deferred = false;
                }
            }
        }

        /// <summary>The active scene objects (or their components) of type T, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            return Engine.SceneObjects().SelectMany(go => go.components.Prepend<Object>(go)).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object {
        internal GameObject go;
        internal bool awoken, live, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public override string name {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return go.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component {
        [SerializeField] private bool m_Enabled = true;

        /// <summary>Setting it calls OnEnable/OnDisable while the object is active.</summary>
        public bool enabled {
            get { return m_Enabled; }
            set {
                if (m_Enabled != value) {
                    m_Enabled = value;
                    Engine.Sync(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return live; } }
    }

    /// <summary>Base of scripts: Awake, OnEnable, Start, Update, OnDisable, OnDestroy are called by name.</summary>
    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() {
            Engine.StopCoroutines(this);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName = null) {
            Engine.CancelInvokes(this, methodName);
        }
    }
}
