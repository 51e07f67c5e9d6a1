// Stand-in for Unity's built-in components and assets: state only, except Animation (states that play for their
// length at their speed) and GUITexture.GetScreenRect. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        /// <summary>
        /// This stub ignores width and height; in Unity they set the texture's size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }
    public sealed class AudioClip : Object { }
    public sealed class AnimationClip : Object
    {
        /// <summary>
        /// Every clip is 1 s long in this stub, while a Unity clip's length comes from its
        /// keyframes.
        /// </summary>
        public float length = 1;
    }
    public sealed class Material : Object
    {
        public Texture mainTexture;
    }

    public class GUIElement : Behaviour { }

    public sealed class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        /// <summary>The object's position as a fraction of the screen (origin bottom left) plus pixelInset.</summary>
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
        }
    }

    public sealed class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
        public Vector2 pixelOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        internal override Component CloneState()
        {
            var r = (Renderer)base.CloneState();
            r.material = new Material { name = material.name, mainTexture = material.mainTexture };
            return r;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height);
    }

    public sealed class Light : Behaviour { }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Empty in this stub; Unity plays the clip once alongside whatever is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class AnimationState
    {
        public string name;
        public float speed = 1, time, length;
        public bool enabled;
        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    /// <summary>Named states; a state plays for its length at its speed (backwards when the speed is negative).</summary>
    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;

        public void AddClip(AnimationClip clip, string newName) =>
            states[newName] = new AnimationState { name = newName, length = clip.length };

        public bool IsPlaying(string name) => this[name]?.enabled == true;
        public bool Play() => Play(clip.name);
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) { Debug.Log($"The animation state {name} could not be played because it couldn't be found!"); return false; }
            foreach (var other in states.Values) if (other != s) other.enabled = false;
            if (!s.enabled && (s.time <= 0 || s.time >= s.length) && s.speed >= 0) s.time = 0;
            s.enabled = true;
            return true;
        }
        /// <summary>
        /// Switches at once in this stub; Unity's CrossFade blends into the state over a fade time.
        /// </summary>
        public void CrossFade(string name) => Play(name);

        internal void Advance(float dt)
        {
            foreach (var s in states.Values.Where(s => s.enabled))
            {
                s.time += dt * s.speed;
                if (s.time > s.length || s.time < 0) { s.enabled = false; s.time = 0; }
            }
        }

        internal override Component CloneState()
        {
            var a = (Animation)base.CloneState();
            a.states = states.ToDictionary(p => p.Key, p => p.Value.Copy());
            return a;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Raycast(Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0;
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 s = transform.lossyScale, o = inv * (origin - transform.position), d = inv * dir;
            o = new Vector3(o.x / s.x, o.y / s.y, o.z / s.z) - center;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            Vector3 h = size / 2;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { h.x, h.y, h.z };
            // A ray that starts inside the box does not hit it.
            if (System.Math.Abs(o.x) < h.x && System.Math.Abs(o.y) < h.y && System.Math.Abs(o.z) < h.z) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(da[i]) < 1e-9f)
                {
                    // A ray along a face within a millimetre counts as on it, so rounding leaves no gap where two boxes meet.
                    if (System.Math.Abs(oa[i]) > ha[i] + 1e-3f) return false;
                    continue;
                }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                tmin = System.Math.Max(tmin, System.Math.Min(t1, t2));
                tmax = System.Math.Min(tmax, System.Math.Max(t1, t2));
            }
            if (tmax < tmin || tmin < 0) return false;
            distance = tmin;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    /// <summary>Rays against enabled box colliders of active scene objects, filtered by layer mask; the nearest hit.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        /// <summary>
        /// Only BoxColliders are tested in this stub, whereas Unity's Raycast tests every kind of
        /// collider.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var go in Engine.objects)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.InScene || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is BoxCollider box && box.enabled && box.Raycast(origin, dir, out float d) && d <= best)
                    {
                        best = d;
                        found = true;
                        hitInfo = new RaycastHit { point = origin + dir * d, distance = d, collider = box };
                    }
            }
            return found;
        }
    }
}
