// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and the attributes
// and yield instructions src/ uses. Scene bookkeeping and the frame loop live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }
        internal virtual bool IsDead => destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.IsDead, bn = b is null || b.IsDead;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is null ? IsDead : ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone(Root(original), position, rotation);
            if (original is Component c) return copy.components[Root(original).components.IndexOf(c)];
            return copy;
        }

        static GameObject Root(Object o) => o as GameObject ?? ((Component)o).gameObject;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (!(obj is null)) Engine.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) go.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab, keepOnLoad;
        bool _active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !isPrefab && !destroyed;

        public void SetActive(bool value)
        {
            _active = value;
            if (value) Engine.AwakeHierarchy(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type));
            if (c is MonoBehaviour mb && !Engine.loading && InScene && activeInHierarchy) Engine.Awake(mb);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        /// <summary>Depth first, self first; inactive children are left out.</summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            var found = new List<Component>();
            void Walk(GameObject go)
            {
                if (!go.activeInHierarchy) return;
                found.AddRange(go.components.Where(type.IsInstanceOfType));
                foreach (var child in go.transform.children) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        public void SendMessage(string methodName) => Engine.Send(this, methodName, Array.Empty<object>());
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, new[] { value });

        /// <summary>Active scene objects only.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.InScene && g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that no object carries gives null here, and so does a tag that is not defined,
        /// unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.InScene && g.tag == tag && g.activeInHierarchy);

        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public GUIText guiText => GetComponent<GUIText>();
        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();
        public Light light => GetComponent<Light>();
        public Collider collider => GetComponent<Collider>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool IsDead => destroyed || gameObject is null || gameObject.destroyed;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);

        public AudioSource audio => gameObject.audio;
        public Animation animation => gameObject.animation;
        public GUITexture guiTexture => gameObject.guiTexture;
        public GUIText guiText => gameObject.guiText;
        public Renderer renderer => gameObject.renderer;
        public Camera camera => gameObject.camera;
        public Light light => gameObject.light;
        public Collider collider => gameObject.collider;

        /// <summary>The copy that Instantiate gives a clone: its own copy of this component's state.</summary>
        internal virtual Component CloneState() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so setting it calls nothing, whereas in Unity enabled is a
        /// property whose setter runs OnEnable or OnDisable on a MonoBehaviour.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component CloneState()
        {
            var c = (MonoBehaviour)base.CloneState();
            c.awoken = c.started = false;
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
