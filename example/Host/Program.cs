// The console host: a stand-in for the Unity editor's scenes (HostScenes.cs) and player loop on
// the phone. It fills the launch extras of the activity stand-in, loads the first scene and runs
// frames in real time (~60 a second). Typed commands on standard input stand in for the user's
// head, controller and eyes; they are handled between frames, one at a time. End of input, `quit`
// or the activity's back action ends it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using com.synovel.gallery_plugin;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRPlayer.Scenes;
using VRStandardAssets.Utils;

/// <summary>
/// All state is static. It holds the command queue filled by the reader thread, the item under
/// gaze, and the running flag that quit and the back action both clear.
/// </summary>
public class Program {

    private const string USAGE = "commands: wait S | gaze NAME [N] | click | cancel | mouse DX DY | "
        + "controller X Y Z W | move NAME X Y Z | screen | quit";
    private const string OPTIONS = "options: [--scene Loading] [--videos DIR] [--intent-video PATH] "
        + "[--featured-id ID] [--airplay-video URL] [--server URL]";
    /// <summary>
    /// This is the target frame length. The loop sleeps only the part left over, so a slow frame is
    /// not padded further.
    /// </summary>
    private const float FRAME_SECONDS = 1f / 60f;

    /// <summary>
    /// The reader thread adds to this queue and the main loop takes from it. CompleteAdding at end
    /// of input lets the loop tell "nothing yet" from "nothing more".
    /// </summary>
    private static readonly BlockingCollection<string> commands = new BlockingCollection<string>();
    /// <summary>
    /// This is the item the last gaze command hit, or null. Click acts on it, and the next gaze
    /// first sends it Out.
    /// </summary>
    private static VRInteractiveItem gazed;
    private static bool running;

