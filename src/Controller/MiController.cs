/*
 * Each frame, turns this object to follow the controller orientation read from the attached
 * scene's VR input, with the quaternion's z component set to zero.
 */
namespace VRPlayer.Controller
{
    using UnityEngine;
    using VRPlayer.Scenes;
    using UnityEngine.EventSystems;

    public class MiController : MonoBehaviour {

        public VRInteractionScene vrScene;

        // Use this for initialization
        void Start () {
            // Fails at startup, so a missing scene reference shows up here and not as a null
            // dereference in every Update.
            if (vrScene == null)
            {
                throw new MissingComponentException ("VR Scene is not attached!");
            }
        }
        
        // Update is called once per frame
        void Update () {
            Quaternion rawQuanternion = vrScene.UsedVRInput.ControllerOrientation;
            transform.rotation = new Quaternion (rawQuanternion.x, rawQuanternion.y, 0, rawQuanternion.w);
        }
    }
}
