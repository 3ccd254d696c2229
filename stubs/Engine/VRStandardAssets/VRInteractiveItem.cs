// Stand-in for VRInteractiveItem of Unity's VR sample assets (VRStandardAssets.Utils): something
// the user can gaze at and click. Whoever does the gazing (the host) calls Over, Out and Click.
using System;
using UnityEngine;

namespace VRStandardAssets.Utils {
    public class VRInteractiveItem : MonoBehaviour {
        public event Action OnOver;
        public event Action OnOut;
        public event Action OnClick;

        public bool IsOver { get; private set; }

        public void Over() {
            IsOver = true;
            Raise(OnOver);
        }

        public void Out() {
            IsOver = false;
            Raise(OnOut);
        }

        public void Click() {
            Raise(OnClick);
        }

        private static void Raise(Action handlers) {
            if (handlers != null) {
                Engine.Guard(handlers);
            }
        }
    }
}
