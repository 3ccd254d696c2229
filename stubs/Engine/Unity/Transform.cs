// Stand-in for Unity's Transform and RectTransform (UnityEngine): place, rotation and scale of a
// GameObject, and its parent and children. Positions are world positions kept per transform: they
// do not follow the parent. The rotation is kept as Euler angles.
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        [SerializeField] private Vector3 m_Euler;
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        [field: SerializeField] public Vector3 position { get; set; }
        [field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Euler angles in degrees, each kept in 0..360.</summary>
        public Vector3 eulerAngles {
            get { return m_Euler; }
            set { m_Euler = new Vector3(Quaternion.Repeat(value.x), Quaternion.Repeat(value.y), Quaternion.Repeat(value.z)); }
        }

        /// <summary>Same as eulerAngles: rotations do not follow the parent either.</summary>
        public Vector3 localEulerAngles {
            get { return eulerAngles; }
            set { eulerAngles = value; }
        }

        public Quaternion rotation {
            get { return Quaternion.Euler(m_Euler.x, m_Euler.y, m_Euler.z); }
            set { m_Euler = value.eulerAngles; }
        }

        public Transform parent {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) {
            return children[index];
        }

        /// <summary>Moves this transform under parent (null: to the top); the world position stays.</summary>
        public void SetParent(Transform parent) {
            if (m_Parent != null) {
                m_Parent.children.Remove(this);
            }
            m_Parent = parent ? parent : null;
            if (m_Parent != null) {
                m_Parent.children.Add(this);
            }
            Engine.SyncTree(gameObject);
        }

        public void Translate(Vector3 translation) {
            position += rotation * translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform {
        [field: SerializeField] public Vector2 sizeDelta { get; set; }
    }
}
