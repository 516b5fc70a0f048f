// Stand-in for the Unity engine (UnityEngine), not the engine: objects, components, game objects
// and transforms, as far as the game's scripts use them. EngineHost runs them as Unity would.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() => id;

        // As in Unity, a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a == !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;
        public override int GetHashCode() => id;

        /// <summary>The components of that type on the scene's active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineHost.objects.Where(o => o.Running).SelectMany(o => o.components.OfType<T>()).ToArray();

        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)(Object)(original as GameObject).Clone();

        /// <summary>Takes effect at the end of the frame, children included.</summary>
        public static void Destroy(Object obj) => EngineHost.destroying.Add(obj);

        public static void DontDestroyOnLoad(Object target) =>
            ((target as GameObject) ?? (target as Component).gameObject).Root.kept = true;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>As in Unity, a script made with new, not added to an object, equals null.</summary>
        public MonoBehaviour() => destroyed = !EngineHost.adding;

        /// <summary>Runs the routine to its first yield at once; EngineHost resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new EngineHost.Routine { owner = this, routine = routine };
            EngineHost.routines.Add(r);
            EngineHost.Resume(r);
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) => EngineHost.routines.RemoveAll(r => r.routine == routine);

        /// <summary>Calls the method of that name after the delay, also while inactive, not once destroyed.</summary>
        public void Invoke(string methodName, float time) =>
            EngineHost.invokes.Add(new EngineHost.Routine { owner = this, method = methodName, at = EngineHost.time + time });
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept, active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineHost.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            EngineHost.adding = true;
            var c = (T)EngineHost.Create(typeof(T));
            EngineHost.adding = false;
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) EngineHost.Awaken(m);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(o => o.name == name && o.Running);

        internal GameObject Root => transform.parent is null ? this : transform.parent.gameObject.Root;

        /// <summary>In the scene (not a prefab the host made), active and not destroyed.</summary>
        internal bool Running => !destroyed && !Root.asset && activeInHierarchy;

        /// <summary>
        /// A copy of this object, its components and children, entered in the scene. Fields that
        /// point inside the copied hierarchy point into the copy.
        /// </summary>
        internal GameObject Clone()
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(map);
            copy.name = name + "(Clone)";
            copy.transform.localPosition = transform.position;
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (System.Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object inCopy)) f.SetValue(c, inCopy);
                c.Cloned();
            }
            foreach (MonoBehaviour m in map.Values.OfType<MonoBehaviour>()) EngineHost.Awaken(m);
            return copy;
        }

        GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.localPosition = transform.localPosition;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                var k = (Component)c.Copy();
                k.id = ++lastId;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;

        /// <summary>World position; a child keeps its offset from its parent.</summary>
        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }
}
