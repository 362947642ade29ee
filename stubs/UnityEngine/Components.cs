// Stand-in for the game engine (UnityEngine): cameras, renderers, textures, animation, plain box
// physics and web requests. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// The plain camera: a screen pixel (x, y) lies at the camera's position plus
    /// ((x - Screen.width / 2) / PixelsPerUnit) along its right and ((y - Screen.height / 2) / PixelsPerUnit)
    /// along its up; a ray from it runs along the camera's forward.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 100f;
        /// <summary>
        /// When no enabled camera carries the MainCamera tag, this stub still returns the first
        /// enabled camera, where Unity's Camera.main gives null.
        /// </summary>
        public static Camera main =>
            World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled)
                .OrderBy(c => c.CompareTag("MainCamera") ? 0 : 1).FirstOrDefault();

        /// <summary>
        /// Perspective and field of view are ignored: the mapping is a flat 100 pixels per unit,
        /// where Unity's follows the camera's projection. For example, on a 1280 by 720 screen,
        /// pixel (740, 460) lands 1 unit right and 1 unit up of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + transform.right * ((p.x - Screen.width / 2f) / PixelsPerUnit) + transform.up * ((p.y - Screen.height / 2f) / PixelsPerUnit) + transform.forward * p.z;
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Takes the size from a PNG's header; the pixels are not kept.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG is accepted and no pixels are decoded, while Unity's LoadImage also reads
            // JPG and fills the texture. The width and height are read as the big-endian words at
            // bytes 16 and 20 of the PNG header.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, pivot = pivot, name = t?.name };
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        /// <summary>
        /// Empty here; Unity computes the normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }
    public class MeshFilter : Component { public Mesh mesh; }
    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    [Serializable]
    public class AnimationClip : Object
    {
        public float length = 1;
        internal List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        /// <summary>Only Transform "localScale.x/y/z" and CanvasGroup "alpha" curves are played.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { if (type == typeof(Transform) || type == typeof(CanvasGroup)) curves.Add((relativePath, propertyName, curve)); }
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float time, speed = 1, length;
        public bool enabled;
    }

    /// <summary>Named clips; Play runs the state's time by its speed until it leaves 0..length.</summary>
    public class Animation : MonoBehaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip Find(string n) => clip != null && clip.name == n ? clip : clips.FirstOrDefault(c => c.name == n);
        public AnimationState this[string n]
        {
            get
            {
                if (states.TryGetValue(n, out AnimationState s)) return s;
                AnimationClip c = Find(n);
                return c == null ? null : states[n] = new AnimationState { name = n, length = c.length };
            }
        }
        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string n)
        {
            AnimationState s = this[n];
            if (s == null) return false;
            foreach (AnimationState o in states.Values) o.enabled = false;
            if (s.speed >= 0 && s.time >= s.length) s.time = 0;
            s.enabled = true;
            return true;
        }
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();

        void Start() { if (playAutomatically) Play(); }
        void Update()
        {
            foreach (AnimationState s in states.Values.Where(s => s.enabled))
            {
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length && s.speed > 0) { s.time = s.length; s.enabled = false; }
                else if (s.time <= 0 && s.speed < 0) { s.time = 0; s.enabled = false; }
                foreach (var (path, property, curve) in Find(s.name).curves)
                {
                    Transform t = path == "" ? transform : transform.Find(path);
                    Vector3 v = t.localScale;
                    float f = curve.Evaluate(s.time);
                    if (property == "alpha") { t.GetComponent<CanvasGroup>().alpha = f; continue; }
                    if (property == "localScale.x") v.x = f; else if (property == "localScale.y") v.y = f; else if (property == "localScale.z") v.z = f;
                    t.localScale = v;
                }
            }
        }
    }

    /// <summary>A plain controller: when its integer parameter takes a value it lists, the object's canvas group takes that alpha.</summary>
    public class RuntimeAnimatorController : Object
    {
        public string parameter;
        public Dictionary<int, float> alphas = new Dictionary<int, float>();
    }
    /// <summary>Keeps the parameters it is given; no state machine runs beyond the plain controller's alphas.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// A trigger is stored as true and never cleared, whereas Unity resets a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string n) => parameters[n] = true;
        /// <summary>
        /// Any name is stored here, where Unity warns about a parameter that the controller does
        /// not define.
        /// </summary>
        public void SetInteger(string n, int v)
        {
            parameters[n] = v;
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c != null && c.parameter == n && c.alphas.TryGetValue(v, out float alpha)) GetComponent<CanvasGroup>().alpha = alpha;
        }
        public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && v is bool b && b;
        public int GetInteger(string n) => parameters.TryGetValue(n, out object v) && v is int i ? i : 0;
    }

    public struct Keyframe { public float time, value; public Keyframe(float time, float value) { this.time = time; this.value = value; } }
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        /// <summary>Straight lines between keys, held flat past the ends; an empty curve gives 0.</summary>
        public float Evaluate(float t)
        {
            // Keys carry no tangents here, while Unity's curve interpolates with each key's
            // tangents, so only straight-line curves such as Linear's give the same values. The
            // keys are also sorted again on every call.
            if (keys.Length == 0) return 0;
            Keyframe[] k = keys.OrderBy(x => x.time).ToArray();
            if (t <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (t <= k[i].time) return Mathf.Lerp(k[i - 1].value, k[i].value, (t - k[i - 1].time) / (k[i].time - k[i - 1].time));
            return k[k.Length - 1].value;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
    }

    /// <summary>A box in world space: its centre and size scaled by the transform, rotation left aside.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + transform.rotation * Vector3.Scale(s, center);
            Vector3 h = Vector3.Scale(s, size) / 2;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            min = c - h; max = c + h;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity, isKinematic;
        public Vector3 velocity;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity) => PhysicsWorld.Cast(ray, out hit, maxDistance);
    }

    /// <summary>Gravity on bodies and trigger messages when boxes start or stop overlapping.</summary>
    public static class PhysicsWorld
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() => touching.Clear();

        static List<Collider> Colliders() => World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

        internal static void Simulate()
        {
            foreach (Rigidbody b in World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()))
            {
                if (b.isKinematic) continue;
                if (b.useGravity) b.velocity += Physics.gravity * Time.deltaTime;
                if (b.velocity != Vector3.zero) b.transform.position += b.velocity * Time.deltaTime;
            }
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.transform.root == b.transform.root && a.GetComponentInParent<Rigidbody>() == b.GetComponentInParent<Rigidbody>()) continue;
                    // An overlap where neither collider is a trigger still raises OnTriggerEnter
                    // and OnTriggerExit here, and nothing is pushed apart. Unity sends collision
                    // messages for such a pair and resolves the contact.
                    if (!(a.isTrigger || b.isTrigger || a.GetComponentInParent<Rigidbody>() != null || b.GetComponentInParent<Rigidbody>() != null)) continue;
                    if (!a.Bounds(out Vector3 amin, out Vector3 amax) || !b.Bounds(out Vector3 bmin, out Vector3 bmax)) continue;
                    if (amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z) now.Add((a, b));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Message(p, "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
                if (all.Contains(p.Item1) && all.Contains(p.Item2)) Message(p, "OnTriggerExit");
            touching = now;
        }

        static void Message((Collider a, Collider b) p, string method)
        {
            if (p.a.gameObject.activeInHierarchy) World.Send(p.a.gameObject, method, p.b);
            if (p.b.gameObject.activeInHierarchy) World.Send(p.b.gameObject, method, p.a);
        }

        internal static bool Cast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                if (!c.Bounds(out Vector3 min, out Vector3 max)) continue;
                float t0 = 0, t1 = best;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = k == 0 ? ray.origin.x : k == 1 ? ray.origin.y : ray.origin.z;
                    float d = k == 0 ? ray.direction.x : k == 1 ? ray.direction.y : ray.direction.z;
                    float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float a = (lo - o) / d, b = (hi - o) / d;
                    t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
                    miss = t0 > t1;
                }
                if (!miss && t0 <= best) { best = t0; hit = new RaycastHit { collider = c, distance = t0, point = ray.GetPoint(t0) }; }
            }
            return hit.collider != null;
        }
    }

    public class Canvas : Behaviour { public float scaleFactor = 1; }
    public class CanvasGroup : Behaviour { public float alpha = 1; public bool blocksRaycasts = true, interactable = true; }

    /// <summary>A real HTTP request run in the background; STATUS holds the status line as the engine gives it.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        Task task;
        byte[] body = new byte[0];
        public string url;
        public string error;
        public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            foreach (var h in headers ?? new Dictionary<string, string>())
                if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) { req.Content?.Headers.Remove(h.Key); req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value); }
            task = Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = await client.SendAsync(req);
                    var heads = new Dictionary<string, string> { ["STATUS"] = "HTTP/" + r.Version + " " + (int)r.StatusCode + " " + r.ReasonPhrase };
                    foreach (var h in r.Headers.Concat(r.Content.Headers)) heads[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    body = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = heads["STATUS"];
                    responseHeaders = heads;
                }
                catch (Exception e) { error = e.Message; }
            });
        }
        public bool isDone => task.IsCompleted;
        public string text => System.Text.Encoding.UTF8.GetString(body);
        public Texture2D texture { get { Texture2D t = new Texture2D(8, 8); t.LoadImage(body); return t; } }
        public void Dispose() { }
    }
}
