/*
 * The entry scene of the app. Instead of building a camera rig, it takes one from inspector
 * fields, shows a title that depends on the locale, and sends first-launch and language events.
 * Start then reads launch parameters from the current Android activity, reports analytics and runs
 * TryLoadMainMenu to pick the next scene. A local intent path or AirPlay path that
 * LocalDataService accepts leads to the video player. A featured video id starts a data request,
 * and Update later switches to the video player once the wrapper reports an intent type. Otherwise
 * the scene fades to the main menu. Each transition subscribes a loader to OnFadeComplete before
 * calling FadeOut(1f).
 */
using VRPlayer.Constants;
using VRPlayer.Utils;
using VRPlayer.MedaiPlayer;

using Fabric.Answers;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRPlayer.i18n;
using VRStandardAssets.Utils;
using System.Collections;
using System.Collections.Generic;


    namespace VRPlayer.Scenes {

        public class LoadingScene : BaseScene {


            #region default field
            public float loadingTime = 1.5f;
            public Text loadingText;
            public GameObject moonplayerTitle;
            public GameObject moonplayerChinaTitle;

            /// <summary>
            /// Set once in Update so that the featured-video transition subscribes and fades only
            /// one time.
            /// </summary>
            private bool sceneTransition;
            private float loadingTextAlphaTarget;
            private float loadingTextAlphaInterval = 0.01f;

            #endregion

            #region intent and third party search param
            /// <summary>
            /// Filled in Start from the Android activity. Any of these can be null or empty, which
            /// decides the branch in TryLoadMainMenu.
            /// </summary>
            private string intentVideoPath;
            private string videoId;
            private string airPlayVideoPath;
            #endregion


            //clone specify Gvr from super
            public GameObject gvrCameraHolderLoadngScene;
            /// <summary>
            /// These fields supply BaseScene's camera fields, because BaseScene does not build a
            /// rig for a LoadingScene.
            /// </summary>
            public Camera gvrCameraLoadngScene;
            public VRCameraFade gvrCameraFadeLoadngScene;

            protected override void Awake()
            {

                // The inspector references are checked before base.Awake because they are copied
                // into the base fields, and BaseScene's own null checks would otherwise fail.
                if (loadingText == null)
                {
                    throw new MissingComponentException("Loading Text not attached!");
                }

                if (gvrCameraHolderLoadngScene == null)
                {
                    throw new MissingComponentException("GvrCameraHolderLoadngScene not attached!");
                }

                if (gvrCameraLoadngScene == null)
                {
                    throw new MissingComponentException("GvrCameraLoadngScene not attached!");
                }
                if (gvrCameraFadeLoadngScene == null)
                {
                    throw new MissingComponentException("GvrCameraFadeLoadngScene not attached!");
                }

                gvrCameraHolder = gvrCameraHolderLoadngScene;
                gvrCamera = gvrCameraLoadngScene.gameObject;
                gvrCameraFade = gvrCameraFadeLoadngScene;
                // Activates the rig from the scene so that it is active for the fades used by the
                // transitions.
                gvrCameraHolder.SetActive(true);

                base.Awake();

                if (moonplayerTitle == null)
                {
                    throw new MissingComponentException("MoonplayerTitle not attached!");
                }
                if (moonplayerChinaTitle == null)
                {
                    throw new MissingComponentException("MoonplayerChinaTitle not attached!");
                }

                // Exactly one of the two titles is left active.
                if (LocaleLuaguageUtils.isCN())
                {
                    moonplayerChinaTitle.SetActive(true);
                    moonplayerTitle.SetActive(false);
                }
                else
                {
                    moonplayerChinaTitle.SetActive(false);
                    moonplayerTitle.SetActive(true);
                }

                
                // Only the presence of the key matters, not its value. The event is therefore sent
                // once, until PlayerPrefs are cleared.
                if (!PlayerPrefs.HasKey(PlayerPrefKey.FIRST_OPEN_APP))
                {
                    PlayerPrefs.SetString(PlayerPrefKey.FIRST_OPEN_APP, "FIRST_OPEN_APP");
                    PluginUtils.Umeng.Event(UmengEventType.UNITY_FIRST_OPEN_APP);
                }

                Dictionary<string, string> multiLanguageParam = new Dictionary<string, string>();
                // The event is sent with an empty parameter dictionary.
                PluginUtils.Umeng.Event(UmengEventType.UNITY_MULTI_LANGUAGE, multiLanguageParam);
               
                
            }

            // Use this for initialization
            void Start()
            {
                // Android-only: the current activity must expose the four getters called below,
                // each returning a Java string or null.
                AndroidJavaClass jc = new AndroidJavaClass(PluginConstant.UNITY_PLAYER);
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                intentVideoPath = jo.Call<string>("getIntentVideoPath");

                videoId = jo.Call<string>("getFeaturedVideoId");
                airPlayVideoPath = jo.Call<string>("getAirPlayVideoPath");
                string server = jo.Call<string>("getServer");
                jo.Dispose();
                jc.Dispose();
                // The AirPlay server is overridden only when the activity returned a non-empty
                // value.
                if (!string.IsNullOrEmpty(server))
                {
                    VideoSourceWrapper.Instance.AirPlayDataService.LoadedAirPlayServer = server;
                }
                

                // Without a saved preference the wrapper is left untouched, but the analytics
                // below still report FlatStyle. An unparsable saved value also falls back to
                // FlatStyle.
                VideoBrowseStyle browseStyle = VideoBrowseStyle.FlatStyle;
                if (PlayerPrefs.HasKey(PlayerPrefKey.BROWSE_STYLE_PREF_KEY))
                {
                    browseStyle = EnumUtils.TryParseEnum<VideoBrowseStyle>(PlayerPrefs.GetString(PlayerPrefKey.BROWSE_STYLE_PREF_KEY), VideoBrowseStyle.FlatStyle);
                    VideoSourceWrapper.Instance.SetVideoBrowseStyle(browseStyle);
                }

                //unity_analytics
                // The same two events go to both Unity Analytics and Fabric Answers with identical
                // names and parameters.
                Dictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("style", browseStyle.ToString());
                Analytics.CustomEvent(TrackingDataEventType.BROWSE_STYLE, parameter);

                parameter = new Dictionary<string, object>();
                parameter.Add("store", Config.CurrentPublisherStore);
                parameter.Add("sdk", ClientDeviceUtils.GetVRSDKType());
                parameter.Add("device", ClientDeviceUtils.GetDeviceType());
                Analytics.CustomEvent(TrackingDataEventType.USER_LOGIN, parameter);
 
                //fabric answers
                parameter = new Dictionary<string, object>();
                parameter.Add("style", browseStyle.ToString());
                Answers.LogCustom(TrackingDataEventType.BROWSE_STYLE, parameter);

                parameter = new Dictionary<string, object>();
                parameter.Add("store", Config.CurrentPublisherStore);
                parameter.Add("sdk", ClientDeviceUtils.GetVRSDKType());
                parameter.Add("device", ClientDeviceUtils.GetDeviceType());
                Answers.LogCustom(TrackingDataEventType.USER_LOGIN, parameter);

                
                PluginUtils.Umeng.Event(UmengEventType.UNITY_LAUNCH_VR);
                
                StartCoroutine(TryLoadMainMenu());
                
            }

            /// <summary>
            /// Checks sources in a fixed priority order: intent path, then AirPlay path, then
            /// featured id, then the main menu. The intent path is tested only for null, so an
            /// empty string still goes to GenerateIntentVideoByPath.
            /// </summary>
            IEnumerator TryLoadMainMenu()
            {
                if (intentVideoPath != null && VideoSourceWrapper.Instance.LocalDataService.GenerateIntentVideoByPath(intentVideoPath))
                {
                    // Subscribing before FadeOut ensures the loader runs when the one-second fade
                    // finishes.
                    UsedCameraFade.OnFadeComplete += SceneUtils.LoadVideoPlayer;
                    UsedCameraFade.FadeOut(1f);
                    yield break;
                }

                if (!string.IsNullOrEmpty(airPlayVideoPath) && VideoSourceWrapper.Instance.LocalDataService.GenerateIntentVideoByPath(airPlayVideoPath))
                {
                    UsedCameraFade.OnFadeComplete += SceneUtils.LoadVideoPlayer;
                    UsedCameraFade.FadeOut(1f);
                    yield break;
                }

                if (!string.IsNullOrEmpty(videoId))
                {
                    // No fade happens here; Update performs the transition once the request has
                    // made the wrapper report an intent type.
                    StartCoroutine(VideoSourceWrapper.Instance.SampleDataService.RequestFeatureVideoDataById(videoId));
                }

                else
                {
                    UsedCameraFade.OnFadeComplete += SceneUtils.LoadMainMenu;
                    UsedCameraFade.FadeOut(1f);
                }

                // Yields one frame and ends; all branching has already happened above.
                yield return null;
            }


            void Update()
            {
                // Polled every frame while videoId is set; the flag stops repeated subscriptions
                // to OnFadeComplete.
                if (!string.IsNullOrEmpty(videoId) && !sceneTransition && VideoSourceWrapper.Instance.IsIntentType())
                {
                    sceneTransition = true;
                    UsedCameraFade.OnFadeComplete += SceneUtils.LoadVideoPlayer;
                    UsedCameraFade.FadeOut(1f);
                }
            }
        }
    }
