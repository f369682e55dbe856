// Stand-in for the Unity engine's built-in components and assets that the game's scripts touch
// (Rigidbody, Collider, renderers, Material, Shader, Animator, audio, the legacy particle emitter,
// UI Text, NavMeshAgent): plain state, nothing simulated or drawn. Collider.radius is the
// stand-in's own: EngineHost tests triggers as spheres of that radius.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Renderer : Component
    {
        bool instanced;
        Material shared;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; instanced = false; }
        }
        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced && shared)
                    shared = new Material(shared);
                instanced = true;
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        Material[] slots = new Material[0];

        public Material[] materials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = (Material[])value.Clone(); }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, Color> colors;

        public Material(string name)
        {
            this.name = name;
            colors = new Dictionary<int, Color>();
        }
        public Material(Material source)
        {
            name = source.name + " (Instance)";
            colors = new Dictionary<int, Color>(source.colors);
        }
        public void SetColor(int nameID, Color value) { colors[nameID] = value; }
        public Color GetColor(int nameID) { return colors.TryGetValue(nameID, out Color c) ? c : default(Color); }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Animator : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class EllipsoidParticleEmitter : Component
    {
        public bool emit;
        public Vector3 worldVelocity;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
