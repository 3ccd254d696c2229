// Stand-in for Unity's object cloning and serialized-field rules (UnityEngine): Instantiate copies
// a hierarchy with new components and their serialized fields, pointing references inside the
// original at the matching clones. JsonUtility uses the same field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal static class Cloner {
        private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// What Unity serializes: public and [SerializeField] instance fields of the type and its
        /// base classes; not readonly, [NonSerialized] or delegate fields.
        /// </summary>
        internal static FieldInfo[] SerializedFields(Type type) {
            FieldInfo[] found;
            if (!fields.TryGetValue(type, out found)) {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        // Unity would not serialize a field of a type such as a Dictionary or a
                        // class without [Serializable], so its clone keeps the value the new
                        // instance sets itself; this check ignores the field type and copies such
                        // fields.
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType)) {
                            list.Add(f);
                        }
                    }
                }
                fields[type] = found = list.ToArray();
            }
            return found;
        }

        internal static Object Clone(Object original) {
            if (!original) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component component = original as Component;
            if (component != null) {
                GameObject copy = (GameObject)Clone(component.gameObject);
                return copy.components[component.gameObject.components.IndexOf(component)];
            }
            GameObject go = original as GameObject;
            // Unity can also instantiate other Object types, such as a ScriptableObject, but this
            // stub throws an ArgumentException for anything that is not a GameObject or a
            // component.
            if (go == null) {
                throw new ArgumentException("Only GameObjects and components can be instantiated.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Copy(go, null, map);
            root.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map) {
                if (pair.Key is Component) {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            Engine.Release(root);
            return root;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map) {
            GameObject copy = new GameObject(original.name);
            copy.deferred = true;
            copy.tag = original.tag;
            if (original.transform is RectTransform) {
                copy.UseRectTransform();
            }
            copy.SetActive(original.activeSelf);
            if (parent != null) {
                copy.transform.SetParent(parent);
            }
            map[original] = copy;
            map[original.transform] = copy.transform;
            for (int i = 1; i < original.components.Count; i++) {
                map[original.components[i]] = copy.AddRaw(original.components[i].GetType());
            }
            foreach (Transform child in original.transform.children) {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>Copies the serialized fields; references found in map point at the clones.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
            foreach (FieldInfo f in SerializedFields(from.GetType())) {
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map) {
            Object obj = value as Object;
            Object mapped;
            if (obj != null && map != null && map.TryGetValue(obj, out mapped)) {
                return mapped;
            }
            Array array = value as Array;
            if (array != null && array.Rank == 1) {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType) {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other value is shared by reference between the original and the clone, including
            // [Serializable] class instances inside copied arrays and lists. Unity serializes
            // those instances by value, so in Unity each clone gets its own copy.
            return value;
        }
    }
}
