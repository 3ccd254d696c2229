/*
 * Slides a hint hand along its local X or Y axis for m_Duration seconds, then deactivates it; with
 * any other direction value it stays still and is still deactivated after that time.
 */
using UnityEngine;

namespace VRPlayer.GUIs {
    public class NUXHandMoveAnimation : MonoBehaviour {

        private float m_Elapsed;
        public float m_Duration = 2.0f;
        /// <summary>
        /// Set in Start to twice the absolute starting world coordinate on the chosen axis, so a
        /// hand starting at y = -1 travels 2 units.
        /// </summary>
        private float m_Distance;
        public NUXHandMoveDirection m_Direction;

        // Use this for initialization
        private void Start() {

            if (m_Direction == NUXHandMoveDirection.Y) {
                m_Distance = 2.0f * Mathf.Abs(transform.position.y);
            }
            else if (m_Direction == NUXHandMoveDirection.X) {
                m_Distance = 2.0f * Mathf.Abs(transform.position.x);
            }
        }
	
        // Update is called once per frame
        private void Update() {

            if (m_Direction == NUXHandMoveDirection.Y) {

                // Speed is m_Distance / m_Duration per second; 2 units over 2 seconds gives 1 unit
                // per second, along local axes because Translate defaults to self space.
                transform.Translate(Vector3.up * Time.deltaTime / m_Duration * m_Distance);

            }
            else if (m_Direction == NUXHandMoveDirection.X) {

                transform.Translate(Vector3.right * Time.deltaTime / m_Duration * m_Distance);

            }

            // m_Elapsed is never reset, so after one run a re-enabled hand deactivates on its
            // first Update.
            m_Elapsed += Time.deltaTime;

            if (m_Elapsed > m_Duration) {

                gameObject.SetActive(false);
            }

        }
    }
}
