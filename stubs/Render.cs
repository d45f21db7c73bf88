// Stand-in for the Unity engine's rendering, animation and sound components: each holds its
// state (enabled, bools, clips, materials, volume, playing) and draws or plays nothing.
namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class Light : Behaviour { }

    public class AudioListener : Behaviour { }

    public class ParticleSystem : Component { }

    public class LineRenderer : Component { }

    public class Texture : Object { }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Animator : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class Animation : Behaviour
    {
        public string playing;
        public bool Play(string clip)
        {
            playing = clip;
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    /// <summary>materials gives this renderer its own copies of the shared materials on first use.</summary>
    public class SkinnedMeshRenderer : Component
    {
        public Material[] sharedMaterials = new Material[1];
        bool instanced;

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < sharedMaterials.Length; i++)
                        sharedMaterials[i] = sharedMaterials[i] == null ? null : new Material { name = sharedMaterials[i].name + " (Instance)", mainTexture = sharedMaterials[i].mainTexture };
                    instanced = true;
                }
                return sharedMaterials;
            }
        }

        public Material material { get => materials[0]; set => sharedMaterials[0] = value; }

        /// <summary>
        /// Only the mesh's name is set to this renderer's name; no vertices are baked, unlike
        /// Unity, which fills the mesh with the skinned pose.
        /// </summary>
        public void BakeMesh(Mesh mesh) => mesh.name = name;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
    }
}
