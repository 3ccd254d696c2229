// Stand-in for Unity's UI graphics (UnityEngine.UI): Image, RawImage and Text, each with a color;
// like every Graphic they require a RectTransform.
namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic {
    }

    public class RawImage : Graphic {
    }

    public class Text : Graphic {
        [field: SerializeField] public string text { get; set; } = "";
    }
}
