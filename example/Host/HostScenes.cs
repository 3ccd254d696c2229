// Stand-in for the Unity editor's scenes and prefabs: what the editor would hold as assets, built
// in code. The prefabs BaseScene and MainMenuCanvas load, and one builder per scene, each object
// with the components and inspector fields the scripts check in Awake. Art is blank.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRPlayer.Controller;
using VRPlayer.Example;
using VRPlayer.GUIs;
using VRPlayer.Scenes;
using VRStandardAssets.Utils;

public static class HostScenes {

    /// <summary>
    /// MainMenu loads the item prefabs back by these same paths, so a key used in Register and the
    /// key used in Load cannot differ.
    /// </summary>
    public const string VIDEO_ITEM_PREFAB = "Prefabs/MainMenuVideoItem";
    public const string FOLDER_ITEM_PREFAB = "Prefabs/MainMenuFolderItem";

    /// <summary>
    /// Registers the prefabs (built without waking their scripts) and the builder of each scene.
    /// </summary>
    public static void Register() {
        // The item fields in VideoItem and FolderItem are assigned only after AddComponent, so the
        // prefabs are made inside Engine.Build rather than directly.
        Engine.Build(() => {
            Resources.Register("GoogleVR/Prefabs/GvrMain", GvrMain());
            Resources.Register("Prefabs/VRCameraUI", VRCameraUI());
            Resources.Register("Prefabs/Recenter UI Controller", Node("Recenter UI Controller", null, typeof(RecenterController)));
            Resources.Register(VIDEO_ITEM_PREFAB, VideoItem());
            Resources.Register(FOLDER_ITEM_PREFAB, FolderItem());
        });
        // Scenes are registered as builders and not built here; LoadScene later picks one by name.
        // NoviceHelp needs only its scene script, so its builder is written inline.
        SceneManager.RegisterScene("Loading", Loading);
        SceneManager.RegisterScene("MainMenu", MainMenu);
        SceneManager.RegisterScene("NoviceHelp", () => Node("NoviceHelpScene", null, typeof(NoviceHelpScene)));
        SceneManager.RegisterScene("VideoPlayer", VideoPlayer);
        SceneManager.RegisterScene("Examples", Examples);
    }

    /// <summary>
    /// Creates an object named name. It is parented under parent unless parent is null, which
    /// leaves it at the root. Each given type is then added in order. With no types, the result is
    /// an empty grouping node.
    /// </summary>
    static GameObject Node(string name, GameObject parent, params System.Type[] components) {
        GameObject node = new GameObject(name);
        if (parent != null) {
            node.transform.SetParent(parent.transform);
        }
        foreach (System.Type type in components) {
            node.AddComponent(type);
        }
        return node;
    }

