// Stand-in for Unity's rendering and physics components (UnityEngine): Texture, Texture2D (it
// holds the loaded bytes), Material, Renderer, MeshRenderer, Camera, Rigidbody and GUIText. Nothing
// is drawn; the values are kept for the scripts and the host to read.
namespace UnityEngine {
    public class Texture : Object {
    }

    public class Texture2D : Texture {
        private readonly byte[] data = new byte[0];

        public Texture2D(int width, int height) {
        }

        internal Texture2D(byte[] data) {
            this.data = data;
        }

        /// <summary>The bytes the texture was loaded from (WWW.texture), not decoded pixels.</summary>
        public byte[] GetRawTextureData() {
            return data;
        }
    }

    public class Material : Object {
        internal Material() {
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component {
        private Material m_Material;

        public Material material {
            get {
                if (m_Material == null) {
                    m_Material = new Material { name = name + " (Instance)" };
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer {
    }

    public class Camera : Behaviour {
    }

    public class Rigidbody : Component {
        [field: SerializeField] public bool freezeRotation { get; set; }
    }

    public class GUIText : Behaviour {
        [field: SerializeField] public string text { get; set; } = "";
    }
}
