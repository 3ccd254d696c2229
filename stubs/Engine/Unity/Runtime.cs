// Stand-in for Unity's runtime services (UnityEngine): Debug, Input, Screen, Application,
// Resources, the script attributes and MissingComponentException. The host sets the Input values
// (for one frame) and registers what Resources.Load returns.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Only a few of Unity's members, numbered from 0 in this order, so their int values differ
    /// from Unity's, where Chinese is 6 and English is 10; RuntimePlatform below is numbered the
    /// same way.
    /// </summary>
    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional, Unknown }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, Landscape, LandscapeRight, AutoRotation }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute {
        public readonly Type requiredComponent;

        public RequireComponent(Type requiredComponent) {
            this.requiredComponent = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute {
        public AddComponentMenu(string menuName) {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    public class MissingComponentException : Exception {
        public MissingComponentException(string message) : base(message) {
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Out.WriteLine(message ?? "Null");
        }

        public static void LogWarning(object message) {
            Console.Error.WriteLine(message ?? "Null");
        }

        public static void LogError(object message) {
            Console.Error.WriteLine(message ?? "Null");
        }

        public static void LogException(Exception exception) {
            Engine.ExceptionCount++;
            Engine.LastException = exception;
            string where = (exception.StackTrace ?? "").Split('\n')[0].Trim();
            Console.Error.WriteLine(exception.GetType().FullName + ": " + exception.Message + " " + where);
        }
    }

    public static class Input {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> buttons = new HashSet<string>();

        public static float GetAxis(string axisName) {
            float value;
            // An axis that was never set reads as 0 here, while Unity throws ArgumentException for
            // an axis name that is not set up.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetButtonDown(string buttonName) {
            // An unknown button name gives false, where Unity throws ArgumentException.
            return buttons.Contains(buttonName);
        }

        /// <summary>Host-facing: the axis value for the next frame.</summary>
        public static void SetAxis(string axisName, float value) {
            axes[axisName] = value;
        }

        /// <summary>Host-facing: the button is pressed in the next frame.</summary>
        public static void SetButtonDown(string buttonName) {
            buttons.Add(buttonName);
        }

        internal static void Clear() {
            axes.Clear();
            buttons.Clear();
        }
    }

    public static class Screen {
        public static ScreenOrientation orientation { get; set; }
    }

    public static class Application {
        private static SystemLanguage? language;

        /// <summary>From LANG (zh... is Chinese, anything else English) unless set.</summary>
        public static SystemLanguage systemLanguage {
            get {
                if (language == null) {
                    string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                    language = lang.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Chinese : SystemLanguage.English;
                }
                return language.Value;
            }
            set { language = value; }
        }

        /// <summary>Android unless set.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
    }

    public static class Resources {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Host-facing: what Load returns for path. A GameObject (with its children) becomes an
        /// inert asset: never awoken or updated, not found by FindObjectsOfType or FindWithTag.
        /// </summary>
        public static void Register(string path, Object asset) {
            assets[path] = asset;
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go != null) {
                go.asset = true;
                Engine.SyncTree(go);
            }
        }

        public static Object Load(string path, Type systemTypeInstance) {
            Object asset;
            if (!assets.TryGetValue(path, out asset) || !asset) {
                return null;
            }
            if (systemTypeInstance.IsInstanceOfType(asset)) {
                return asset;
            }
            GameObject go = asset as GameObject;
            return go != null ? go.GetComponent(systemTypeInstance) : null;
        }
    }
}
