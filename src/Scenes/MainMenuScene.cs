/*
 * Main menu scene built on VRInteractionScene. Awake runs the base setup and then requires every
 * inspector text, the canvas and the dialog; Start fills the texts with translations.
 * RequestOutsideChain is first called 2 s after Start and then every 3 s, and Update shows the
 * dialog whenever the wrapper's OutsideChain is non-null. While the component is enabled, cancel
 * input either leaves an open folder in folder browse style or hands the back press to the Android
 * activity.
 */
using UnityEngine;
using UnityEngine.UI;
using VRPlayer.Constants;
using VRPlayer.GUIs;
using VRPlayer.MedaiPlayer;
using VRPlayer.Utils;
using VRPlayer.i18n;

namespace VRPlayer.Scenes
{
    public class MainMenuScene : VRInteractionScene
    {

        public Text categoryLocalVideoText;
        public Text categoryFeaturedVideoText;
        public MainMenuCanvas mainMenuCanvas;
        public Text emptyVideoText;
        public Text changeBrowseStyleText;
        public Text lookAroundText;

        public Text controllerBrowseText;
        public Text controllerResetText;

        public Dialog dialog;

        public MainMenuScene(){
        }

        protected override void Awake()
        {
            // base.Awake runs first, so the camera rig exists before these checks can throw.
            base.Awake();
            if (categoryLocalVideoText == null)
            {
                throw new MissingComponentException("Category All Text not attached!");
            }

            if (categoryFeaturedVideoText == null)
            {
                throw new MissingComponentException("Category Camera Text not attached!");
            }

            if (mainMenuCanvas == null)
            {
                throw new MissingComponentException("MainMenuCanvas not attached!");
            }

            if (emptyVideoText == null) {
                throw new MissingComponentException("Empty Video Text not attached!");
            }

            if (changeBrowseStyleText == null)
            {
                throw new MissingComponentException("Change Browse Style Text not attached!");
            }

            if (lookAroundText == null)
            {
                throw new MissingComponentException("Look Around Text not attached!");
            }

            if (controllerBrowseText == null)
            {
                throw new MissingComponentException("Controller Browse Text not attached!");
            }

            if (controllerResetText == null)
            {
                throw new MissingComponentException("Controller Reset Text not attached!");
            }

            if (dialog == null)
            {
                throw new MissingComponentException("Dialog not attached!");
            }
        }

        void Start()
        {
            categoryLocalVideoText.text = Translation.GetLanguage("CATEGORY_ALL");
            categoryFeaturedVideoText.text = Translation.GetLanguage("CATEGORY_CAMERA");
            emptyVideoText.text = Translation.GetLanguage("EMPTY_LOCAL_VIDEO");
            changeBrowseStyleText.text = Translation.GetLanguage("NUX_CHANGE_BROWSE_STYLE");
            lookAroundText.text = Translation.GetLanguage("NUX_LOOK_AROUND");
            controllerBrowseText.text = Translation.GetLanguage("NUX_CONTROLLER_BROWSE");
            controllerResetText.text = Translation.GetLanguage("NUX_CONTROLLER_RESET");

            // InvokeRepeating looks the method up by name, so this string must match the method
            // name exactly.
            InvokeRepeating("RequestOutsideChain",2,3);
        }

        void RequestOutsideChain()
        {
            // Skips the request whenever this component or its GameObject is not active and
            // enabled.
            if (isActiveAndEnabled)
            {
                VideoSourceWrapper.Instance.RequestOutsideChain();
            }
        }

        public void Update() {
            // Checked every frame; the dialog is only ever activated here, never hidden.
            if(VideoSourceWrapper.Instance.OutsideChain != null){
                dialog.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// This and the next two methods switch the empty-list message to match the video source
        /// being shown.
        /// </summary>
        public void ChangeLocalEmptyVideoText()
        {
            emptyVideoText.text = Translation.GetLanguage("EMPTY_LOCAL_VIDEO");
        }

        public void ChangeFeaturedEmptyVideoText()
        {
            emptyVideoText.text = Translation.GetLanguage("EMPTY_FEATURED_VIDEO");
        }

        public void ChangeAirPlayEmptyVideoText()
        {
            emptyVideoText.text = Translation.GetLanguage("AIRPLAY_EMPTY_VIDEO");
        }

        private void OnEnable() {

            // Subscribing in OnEnable and removing in OnDisable keeps at most one subscription
            // while the component is enabled.
            UsedVRInput.OnCancel += HandleCancel;
            UsedVRInput.OnLongCancel += HandleLongCancel;
        }

        private void OnDisable()
        {

            UsedVRInput.OnCancel -= HandleCancel;
            UsedVRInput.OnLongCancel -= HandleLongCancel;
        }

        private void HandleCancel()
        {
            // Cancel first steps out of an open folder and reloads the list; a second cancel then
            // reaches the Android back press.
            if (VideoSourceWrapper.Instance.IsFolderStyle() && VideoSourceWrapper.Instance.GetCurrentFolder() != null)
            {
                VideoSourceWrapper.Instance.SetCurrentFolder(null);
                mainMenuCanvas.ReloadingItems();
            }
            else
            {
                // The using block disposes the Java class; the activity reference is disposed
                // explicitly after the call.
                using (AndroidJavaClass jc = new AndroidJavaClass(PluginConstant.UNITY_PLAYER))
                {
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("onBackPressed");
                    jo.Dispose();
                }
            }
        }

        private void HandleLongCancel()
        {
         
        }


    }
}
