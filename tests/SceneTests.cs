/*
 * Drives the app's scenes end to end: each test loads a scene through SceneManager and steps the
 * engine frame by frame until a scene, a named object or a tile count appears. It then checks
 * scene objects, saved PlayerPrefs and the recorded analytics events. The constructor resets
 * shared state through Support, registers the host scenes once per process, starts a local video
 * service and subscribes to the activity's back event; Dispose undoes this in reverse. The helper
 * methods find objects by name, click interactive items and press Cancel, and most run one frame
 * afterwards so the scene reacts before the next check.
 */
using System;
using System.IO;
using System.Linq;
using com.unity3d.player;
using PluginUtils;
using Servers;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRPlayer.DataModels;
using VRPlayer.GUIs;
using VRPlayer.MedaiPlayer;
using VRPlayer.Scenes;
using VRStandardAssets.Utils;
using Xunit;

namespace VRPlayer.Tests
{
    /// <summary>
    /// The scenes, run through the host's scene builders and the engine's frame loop.
    /// </summary>
    public class SceneTests : IDisposable
    {
        /// <summary>
        /// Static because xUnit builds a new instance for each test, so the scenes are registered
        /// on the first construction only and stay registered for the rest of the run.
        /// </summary>
        private static bool registered;
        /// <summary>
        /// Local video service for this test, started on a free port in the constructor and stopped
        /// in Dispose.
        /// </summary>
        private readonly VideoServiceServer service;
        /// <summary>
        /// Counts the activity's BackPressed events; each test gets a new instance, so the count
        /// starts at 0 in every test.
        /// </summary>
        private int backPressed;

        public SceneTests()
        {
            // The reset comes first so that engine, prefs and phone state left by an earlier test
            // cannot leak into this one.
            Support.Reset();
            if (!registered)
            {
                HostScenes.Register();
                registered = true;
            }
            int port = Support.FreePort();
            service = new VideoServiceServer(port, Support.ServiceData);
            service.Start();
            // Pairs the host name used by featured video URLs with the port of the service started
            // above, so those requests reach it.
            Environment.SetEnvironmentVariable("WWW_HOSTS", "api.video-service.example=127.0.0.1:" + port);
            UnityPlayerActivity.BackPressed += OnBackPressed;
        }

        public void Dispose()
        {
            // BackPressed is a static event, so without this every earlier test instance would
            // stay subscribed and keep counting later presses.
            UnityPlayerActivity.BackPressed -= OnBackPressed;
            service.Stop();
            // Fails the test when the engine recorded an exception, even if all of the test's own
            // assertions passed.
            Assert.Null(Engine.LastException);
        }

        private void OnBackPressed()
        {
            backPressed++;
        }

        private static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            WaitFor(scene);
        }

        private static void WaitFor(string scene)
        {
            Support.RunUntil(() => SceneManager.GetActiveScene().name == scene);
            // One more frame runs after the scene turns active, before control returns to the
            // test.
            Engine.RunFrame(1f / 60f);
        }

