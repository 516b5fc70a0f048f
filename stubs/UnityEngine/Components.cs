// Stand-in for the Unity engine (UnityEngine), not the engine: cameras, 2D colliders, renderers,
// sprites, animators, audio and text as the game's scripts use them. Nothing is drawn or heard;
// no art ships, so a loaded sprite is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => EngineHost.objects.Where(o => o.Running && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => !(c is null));

        /// <summary>Screen and world are the same plane.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    /// <summary>A box collider of the given size, centred on its object.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        internal Bounds bounds => new Bounds(transform.position, size);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static HashSet<long> touching = new HashSet<long>();

        /// <summary>The topmost (last made) active collider that contains the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = Colliders().LastOrDefault(c => c.bounds.Contains(origin)) };

        static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).OrderBy(c => c.id).ToList();

        /// <summary>Calls OnTriggerEnter2D on both objects' scripts when two colliders start to overlap.</summary>
        internal static void Step()
        {
            List<Collider2D> all = Colliders();
            var now = new HashSet<long>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Bounds a = all[i].bounds, b = all[j].bounds;
                    if (all[i].gameObject == all[j].gameObject || Math.Abs(a.center.x - b.center.x) > (a.size.x + b.size.x) / 2 ||
                        Math.Abs(a.center.y - b.center.y) > (a.size.y + b.size.y) / 2) continue;
                    long pair = (long)all[i].id << 32 | (uint)all[j].id;
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    Enter(all[i], all[j]);
                    Enter(all[j], all[i]);
                }
            touching = now;
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (EngineHost.Runs(m)) EngineHost.Call(m, "OnTriggerEnter2D", other);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingLayerID;
        public int sortingOrder;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        /// <summary>A placeholder sprite is one unit square; no sprite has no size.</summary>
        public override Bounds bounds => new Bounds(transform.position, sprite ? new Vector3(1, 1, 0) : Vector3.zero);
    }

    public class Sprite : Object { }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = path;
            return o;
        }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>No animator controller ships, so no state has a name.</summary>
        public bool IsName(string name) => false;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out int v) ? v : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
        internal override void Cloned() => integers = new Dictionary<string, int>(integers);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        /// <summary>The clip the last Play played; nothing is heard.</summary>
        public AudioClip lastPlayed { get; private set; }

        public void Play() => lastPlayed = clip;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour { }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    /// <summary>Its value stays between minValue and maxValue.</summary>
    public class Slider : Behaviour
    {
        float min, max = 1, current;

        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
