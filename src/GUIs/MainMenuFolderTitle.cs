/*
 * Keeps a Text showing the current folder's name, or the translated root-folder title when no
 * folder is selected, but only while browsing in folder style. Awake sets the first value, and
 * Update polls VideoSourceWrapper each frame, writing the Text only when the title differs from
 * the one last written.
 */
using UnityEngine;
using UnityEngine.UI;
using VRPlayer.DataModels;
using VRPlayer.i18n;
using VRPlayer.MedaiPlayer;

namespace VRPlayer.GUIs {
    [RequireComponent(typeof(Text))]
    public class MainMenuFolderTitle : MonoBehaviour {
        private Text folderTitle;
        private string lastTitle;
        
        private void Awake() {
            folderTitle = GetComponent<Text>();
            if (VideoSourceWrapper.Instance.IsFolderStyle()) {
                VideoFolder currentFolder = VideoSourceWrapper.Instance.GetCurrentFolder();
                if (currentFolder == null) {
                    folderTitle.text = Translation.GetLanguage("ROOT_FOLDER_TITLE");
                }
                else {
                    folderTitle.text = currentFolder.FolderName;
                }
                // Outside folder style, lastTitle stays null, so the first Update after switching
                // to folder style always writes the title.
                lastTitle = folderTitle.text;
            }
        }

        void Update() {
            if (!VideoSourceWrapper.Instance.IsFolderStyle()) {
                return;
            }

            string currentTitle = Translation.GetLanguage("ROOT_FOLDER_TITLE");
            VideoFolder currentFolder = VideoSourceWrapper.Instance.GetCurrentFolder();
            if (currentFolder != null) {
                currentTitle = currentFolder.FolderName;
            }
            if (currentTitle != lastTitle) {
                folderTitle.text = currentTitle;
                lastTitle = currentTitle;
            }
        }
    }
}
