// Stand-in for Unity's GameObject (UnityEngine): a named, tagged node of the scene that holds a
// Transform and other components, and can be switched active and inactive.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        private bool m_Active = true;
        internal bool asset, kept, deferred;

        /// <summary>
        /// Any string is accepted here. Unity throws a UnityException when a tag that is not
        /// defined in the project is set.
        /// </summary>
        public string tag { get; set; }

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            tag = "Untagged";
            components.Add(new Transform { go = this });
            Engine.Created(this);
        }

        public GameObject(string name, params Type[] components) : this(name) {
            foreach (Type type in components) {
                AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>True for a registered asset (Resources.Register) and everything under it.</summary>
        internal bool IsAsset {
            get { return asset || (transform.parent != null && transform.parent.gameObject.IsAsset); }
        }

        /// <summary>Calls OnEnable/OnDisable on the hierarchy; deactivating stops its coroutines.</summary>
        public void SetActive(bool value) {
            if (m_Active == value) {
                return;
            }
            m_Active = value;
            Engine.SyncTree(this);
            if (!value) {
                foreach (MonoBehaviour script in GetComponentsInChildren<MonoBehaviour>(true)) {
                    Engine.StopCoroutines(script);
                }
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the [RequireComponent] ones first; Awake/OnEnable at once unless held by Engine.Build.</summary>
        public Component AddComponent(Type componentType) {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(required.requiredComponent) == null) {
                    AddComponent(required.requiredComponent);
                }
            }
            if (typeof(Transform).IsAssignableFrom(componentType)) {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) {
                    UseRectTransform();
                }
                return transform;
            }
            Component component = AddRaw(componentType);
            Engine.Sync(component);
            return component;
        }

        internal Component AddRaw(Type componentType) {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.go = this;
            components.Add(component);
            return component;
        }

        /// <summary>Replaces the Transform by a RectTransform with the same place in the hierarchy.</summary>
        internal void UseRectTransform() {
            Transform old = transform;
            RectTransform rect = new RectTransform { go = this };
            Cloner.CopyFields(old, rect, null);
            rect.m_Parent = old.m_Parent;
            if (old.m_Parent != null) {
                List<Transform> siblings = old.m_Parent.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            foreach (Transform child in old.children) {
                child.m_Parent = rect;
            }
            rect.children.AddRange(old.children);
            components[0] = rect;
            old.destroyed = true;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type) {
            return components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// This search also checks inactive objects on the way up. Unity's default
        /// GetComponentInParent only returns components found on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>The T on this object and its descendants, depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy) {
                Collect(found, includeInactive);
            }
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive) {
            if (includeInactive || m_Active) {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children) {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag) {
            return Engine.SceneObjects().Find(go => go.tag == tag);
        }
    }
}
