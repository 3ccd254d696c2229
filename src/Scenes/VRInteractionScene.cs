using UnityEngine;
using VRStandardAssets.Utils;

namespace VRPlayer.Scenes
{
    /// <summary>
    /// A scene that takes input: UsedVRInput is the VRInput on the used camera, ready when Awake
    /// ends.
    /// </summary>
    public abstract class VRInteractionScene : BaseScene
    {
        public VRInput UsedVRInput { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            UsedVRInput = UsedCamera.GetComponent<VRInput>();
            if (UsedVRInput == null)
            {
                throw new MissingComponentException("VRInput not attached!");
            }
        }
    }
}
