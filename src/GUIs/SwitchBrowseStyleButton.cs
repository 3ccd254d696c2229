/*
 * Switches the main menu between flat and folder browsing. At Start, and on each click, it shows
 * the icon matching the current style and asks the CategoryController to redraw for that style; a
 * click also stores the new style in VideoSourceWrapper first. After switching, a click reloads
 * the MainMenuCanvas items and records the change as a Umeng event, a Unity Analytics event and a
 * Fabric Answers event. Clicks are ignored while the featured category is selected.
 */
using Fabric.Answers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using VRPlayer.Constants;
using VRPlayer.DataModels;
using VRPlayer.MedaiPlayer;
using VRStandardAssets.Utils;

namespace VRPlayer.GUIs {
    [RequireComponent(typeof(VRInteractiveItem))]
    public class SwitchBrowseStyleButton : MonoBehaviour {
        public Image folderIcon;
        public Image flatIcon;
        public MainMenuCanvas mainMenuCanvas;
        private CategoryController categoryController;
        private VRInteractiveItem vrInteractiveItem;

        private void Awake() {
            if (folderIcon == null) {
                throw new MissingComponentException("FolderIcon not attached!");
            }
            if (flatIcon == null) {
                throw new MissingComponentException("FlatIcon not attached!");
            }         
            if (mainMenuCanvas == null) {
                throw new MissingComponentException("MainMenuCanvas not attached!");
            }
            // GetComponentInParent searches this object and its ancestors, so the controller must
            // sit on one of them.
            categoryController = GetComponentInParent<CategoryController>();
            if (categoryController == null) {
                throw new MissingComponentException("CategoryController not attached!");
            }
            
        }

        void OnEnable() {
            vrInteractiveItem = GetComponent<VRInteractiveItem>();
            vrInteractiveItem.OnClick += HandleClick;
        }

        void OnDisable() {
            vrInteractiveItem.OnClick -= HandleClick;
        }
        private void Start() {

            // If the style is neither folder nor flat, neither branch runs and the icons stay as
            // set in the scene.
            if (VideoSourceWrapper.Instance.IsFolderStyle()) {
                RenderFolderStyleUI();
            }
            else if (VideoSourceWrapper.Instance.IsFlatStyle()) {
                RenderFlatStyleUI();
            }
        }

        public void RenderFlatStyleUI() {
            // Each style shows the other style's icon: flat style shows the folder icon, and
            // folder style shows the flat icon.
            if (!folderIcon.gameObject.activeSelf) {
                folderIcon.gameObject.SetActive(true);
            }
            if (flatIcon.gameObject.activeSelf) {
                flatIcon.gameObject.SetActive(false);
            }
            categoryController.RenderFlatStyleUI();
        }

        public void RenderFolderStyleUI() {
            if (folderIcon.gameObject.activeSelf) {
                folderIcon.gameObject.SetActive(false);
            }
            if (!flatIcon.gameObject.activeSelf) {
                flatIcon.gameObject.SetActive(true);
            }
            // Entering folder style always starts at the root, because the current folder is
            // cleared before the controller redraws.
            VideoSourceWrapper.Instance.SetCurrentFolder(null);
            categoryController.RenderFolderStyleUI();
        }

        private void HandleClick() {
            if (VideoSourceWrapper.Instance.GetCurrentCategory() == MediaType.FEATURED_VIDEO) {
                return;
            }

            PluginUtils.Umeng.Event(UmengEventType.UNITY_CLICK_SWITCH_BROWSER_MODE);

            // The style is switched before rendering, so the Render call and the analytics below
            // see the new value; if the style is neither, nothing switches, but the reload and
            // both events still happen.
            if (VideoSourceWrapper.Instance.IsFlatStyle()) {
                VideoSourceWrapper.Instance.SetVideoBrowseStyle(VideoBrowseStyle.FolderStyle);
                RenderFolderStyleUI();
            }
            else if (VideoSourceWrapper.Instance.IsFolderStyle()) {
                VideoSourceWrapper.Instance.SetVideoBrowseStyle(VideoBrowseStyle.FlatStyle);
                RenderFlatStyleUI();
            }

            mainMenuCanvas.ReloadingItems();

            //Unity
            {
                // Optional: set custom params
                Dictionary<string, object> customParams = new Dictionary<string, object>();
                // The parameter carries the enum name of the style just set, for example
                // FolderStyle after switching from flat.
                customParams.Add("set_to",
                    VideoSourceWrapper.Instance.GetVideoBrowseStyle().ToString());
                Analytics.CustomEvent(TrackingDataEventType.BROWSE_STYLE_CLICK, customParams);
            }

            //Answers
            {

                // Optional: set custom params
                Dictionary<string, object> customParams = new Dictionary<string, object>();
                customParams.Add("set_to",
                    VideoSourceWrapper.Instance.GetVideoBrowseStyle().ToString());
                //"set_to" : "FlatStyle/FolderStyle"
                Answers.LogCustom(TrackingDataEventType.BROWSE_STYLE_CLICK, customParams);
            }
        }
    }
}