        private static GameObject[] FindAll(string name)
        {
            // Also matches name + "(Clone)" so that instantiated copies of a prefab, such as list
            // tiles, are found too.
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go.name == name || go.name == name + "(Clone)").ToArray();
        }

        private static GameObject Find(string name)
        {
            // Returns null when nothing matches, which the Assert.Null checks for absent objects
            // depend on.
            return FindAll(name).FirstOrDefault();
        }

        private static void Click(GameObject target)
        {
            // Goes through the item's VRInteractiveItem, so the target must carry one; otherwise
            // GetComponent yields null and the call throws.
            target.GetComponent<VRInteractiveItem>().Click();
            Engine.RunFrame(1f / 60f);
        }

        private static string Title(GameObject tile)
        {
            // Takes the first Text under the tile, inactive ones included, as the tile's title.
            return tile.GetComponentsInChildren<Text>(true)[0].text;
        }

        private static void Cancel()
        {
            Input.SetButtonDown("Cancel");
            Engine.RunFrame(1f / 60f);
        }

        private static GameObject[] Tiles(string name, int count)
        {
            // Waits for exactly count matches, not at least that many, then queries again to
            // return them; it times out after RunUntil's default 10 s.
            Support.RunUntil(() => FindAll(name).Length == count);
            return FindAll(name);
        }

        [Fact]
        public void LaunchShowsTheTitleSendsEventsAndRestoresTheStyle()
        {
            // Chinese and a saved folder style are set before the first load, so the loading scene
            // and the browse style start from them.
            Application.systemLanguage = SystemLanguage.Chinese;
            PlayerPrefs.SetString("BROWSE_STYLE_PREF_KEY", "FolderStyle");
            // A freshly picked free port; the test only checks that this address is passed on to
            // the AirPlay data service.
            UnityPlayer.currentActivity.Server = "http://127.0.0.1:" + Support.FreePort() + "/";
            Load("Loading");
            // With Chinese as the system language the loading scene shows ChinaTitle and not
            // Title.
            Assert.NotNull(Find("ChinaTitle"));
            Assert.Null(Find("Title"));
            WaitFor("MainMenu");

            Assert.True(VideoSourceWrapper.Instance.IsFolderStyle());
            Assert.Equal(UnityPlayer.currentActivity.Server, VideoSourceWrapper.Instance.AirPlayDataService.LoadedAirPlayServer);
            // Single also requires that exactly one browse_style event was recorded.
            Assert.Equal("FolderStyle", Analytics.Events.Single(e => e.name == "browse_style").data["style"]);
            Assert.Contains(Analytics.Events, e => e.name == "user_login");
            // Each of these ids must be recorded exactly once on this first launch.
            foreach (string id in new[] { "unity_first_open_app", "unity_multi_language", "unity_launch_vr" })
            {
                Assert.Single(Umeng.Events, e => e.eventId == id);
            }

            // Only the engine is reset here, not PlayerPrefs, so the second launch runs with the
            // state this launch saved and is expected to omit the first-open event.
            Engine.Reset();
            Application.systemLanguage = SystemLanguage.English;
            Load("Loading");
            Assert.NotNull(Find("Title"));
            Assert.DoesNotContain(Umeng.Events, e => e.eventId == "unity_first_open_app");
        }

        [Theory]
        [InlineData("intent", "/sdcard/Movies/a.mp4")]
        [InlineData("airplay", "http://127.0.0.1:9/Movies/a.mp4")]
        [InlineData("featured", "http://api.video-service.example/media/201-ld.mp4")]
        public void LaunchExtrasGoStraightToTheVideoPlayer(string extra, string path)
        {
            UnityPlayerActivity activity = UnityPlayer.currentActivity;
            // Exactly one of the three launch sources is set per case and the other two are
            // cleared; the featured case supplies only the id 201 and expects the path from its
            // InlineData row.
            activity.IntentVideoPath = extra == "intent" ? path : null;
            activity.AirPlayVideoPath = extra == "airplay" ? path : null;
            activity.FeaturedVideoId = extra == "featured" ? "201" : null;
            Load("Loading");
            WaitFor("VideoPlayer");
            Assert.Equal(path, VideoSourceManager.Instance.IntentVideo.Path);
        }

        [Fact]
        public void LocalVideosShowAsTilesWithNameAndDuration()
        {
            Load("MainMenu");
            // The 4 tiles come from the example video folder that Support.Reset points the gallery
            // at.
            GameObject[] tiles = Tiles("MainMenuVideoItem", 4);
            GameObject seaTrip = tiles.Single(t => Title(t) == "Sea Trip.mp4");
            Assert.Equal("01:30", seaTrip.GetComponent<MainMenuVideoItem>().durationTitle.text);
            // Thumbnails arrive after the tiles, so this waits for the texture instead of
            // asserting at once.
            Support.RunUntil(() => seaTrip.GetComponent<MeshRenderer>().material.mainTexture != null);
            Assert.Null(Find("EmptyVideoText"));
        }

        [Fact]
        public void FoldersOpenCloseAndHandBackAtTheTop()
        {
            VideoSourceWrapper.Instance.SetVideoBrowseStyle(VideoBrowseStyle.FolderStyle);
            Load("MainMenu");
            GameObject movies = Tiles("MainMenuFolderItem", 3).Single(t => Title(t) == "Movies");
            // City has no thumbnail and keeps the icon in its slot; Sea Trip's fills the next one.
            MainMenuFolderItem folder = movies.GetComponent<MainMenuFolderItem>();
            // Waits for slot 1 to leave the default icon before checking that slot 0 kept it.
            Support.RunUntil(() => folder.thumbnailRenders[1].material.mainTexture != folder.defaultIconTexture);
            Assert.Same(folder.defaultIconTexture, folder.thumbnailRenders[0].material.mainTexture);
            Click(movies);
            // Clicking Movies replaces the 3 folder tiles with its 2 video tiles; one more frame
            // runs before the folder title is read.
            Assert.Equal(2, Tiles("MainMenuVideoItem", 2).Length);
            Engine.RunFrame(1f / 60f);
            Assert.Equal("Movies", Find("FolderTitle").GetComponent<Text>().text);

            // Cancel inside a folder returns to the folder list and is not handed to the activity,
            // so backPressed stays 0.
            Cancel();
            Tiles("MainMenuFolderItem", 3);
            Engine.RunFrame(1f / 60f);
            Assert.Equal("All Folders", Find("FolderTitle").GetComponent<Text>().text);
            Assert.Equal(0, backPressed);
            // At the top folder list, Cancel is handed to the activity and raises BackPressed
            // once.
            Cancel();
            Assert.Equal(1, backPressed);
        }

        [Fact]
        public void StyleButtonSwitchesAndSavesButNotInFeatured()
        {
            Load("MainMenu");
            // The default style is the flat list: 4 video tiles and no folder title.
            Tiles("MainMenuVideoItem", 4);
            Assert.Null(Find("FolderTitle"));
            Click(Find("SwitchBrowseStyleButton"));
            Tiles("MainMenuFolderItem", 3);
            Assert.NotNull(Find("FolderTitle"));
            // The new style is saved under the same key that the launch test seeds.
            Assert.Equal("FolderStyle", PlayerPrefs.GetString("BROWSE_STYLE_PREF_KEY"));
            Assert.Equal("FolderStyle", Analytics.Events.Single(e => e.name == "browse_style_click").data["set_to"]);
            Assert.Single(Umeng.Events, e => e.eventId == "unity_click_switch_browser_mode");

            // On the featured tab the switch button must change nothing: the style stays folder
            // and the click event count stays at one.
            Click(Find("FeaturedVideoTab"));
            Click(Find("SwitchBrowseStyleButton"));
            Assert.True(VideoSourceWrapper.Instance.IsFolderStyle());
            Assert.Single(Umeng.Events, e => e.eventId == "unity_click_switch_browser_mode");
        }

        [Fact]
        public void PlayLoadsTheVideoSceneAndIgnoresClicksDuringTheFade()
        {
            Load("MainMenu");
            GameObject[] tiles = Tiles("MainMenuVideoItem", 4);
            // Index 1 is the video expected to play, matching the first tile clicked below.
            BaseVideoMedia chosen = VideoSourceManager.Instance.CurrentVideoList()[1];
            VRCameraFade fade = UnityEngine.Object.FindObjectOfType<MainMenuScene>().UsedCameraFade;
            // The scene's opening fade must finish first, or the first click would be ignored as
            // well.
            Support.RunUntil(() => !fade.IsFading);
            // Each tile is hovered for a frame, then its child at index 3 is clicked; the click on
            // tiles[2] lands during the fade started by the first click and is expected to have no
            // effect.
            foreach (int i in new[] { 1, 2 })
            {
                tiles[i].GetComponent<VRInteractiveItem>().Over();
                Engine.RunFrame(1f / 60f);
                Click(tiles[i].transform.GetChild(3).gameObject);
            }
            WaitFor("VideoPlayer");
            // The same reference, so the second click did not replace the chosen video.
            Assert.Same(chosen, VideoSourceManager.Instance.CurrentVideo);

            GameObject controller = Find("VideoController");
            VideoContainer container = controller.GetComponent<VideoContainer>();
            VideoPlayController play = controller.GetComponent<VideoPlayController>();
            // The remaining checks confirm that the video scene's controllers point at the
            // expected scene objects, by name and by reference.
            Assert.NotNull(container.gvrViewer);
            Assert.Equal("HintPanel", container.gvrRepositionHintPanel.name);
            Assert.Equal("GUIReticle", play.gvrReticleImage.name);
            Assert.Equal("Main Camera", play.lockButton.gvrMainCameraRectTransform.name);
            RecenterController recenter = Find("VideoPlayScene").GetComponent<VideoPlayNoviceHlperController>().gvrRecenterController;
            Assert.Same(container, recenter.videoContainer);
            Assert.Same(recenter.gameObject, play.recenterButton.GetComponent<RecenterButton>().gvrRecenterController);
        }

        [Fact]
        public void TourStepsThroughOnceAndNeverShowsAgain()
        {
            Load("MainMenu");
            // The tour's first step shows on the first visit, and a click on its canvas moves past
            // it.
            Assert.NotNull(Find("NUXStep1"));
            Click(Find("NUXMainMenuCanvas"));
            Assert.Null(Find("NUXStep1"));
            GameObject hand = Find("HandY");
            // After 30 frames (half a second at 1/60 s) the hand is expected above y = -1, and
            // after 100 more it is hidden.
            Support.RunFrames(30);
            Assert.True(hand.transform.position.y > -1f);
            Support.RunFrames(100);
            Assert.False(hand.activeSelf);

            // A second click ends the tour and removes its canvas; leaving for NoviceHelp and
            // coming back must not bring it back.
            Click(Find("NUXMainMenuCanvas"));
            Assert.Null(Find("NUXMainMenuCanvas"));
            Load("NoviceHelp");
            Load("MainMenu");
            Assert.Null(Find("NUXMainMenuCanvas"));
        }

        [Fact]
        public void PushFromThePcShowsTheDialog()
        {
            MediaServer lan = new MediaServer(Support.FreePort(), Support.Videos, 6);
            lan.Start();
            // The AirPlay service is pointed at the local media server before the load, so the
            // main menu connects to it.
            VideoSourceWrapper.Instance.AirPlayDataService.LoadedAirPlayServer = lan.Address + "/";
            Load("MainMenu");
            // Waits for the connection before opening the AirPlay tab, whose 4 tiles come from the
            // server's example videos.
            Support.RunUntil(() => VideoSourceWrapper.Instance.AirPlayDataService.AirPlayConnected());
            Click(Find("AirPlayTab"));
            Tiles("MainMenuVideoItem", 4);
            Assert.Null(Find("Dialog"));

            // A URL pushed from the server side must bring up the dialog without any click.
            lan.Push(lan.Address + "/Clips/Cat.mp4");
            Support.RunUntil(() => Find("Dialog") != null);
            lan.Stop();
        }

        [Fact]
        public void NoviceHelpFetchesItsVideoAndHandsCancelBack()
        {
            Load("NoviceHelp");
            // Polls until the scene has fetched its help video.
            Support.RunUntil(() => VideoSourceManager.Instance.NoviceHelpVideo != null);
            // In this scene Cancel goes straight back to the activity.
            Cancel();
            Assert.Equal(1, backPressed);
        }

        [Fact]
        public void ExampleScriptsReact()
        {
            Load("Examples");
            GameObject cube = Find("Cube");
            // Hover turns the cube green and leaving turns it red; both colours are read without
            // running a frame.
            cube.GetComponent<VRInteractiveItem>().Over();
            Assert.Equal(Color.green, cube.GetComponent<Renderer>().material.color);
            cube.GetComponent<VRInteractiveItem>().Out();
            Assert.Equal(Color.red, cube.GetComponent<Renderer>().material.color);

            Transform customer = Find("Customer").transform;
            GUIText text = Find("FailText").GetComponent<GUIText>();
            // At y = -5 the fail text reads "Uh oh!"; at y = -31 the text is cleared and the
            // customer is put back at y = 0.
            customer.position = new Vector3(0, -5, 0);
            Engine.RunFrame(1f / 60f);
            Assert.Equal("Uh oh!", text.text);
            customer.position = new Vector3(0, -31, 0);
            Engine.RunFrame(1f / 60f);
            Assert.Equal("", text.text);
            Assert.Equal(0f, customer.position.y);

            // Console output is captured in order to wait for the "Loaded Video: 4" line; the
            // finally block restores the console even when RunUntil times out.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Support.RunUntil(() => output.ToString().Contains("Loaded Video: 4"));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void CameraFollowsTheMouseAndTheControllerItsOrientation()
        {
            Load("MainMenu");
            Transform camera = Find("Main Camera").transform;
            // Mouse X 0.2 turns the yaw to 3 degrees, and Mouse Y 10 gives a pitch of 300, the
            // 0–360 form of -60 degrees that localEulerAngles reports.
            Input.SetAxis("Mouse X", 0.2f);
            Input.SetAxis("Mouse Y", 10f);
            Engine.RunFrame(1f / 60f);
            Assert.Equal(3f, camera.localEulerAngles.y, 3);
            Assert.Equal(300f, camera.localEulerAngles.x, 3);

            // The expected controller rotation keeps y 0.6 and w 0.8 from the given orientation
            // while z becomes 0.
            UnityEngine.Object.FindObjectOfType<MainMenuScene>().UsedVRInput.ControllerOrientation = new Quaternion(0f, 0.6f, 0.5f, 0.8f);
            Engine.RunFrame(1f / 60f);
            Quaternion rotation = Find("Controller").transform.rotation;
            Assert.Equal(0.6f, rotation.y, 3);
            Assert.Equal(0f, rotation.z, 3);
            Assert.Equal(0.8f, rotation.w, 3);
        }
    }
}
