/*
 * Abstract base for the app's scenes. On Awake it forces landscape orientation and makes sure the
 * scene has a camera rig. Unless the scene is a LoadingScene, it builds that rig by instantiating
 * the GVR rig and the camera UI from Resources, then adds a fade and a reticle to the rig's child
 * named "Main Camera". A subclass can instead assign gvrCameraHolder, gvrCamera and gvrCameraFade
 * before calling base.Awake. On either path Awake then requires all three and copies them into the
 * read-only UsedCamera* properties. A VideoPlayScene gets different distances plus a recenter
 * controller that is linked into the components of the video controller object.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using VRPlayer.GUIs;
using VRPlayer.MedaiPlayer;
using VRPlayer.Utils;

namespace VRPlayer.Scenes
{
    public abstract class BaseScene : MonoBehaviour
    {

        /// <summary>
        /// These are paths under a Resources folder. If a prefab is missing, Resources.Load returns
        /// null and Instantiate throws.
        /// </summary>
        private const string PREFABS_GVRMAIN = "GoogleVR/Prefabs/GvrMain";
        private const string PREFABS_VRCAMERAUI = "Prefabs/VRCameraUI";
        private const string PREFABS_RECENTER_UI_CONTROLLER = "Prefabs/Recenter UI Controller";
        /// <summary>
        /// The tag is looked up only for a VideoPlayScene. The tagged object must carry both
        /// VideoContainer and VideoPlayController.
        /// </summary>
        private const string TAG_VIDEO_CONTROLLER = "VideoController";

        private const string PREFABS_DEBUG_CANVAS = "Prefabs/Debug Canvas";

        /// <summary>
        /// These are assigned only at the end of Awake, so the public properties return null until
        /// Awake has completed.
        /// </summary>
        private GameObject usedCameraHolder;
        private GameObject usedCamera;
        private VRCameraFade usedCameraFade;

        /// <summary>
        /// Filled by CreateGvrComponent, or assigned beforehand by a subclass (see LoadingScene)
        /// before it calls base.Awake.
        /// </summary>
        protected GameObject gvrCameraHolder;
        protected GameObject gvrCamera;
        protected VRCameraFade gvrCameraFade;

        protected BaseScene()
        {
        }

        void OnApplicationPause(bool bPause)
        {

            if (!bPause)
            {
                
            }
        }

        protected virtual void Awake()
        {
            Screen.orientation = ScreenOrientation.Landscape;
            
            CreateDebugCanvas();
            //if not loading scene, create default gvr camera
            if (! (this is LoadingScene)) { 
                // After this call the three gvr fields are set only if a child named "Main Camera"
                // was found in the rig.
                CreateGvrComponent();
            }
            

            // The checks run after creation so they cover both the built rig and a
            // subclass-supplied one; a rig without a "Main Camera" child fails here.
            if (gvrCameraFade == null) {
                throw new MissingComponentException("GVR CameraFade not attached!");
            }

            if (gvrCamera == null) {
                throw new MissingComponentException("GVR Camera not attached!");
            }

            if (gvrCameraHolder == null) {
                throw new MissingComponentException("GVR CameraHolder not attached!");
            }

            usedCameraFade = gvrCameraFade;
            // gvrCamera is already a GameObject, so .gameObject returns the same object.
            usedCamera = gvrCamera.gameObject;
            usedCameraHolder = gvrCameraHolder;
        }

        private void  CreateGvrComponent(){
            
            // The rig and the camera UI are created as separate root objects; the UI is
            // re-parented under the camera below.
            GameObject gvrMain = Instantiate(Resources.Load(PREFABS_GVRMAIN, typeof(GameObject)) as GameObject);
            GameObject vrCameraUI = Instantiate(Resources.Load(PREFABS_VRCAMERAUI, typeof(GameObject)) as GameObject);
            
            gameObject.AddComponent<VRPlayer.Utils.GVREventListener>();
            
            // The rig is placed at world z = -8, or at z = 0 for a VideoPlayScene.
            gvrMain.transform.position = new Vector3(0, 0, getCameraDistance());
            gvrCameraHolder = gvrMain;
            
            // GetComponentsInChildren also returns the root's own Transform. The loop does not
            // stop at a match, so if several children are named "Main Camera", the last one wins
            // the gvr fields.
            Transform[] gvrMainTransforms = gvrMain.GetComponentsInChildren<Transform>();
            foreach (Transform gvrMainTransform in gvrMainTransforms)
            {
                if (gvrMainTransform.name == "Main Camera")
                {
                    Transform gvrMainCameraTransform = gvrMainTransform;
                    // SetParent keeps the world position by default, and the next line sets a
                    // world position. Other scenes put the UI at -7.68, which is 0.32 in front of
                    // the rig at -8; a VideoPlayScene puts it at 0.32 in front of a rig at 0.
                    vrCameraUI.transform.SetParent(gvrMainCameraTransform);
                    vrCameraUI.transform.position = new Vector3(0, 0, getVRCameraUIDistance());

                    // The fade lasts 1.5 s and fades in both on scene load and on Start; its image
                    // is assigned from "FadePanel" further down.
                    VRCameraFade gvrMainCameraFader = gvrMainCameraTransform.gameObject.AddComponent<VRCameraFade>();
                    gvrMainCameraFader.m_FadeDuration = 1.5f;
                    gvrMainCameraFader.m_FadeInOnSceneLoad = true;
                    gvrMainCameraFader.m_FadeInOnStart = true;

                    gvrCamera = gvrMainCameraTransform.gameObject;
                    gvrCameraFade = gvrMainCameraFader;

                    // The reticle is configured only if the camera UI has a "GUIReticle" child;
                    // otherwise its fields stay unset.
                    Reticle reticle = gvrMainCameraTransform.gameObject.AddComponent<Reticle>();
                    Transform[] vrCameraUITransfoms = vrCameraUI.GetComponentsInChildren<Transform>();
                    foreach (Transform vrCameraUITransfom in vrCameraUITransfoms)
                    {
                        if (vrCameraUITransfom.name == "GUIReticle")
                        {
                            reticle.m_Image = vrCameraUITransfom.gameObject.GetComponent<Image>();
                            reticle.m_ReticleTransform = vrCameraUITransfom;
                            reticle.m_Camera = gvrMainCameraTransform;
                            reticle.m_DefaultDistance = 200f;
                            reticle.m_UseNormal = true;
                        }
                        else if (vrCameraUITransfom.name == "FadePanel")
                        {
                            gvrMainCameraFader.m_FadeImage = vrCameraUITransfom.gameObject.GetComponent<Image>();
                        }
                    }

                    // Preconditions: an active object tagged VideoController must exist, and this
                    // same GameObject must carry a VideoPlayNoviceHlperController.
                    if (this is VideoPlayScene) {
                        GameObject recenterUIController = Instantiate(Resources.Load(PREFABS_RECENTER_UI_CONTROLLER, typeof(GameObject)) as GameObject);
                        GameObject videoController = GameObject.FindWithTag(TAG_VIDEO_CONTROLLER);

                        //clone recenter ui controller to gvrMainCameraTransform
                        recenterUIController.transform.SetParent(gvrMainCameraTransform);
                        RecenterController recenterController = recenterUIController.GetComponent<RecenterController>();

                        //set recenterController to video container
                        VideoContainer videoContainer = videoController.GetComponent<VideoContainer>();
                        recenterController.videoContainer = videoContainer;
                        // The GvrViewer component is read from the rig root, not from the camera.
                        videoContainer.gvrViewer = gvrMain.GetComponent<GvrViewer>();

                        //set recenterController to video player help controller
                        VideoPlayNoviceHlperController videoPlayNoviceHlperController = GetComponent<VideoPlayNoviceHlperController>();
                        videoPlayNoviceHlperController.gvrRecenterController = recenterController;

                        //set recender button gvrRecenter
                        VideoPlayController videoPlayController = videoController.GetComponent<VideoPlayController>();
                        // The recenter button receives the recenter UI GameObject itself, not its
                        // RecenterController.
                        videoPlayController.recenterButton.GetComponent<RecenterButton>().gvrRecenterController = recenterUIController;

                        //set lock button MainCamera
                        videoPlayController.lockButton.gvrMainCameraRectTransform = gvrMainCameraTransform;

                        // This is a second pass over the same camera-UI children, handing UI
                        // elements to the video components.
                        foreach (Transform vrCameraUITransfom in vrCameraUITransfoms)
                        {
                            if (vrCameraUITransfom.name == "GUIReticle")
                            {
                                videoPlayController.gvrReticleImage = vrCameraUITransfom.gameObject;
                            }
                            else if (vrCameraUITransfom.name == "HintPanel")
                            {
                                videoContainer.gvrRepositionHintPanel = vrCameraUITransfom.gameObject.GetComponent<Text>();
                            }
                            else if (vrCameraUITransfom.name == "GUIProgress")
                            {
                                RectTransform gvrProgress = vrCameraUITransfom.gameObject.GetComponent<RectTransform>();
                                // Sets the progress indicator to 1.5 × 1.5 in its RectTransform
                                // units.
                                gvrProgress.sizeDelta = new Vector2(1.5f, 1.5f);
                                
                            }
                        }
                    }
                }
            }
        }

        void CreateDebugCanvas()
        {

        }

        /// <summary>
        /// Returns the world z of the camera UI; it pairs with getCameraDistance to keep the UI
        /// 0.32 ahead of the rig.
        /// </summary>
        private float getVRCameraUIDistance() {
            var distance = -7.68f;
            if(this is VideoPlayScene){
                distance = 0.32f;
            }
            return distance;
        }

        private float getCameraDistance() {

            var distance = -8f;
            if (this is VideoPlayScene) {
                distance = 0f;
            }
            return distance;
        }

        private float getDebugCanvasDistance() {
            
            var distance = 8f;
            if (this is VideoPlayScene) {
                distance = 6f;
            }
            return distance;
        }

        /// <summary>
        /// This and the two properties below are null until Awake has finished successfully.
        /// </summary>
        public GameObject UsedCamera
        {
            get { return usedCamera; }
        }

        public GameObject UsedCameraHolder
        {
            get { return usedCameraHolder; }
        }

        public VRCameraFade UsedCameraFade
        {
            get { return usedCameraFade; }
        }
    }
}
