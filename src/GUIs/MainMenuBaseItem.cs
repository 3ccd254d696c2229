using UnityEngine;

namespace VRPlayer.GUIs {
    /// <summary>
    /// A tile of the main menu; gaze pops it up towards the viewer and back.
    /// </summary>
    public abstract class MainMenuBaseItem : MonoBehaviour {
        private const float POP_UP_Z = -0.5f;
        private const float POP_BACK_Z = 0f;

        public MeshRenderer[] thumbnailRenderers;

        /// <summary>
        /// Moves the tile from z to POP_UP_Z.
        /// </summary>
        protected void OnPopUp(float z) {
            MoveToZ(POP_UP_Z);
        }

        protected void OnPopBack(float z) {
            MoveToZ(POP_BACK_Z);
        }

        private void MoveToZ(float z) {
            Vector3 position = transform.position;
            transform.position = new Vector3(position.x, position.y, z);
        }
    }
}