    public static int Main(string[] args) {
        string scene = "Loading";
        // Options come in name/value pairs, so an odd count is rejected with exit code 2 before
        // any option is applied. An unknown name also returns 2, but only after the earlier pairs
        // were applied.
        if (args.Length % 2 != 0) {
            Console.Error.WriteLine(OPTIONS);
            return 2;
        }
        for (int i = 0; i < args.Length; i += 2) {
            string value = args[i + 1];
            switch (args[i]) {
                case "--scene": scene = value; break;
                case "--videos": GalleryPlugin.VideoFolder = value; break;
                case "--intent-video": UnityPlayer.currentActivity.IntentVideoPath = value; break;
                case "--featured-id": UnityPlayer.currentActivity.FeaturedVideoId = value; break;
                case "--airplay-video": UnityPlayer.currentActivity.AirPlayVideoPath = value; break;
                case "--server": UnityPlayer.currentActivity.Server = value; break;
                default:
                    Console.Error.WriteLine(OPTIONS);
                    return 2;
            }
        }

        UnityEngine.VR.VRSettings.loadedDeviceName = "cardboard";
        UnityPlayerActivity.BackPressed += () => running = false;
        // Scene builders must be registered before LoadScene looks up the scene by name, which is
        // Loading unless --scene was given.
        HostScenes.Register();
        SceneManager.LoadScene(scene);

        // Standard input is read on its own thread so the frame loop never blocks on it. As a
        // background thread, it does not keep the process alive after Main returns.
        Thread reader = new Thread(() => {
            string line;
            while ((line = Console.ReadLine()) != null) {
                commands.Add(line);
            }
            commands.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        running = true;
        Stopwatch clock = Stopwatch.StartNew();
        // last starts at 0, so the first frame's delta is the time since the stopwatch started.
        double last = 0, waitUntil = 0;
        while (running) {
            double now = clock.Elapsed.TotalSeconds;
            // Every pass runs one frame first, with the real seconds since the previous frame as
            // its delta. This happens even while a wait is pending.
            Engine.RunFrame((float)(now - last));
            last = now;
            // At most one command is taken per frame, and none before waitUntil. For example,
            // "wait 2" at now = 5 sets waitUntil = 7, so about 120 frames run first. Apart from
            // quit and back, the loop ends only when input is complete and the queue is empty.
            if (running && now >= waitUntil) {
                string command;
                if (commands.TryTake(out command)) {
                    waitUntil = now + Handle(command.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                }
                else if (commands.IsCompleted) {
                    break;
                }
            }
            // Sleeps away the rest of the frame. With last = 1.000 and the stopwatch at 1.005,
            // rest is about 0.0117 seconds.
            double rest = last + FRAME_SECONDS - clock.Elapsed.TotalSeconds;
            if (rest > 0) {
                Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs one command; returns the seconds of frames to run before the next one.
    /// </summary>
    private static double Handle(string[] words) {
        // A blank line does nothing and prints no usage.
        if (words.Length == 0) {
            return 0;
        }
        try {
            // Dispatch uses the word and the word count together, so "gaze Play" becomes "gaze/2".
            // A known word with the wrong count falls through to the usage line.
            switch (words[0] + "/" + words.Length) {
                case "wait/2":
                    // A negative wait acts like 0, because the loop only checks now >= waitUntil.
                    return Number(words[1]);
                case "gaze/2":
                case "gaze/3":
                    // The optional third word picks the nth match, and defaults to 1.
                    Gaze(words[1], words.Length == 3 ? int.Parse(words[2]) : 1);
                    return 0;
                case "click/1":
                    if (gazed != null) {
                        gazed.Click();
                    }
                    return 0;
                case "cancel/1":
                    // The button and axes are set on Input between frames, so scripts see them in
                    // the frame that runs next.
                    Input.SetButtonDown("Cancel");
                    return 0;
                case "mouse/3":
                    Input.SetAxis("Mouse X", Number(words[1]));
                    Input.SetAxis("Mouse Y", Number(words[2]));
                    return 0;
                case "controller/5":
                    // The orientation goes to the first VRInteractionScene found. With none
                    // loaded, the command does nothing.
                    VRInteractionScene vrScene = UnityEngine.Object.FindObjectOfType<VRInteractionScene>();
                    if (vrScene != null) {
                        vrScene.UsedVRInput.ControllerOrientation = new Quaternion(
                            Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                    }
                    return 0;
                case "move/5":
                    // move accepts any object of that name, gazable or not, and always takes the
                    // first match.
                    GameObject target = Find(words[1], 1, false);
                    if (target != null) {
                        target.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                    }
                    return 0;
                case "screen/1":
                    PrintScreen();
                    return 0;
                case "quit/1":
                    running = false;
                    return 0;
            }
        }
        catch (FormatException) {
        }
        Console.WriteLine(USAGE);
        return 0;
    }

    private static float Number(string text) {
        // Invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Moves the gaze to the nth object of that name; with none there, the gaze looks away.
    /// </summary>
    private static void Gaze(string name, int n) {
        // The old item gets Out before the new one gets Over, even when both are the same object.
        GameObject target = Find(name, n, true);
        if (gazed != null) {
            gazed.Out();
        }
        // Find is called with interactive true, so any match has a VRInteractiveItem. No match
        // clears the gaze.
        gazed = target != null ? target.GetComponent<VRInteractiveItem>() : null;
        if (gazed != null) {
            gazed.Over();
        }
        else {
            Console.WriteLine("gaze: no active " + name + " " + n + ", looking away");
        }
    }

    /// <summary>
    /// The nth (1-based) active object named name or name(Clone), in the order of creation.
    /// </summary>
    private static GameObject Find(string name, int n, bool interactive) {
        // n counts down across matches. With n = 2, the first match makes it 1 and the second
        // makes it 0, and that second match is returned. The "(Clone)" suffix is the one Unity
        // gives to instantiated copies.
        foreach (Transform candidate in UnityEngine.Object.FindObjectsOfType<Transform>()) {
            GameObject node = candidate.gameObject;
            if ((node.name == name || node.name == name + "(Clone)")
                && (!interactive || node.GetComponent<VRInteractiveItem>() != null) && --n == 0) {
                return node;
            }
        }
        return null;
    }

    /// <summary>
    /// Prints the active objects, indented by depth, with their texts and material colors.
    /// </summary>
    private static void PrintScreen() {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + " ==");
        foreach (Transform candidate in UnityEngine.Object.FindObjectsOfType<Transform>()) {
            // Only root objects start a walk. Print descends into children itself, so each object
            // prints once.
            if (candidate.parent == null) {
                Print(candidate, 0);
            }
        }
    }

    private static void Print(Transform node, int depth) {
        // An inactive object hides its whole subtree, children included.
        if (!node.gameObject.activeSelf) {
            return;
        }
        string line = new string(' ', 2 * depth) + node.name;
        UnityEngine.UI.Text text = node.GetComponent<UnityEngine.UI.Text>();
        GUIText guiText = node.GetComponent<GUIText>();
        // A UI Text is preferred over a GUIText. Newlines print as \n, so each object stays on one
        // line.
        string shown = text != null ? text.text : guiText != null ? guiText.text : null;
        if (!string.IsNullOrEmpty(shown)) {
            line += " \"" + shown.Replace("\n", "\\n") + "\"";
        }
        Renderer renderer = node.GetComponent<Renderer>();
        if (renderer != null) {
            // Prints the material color, and adds "textured" when the material has a main texture.
            line += " " + renderer.material.color + (renderer.material.mainTexture != null ? " textured" : "");
        }
        Vector3 angles = node.eulerAngles;
        // Rotation is printed only when some angle is nonzero.
        if (angles.x != 0f || angles.y != 0f || angles.z != 0f) {
            line += " rotation " + angles;
        }
        Console.WriteLine(line);
        for (int i = 0; i < node.childCount; i++) {
            Print(node.GetChild(i), depth + 1);
        }
    }
}
