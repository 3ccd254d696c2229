/*
 * Help scene that starts the novice-video request coroutine from NoviceHelpDataService on Start.
 * While enabled, it answers cancel input by calling onBackPressed on the current Android activity.
 */
using VRPlayer.Constants;
using VRPlayer.Utils;
using VRPlayer.MedaiPlayer;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace VRPlayer.Scenes
{
    public class NoviceHelpScene : VRInteractionScene
    {
        public NoviceHelpScene(){

        }

        void Start()
        {
            StartCoroutine(VideoSourceWrapper.Instance.NoviceHelpDataService.RequestNoviceVideo());
        }

        private void OnEnable()
        {

            UsedVRInput.OnCancel += HandleCancel;        
        }

        private void OnDisable()
        {
            UsedVRInput.OnCancel -= HandleCancel;
        }

        private void HandleCancel()
        {

            // Disposes both Java references so none stays alive after the back press.
            using (AndroidJavaClass jc = new AndroidJavaClass(PluginConstant.UNITY_PLAYER))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("onBackPressed");
                jo.Dispose();
            }
        }
    }
}
