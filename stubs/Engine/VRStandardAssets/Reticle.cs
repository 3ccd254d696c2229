// Stand-in for Reticle of Unity's VR sample assets (VRStandardAssets.Utils): the gaze pointer's
// settings; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace VRStandardAssets.Utils {
    public class Reticle : MonoBehaviour {
        public float m_DefaultDistance = 5f;
        public bool m_UseNormal;
        public Image m_Image;
        public Transform m_ReticleTransform;
        public Transform m_Camera;
    }
}
