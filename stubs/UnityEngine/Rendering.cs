// Stand-in for the engine's (Unity 5) cameras, renderers, materials, shaders, animators and particle systems:
// plain state holders, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, depth, nearClipPlane = 0.3f, farClipPlane = 1000;
        public DepthTextureMode depthTextureMode;
        public int cullingMask = -1;
        public static Camera main
        {
            get { return (Camera)Engine.Found(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).CompareTag("MainCamera")); }
        }
        public Ray ViewportPointToRay(Vector3 p)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = h * Screen.width / Screen.height;
            return new Ray(transform.position, transform.TransformDirection(new Vector3((p.x * 2 - 1) * w, (p.y * 2 - 1) * h, 1)));
        }
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader here, made on first request and reused afterwards, unlike
            // Unity, whose Shader.Find returns null for a shader it does not have.
            if (!known.TryGetValue(name, out s)) known[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
        }
        public void SetFloat(string n, float v) { floats[n] = v; }
        public float GetFloat(string n) { float v; floats.TryGetValue(n, out v); return v; }
    }

    public class Renderer : Component
    {
        public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        [SerializeField] bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] bool own;
        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; own = false; }
        }
        // the renderer's own copies, made on first use
        public Material[] materials
        {
            get
            {
                if (!own) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); own = true; }
                return sharedMaterials.ToArray();
            }
            set { sharedMaterials = value.ToArray(); own = true; }
        }
        public Material material
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return materials[0]; }
            set { sharedMaterial = value; own = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time = 5; }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public bool useWorldSpace = true;
        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
        public void SetVertexCount(int n) { positionCount = n; }
        public void SetPosition(int i, Vector3 p) { positions[i] = p; }
        public Vector3 GetPosition(int i) { return positions[i]; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && v is bool && (bool)v; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) && v is float ? (float)v : 0; }
        public void SetTrigger(string n) { parameters[n] = "trigger"; }
        public string playing;
        public void Play(string state) { playing = state; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startLifetime = 5, startSpeed = 5, startSize = 1;
        public bool loop = true, playOnAwake = true;
        /// <summary>
        /// Starts false even when playOnAwake is set, unlike Unity, where such a system begins
        /// playing by itself.
        /// </summary>
        [NonSerialized] bool playingFlag;
        public bool isPlaying { get { return playingFlag; } }
        public void Play() { playingFlag = true; }
        public void Stop() { playingFlag = false; }
        public void Pause() { playingFlag = false; }
        /// <summary>
        /// Empty body: no particles are simulated here, whereas Unity's Clear removes the live
        /// particles.
        /// </summary>
        public void Clear() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
