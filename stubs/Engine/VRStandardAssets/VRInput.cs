// Stand-in for VRInput of Unity's VR sample assets (VRStandardAssets.Utils): turns the Cancel button
// into an event, and holds the controller orientation the host sets.
using System;
using UnityEngine;

namespace VRStandardAssets.Utils {
    public class VRInput : MonoBehaviour {
        public event Action OnCancel;

#pragma warning disable 67
        /// <summary>A long press of Cancel; nothing raises it here.</summary>
        public event Action OnLongCancel;
#pragma warning restore 67

        public Quaternion ControllerOrientation { get; set; } = Quaternion.identity;

        private void Update() {
            if (Input.GetButtonDown("Cancel") && OnCancel != null) {
                OnCancel();
            }
        }
    }
}