    /// <summary>
    /// Shorthand for a child that carries one component. It returns the component, so callers use
    /// .gameObject when they need to hang more objects under it, as Loading and MainMenu do.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component {
        return Node(name, parent).AddComponent<T>();
    }

    static GameObject GvrMain() {
        // The rig has a GvrViewer root with one Main Camera child that carries the camera, mouse
        // look and VRInput.
        GameObject root = Node("GvrMain", null, typeof(GvrViewer));
        Node("Main Camera", root, typeof(Camera), typeof(MouseLook), typeof(VRInput));
        return root;
    }

    static GameObject VRCameraUI() {
        GameObject root = Node("VRCameraUI", null);
        Add<Image>("GUIReticle", root);
        // Alpha 0 makes the fade panel fully transparent, so nothing is hidden when the prefab is
        // first shown.
        Add<Image>("FadePanel", root).color = new Color(0f, 0f, 0f, 0f);
        Add<Text>("HintPanel", root);
        Add<Image>("GUIProgress", root);
        return root;
    }

    static GameObject VideoItem() {
        GameObject root = Node("MainMenuVideoItem", null, typeof(VRInteractiveItem), typeof(MeshRenderer));
        MainMenuVideoItem item = root.AddComponent<MainMenuVideoItem>();
        // The root's own MeshRenderer is the one and only thumbnail slot of a video tile.
        item.thumbnailRenderers = new MeshRenderer[] { root.GetComponent<MeshRenderer>() };
        item.coverPanel = Add<Image>("CoverPanel", root);
        item.nameTitle = Add<Text>("NameTitle", root);
        item.durationTitle = Add<Text>("DurationTitle", root);
        // The play button's RawImage and VideoItemPlayButton share one child, which takes gaze
        // through its own VRInteractiveItem.
        GameObject button = Node("PlayButton", root, typeof(RawImage), typeof(VRInteractiveItem));
        item.playButton = button.GetComponent<RawImage>();
        item.playButtonScript = button.AddComponent<VideoItemPlayButton>();
        return root;
    }

    static GameObject FolderItem() {
        GameObject root = Node("MainMenuFolderItem", null, typeof(VRInteractiveItem));
        MainMenuFolderItem item = root.AddComponent<MainMenuFolderItem>();
        // A 1x1 texture fills defaultIconTexture, so that field is never null.
        item.defaultIconTexture = new Texture2D(1, 1);
        Add<Image>("CoverPanel", root);
        Add<Text>("NameTitle", root);
        // There are three slots, Thumbnail1 to Thumbnail3. The same array instance goes into both
        // thumbnailRenders and thumbnailRenderers.
        MeshRenderer[] slots = new MeshRenderer[3];
        for (int i = 0; i < slots.Length; i++) {
            slots[i] = Add<MeshRenderer>("Thumbnail" + (i + 1), root);
        }
        item.thumbnailRenders = slots;
        item.thumbnailRenderers = slots;
        return root;
    }

    static void Loading() {
        LoadingScene scene = Add<LoadingScene>("LoadingScene", null);
        GameObject root = scene.gameObject;
        scene.loadingText = Add<Text>("LoadingText", root);
        scene.moonplayerTitle = Node("Title", root);
        scene.moonplayerChinaTitle = Node("ChinaTitle", root);
        // The loading scene builds its own holder and camera instead of using the GvrMain prefab.
        // The holder, the camera and the fade are then handed to LoadingScene's fields.
        GameObject holder = Node("GvrMain", null);
        GameObject camera = Node("Main Camera", holder, typeof(Camera), typeof(VRInput));
        VRCameraFade fade = camera.AddComponent<VRCameraFade>();
        fade.m_FadeImage = Add<Image>("FadePanel", camera);
        // The fade image here also starts at alpha 0.
        fade.m_FadeImage.color = new Color(0f, 0f, 0f, 0f);
        scene.gvrCameraHolderLoadngScene = holder;
        scene.gvrCameraLoadngScene = camera.GetComponent<Camera>();
        scene.gvrCameraFadeLoadngScene = fade;
    }

    static void MainMenu() {
        MainMenuScene scene = Add<MainMenuScene>("MainMenuScene", null);
        // The canvas and the scene point at each other. CategoryController, the browse-style
        // button and the tour all reach back to these same two objects.
        MainMenuCanvas canvas = Add<MainMenuCanvas>("MainMenuCanvas", null);
        // If Load returns something that is not a GameObject, the as cast leaves the field null.
        // MainMenuCanvas.Awake then throws for it.
        canvas.videoItemPrefab = Resources.Load(VIDEO_ITEM_PREFAB, typeof(GameObject)) as GameObject;
        canvas.folderItemPrefab = Resources.Load(FOLDER_ITEM_PREFAB, typeof(GameObject)) as GameObject;
        canvas.mainMenuScene = scene;
        scene.mainMenuCanvas = canvas;

        CategoryController category = Add<CategoryController>("CategoryController", null);
        GameObject bar = category.gameObject;
        category.mainMenuScene = scene;
        category.mainMenuCanvas = canvas;
        category.localVideoTab = Add<VRInteractiveItem>("LocalVideoTab", bar);
        // Each category Text sits on the same object as its tab's VRInteractiveItem, so the label
        // and the clickable tab are one node.
        scene.categoryLocalVideoText = category.localVideoTab.gameObject.AddComponent<Text>();
        category.featuredVideoTab = Add<VRInteractiveItem>("FeaturedVideoTab", bar);
        scene.categoryFeaturedVideoText = category.featuredVideoTab.gameObject.AddComponent<Text>();
        category.airPlayVideoTab = Add<VRInteractiveItem>("AirPlayTab", bar);
        GameObject switcher = Node("SwitchBrowseStyleButton", bar, typeof(VRInteractiveItem));
        SwitchBrowseStyleButton button = switcher.AddComponent<SwitchBrowseStyleButton>();
        button.folderIcon = Add<Image>("FolderIcon", switcher);
        button.flatIcon = Add<Image>("FlatIcon", switcher);
        button.mainMenuCanvas = canvas;
        category.folderTitle = Node("FolderTitle", bar, typeof(Text), typeof(MainMenuFolderTitle));

        scene.emptyVideoText = Add<Text>("EmptyVideoText", null);

        GameObject nux = Node("NUXMainMenuCanvas", null, typeof(VRInteractiveItem));
        NUXMainMenuCanvas tour = nux.AddComponent<NUXMainMenuCanvas>();
        tour.mainMenuScene = scene;
        GameObject step1 = Node("NUXStep1", nux);
        scene.lookAroundText = step1.AddComponent<Text>();
        Hand("HandX", step1, NUXHandMoveDirection.X, new Vector3(-1f, 0f, 0f));
        GameObject step2 = Node("NUXStep2", nux);
        scene.changeBrowseStyleText = step2.AddComponent<Text>();
        scene.controllerBrowseText = Add<Text>("ControllerBrowseText", step2);
        scene.controllerResetText = Add<Text>("ControllerResetText", step2);
        Hand("HandY", step2, NUXHandMoveDirection.Y, new Vector3(0f, -1f, 0f));
        // Both tour steps are built inactive. The tour holds them in order in steps.
        step1.SetActive(false);
        step2.SetActive(false);
        tour.steps = new GameObject[] { step1, step2 };

        scene.dialog = Add<Dialog>("Dialog", null);
        Add<Text>("DialogText", scene.dialog.gameObject);
        // The dialog text is added before the dialog is made inactive.
        scene.dialog.gameObject.SetActive(false);

        Add<MiController>("Controller", null).vrScene = scene;
    }

    /// <summary>
    /// Places a hand animation under step, with its axis and world start position. HandX starts at
    /// x = -1 and HandY at y = -1.
    /// </summary>
    static void Hand(string name, GameObject step, NUXHandMoveDirection direction, Vector3 start) {
        NUXHandMoveAnimation hand = Add<NUXHandMoveAnimation>(name, step);
        hand.m_Direction = direction;
        hand.transform.position = start;
    }

    static void VideoPlayer() {
        Node("VideoPlayScene", null, typeof(VideoPlayScene), typeof(VideoPlayNoviceHlperController));
        GameObject controller = Node("VideoController", null, typeof(VideoContainer));
        // The controller object carries the VideoController tag, and its VideoContainer shares the
        // object with VideoPlayController. The recenter and lock buttons are its children.
        controller.tag = "VideoController";
        VideoPlayController play = controller.AddComponent<VideoPlayController>();
        play.recenterButton = Node("RecenterButton", controller, typeof(RecenterButton));
        play.lockButton = Add<LockButton>("LockButton", controller);
    }

    static void Examples() {
        GameObject cube = Node("Cube", null, typeof(MeshRenderer), typeof(VRInteractiveItem));
        // The cube's gaze example is wired to the cube's own VRInteractiveItem.
        cube.AddComponent<GVRGazeInputExample>().vrInteractiveItem = cube.GetComponent<VRInteractiveItem>();
        // The performance test measures the gallery search, which the video sources start.
        VRPlayer.MedaiPlayer.VideoSourceWrapper.Instance.enabled = true;
        Node("PluginPerformanceTest", null, typeof(PluginPerformanceTest));
        GameObject customer = Node("Customer", null);
        // The fail text's customer is the transform of an empty root object.
        Node("FailText", null, typeof(GUIText)).AddComponent<failscript>().customer = customer.transform;
    }
}
