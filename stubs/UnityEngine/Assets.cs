// Stand-in for the Unity engine: renderers, materials, meshes, lights, animators, sprites, text
// assets and audio. They hold their values; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null for a shader it can't find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { name = source.name; color = source.color; shader = source.shader; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material own;

        /// <summary>As in Unity, the first use gives this renderer its own copy.</summary>
        public Material material
        {
            get => own ?? (own = sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material(Shader.Find("Standard")));
            set => own = sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth;
        Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Light : Behaviour
    {
        public float range = 10, spotAngle = 30;
        public Color color = Color.white;
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Remembers the parameters the scripts set.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public List<string> triggers = new List<string>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Triggers are only recorded and never reset, while in Unity a transition that uses a
        /// trigger consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public byte[] bytes => Encoding.UTF8.GetBytes(text);
    }

    public class AudioClip : Object { }

    /// <summary>Holds what it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();
        /// <summary>
        /// Playing stays true until the clip is changed and played again, while Unity clears it
        /// when a clip that doesn't loop ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add((clip, volumeScale));
    }
}
