// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the
// Transform tree, plainly kept in memory. Only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the engine's objects as plain in-memory trees: each GameObject owns a component list
    /// whose first entry is its RectTransform, and Transforms hold parent and child links.
    /// Instantiate copies a GameObject tree member by member, then points each copied field and
    /// Object array that referred into the source tree at the copy, gives each UnityEvent a fresh
    /// one, and registers each copied MonoBehaviour with Engine. Destroyed objects compare equal to
    /// null.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, parent, null); }
        /// <summary>
        /// worldPositionStays is ignored here, and the clone always keeps its local values under
        /// parent; Unity keeps the world position when the argument is true.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return Clone(original, parent, null); }
        /// <summary>
        /// The rotation argument is ignored, so the clone keeps the source's rotation; Unity gives
        /// the clone the rotation passed.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, null, position); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Clone(original, parent, position); }

        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) {
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, parent, map);
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            foreach (var pair in map) {
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            }
            foreach (var pair in map.ToList()) {
                if (pair.Value is MonoBehaviour mb) Engine.Register(mb);
            }
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.rotation = src.transform.rotation;
            go.transform.sizeDelta = src.transform.sizeDelta;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var comp in src.components) {
                if (comp is Transform) continue;
                var c = (Component)comp.MemberwiseClone();
                c.gameObject = go;
                c.OnCloned();
                go.components.Add(c);
                map[comp] = c;
            }
            foreach (var child in src.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object v = f.GetValue(c);
                    if (v is Object && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
                    else if (v is Events.UnityEvent) f.SetValue(c, Activator.CreateInstance(v.GetType()));  // its own event: run-time listeners are not serialized
                    else if (v is Object[] array) {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++) {
                            if (copy[i] != null && map.TryGetValue(copy[i], out var m)) copy[i] = (Object)m;
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene scene;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            scene = Engine.currentScene;
            Engine.objects.Add(this);
        }

        internal GameObject(string name, bool asset) : this(name)
        {
            isAsset = asset;
            Engine.objects.Remove(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && activeInHierarchy) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Register(mb);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects.ToList()) {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (name.Contains("/")) {
                    string path = go.transform.Path();
                    if (path == name.TrimStart('/') || (!name.StartsWith("/") && path.EndsWith("/" + name))) return go;
                } else if (go.name == name) {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, where Unity throws.
            return Engine.objects.Where(go => !go.destroyed && go.activeInHierarchy && go.tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        /// <summary>A component is named as its object, as in the engine.</summary>
        public override string name { get { return owner.name; } set { owner.name = value; } }

        internal virtual void OnCloned() { }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>
        /// Components on inactive children are collected too; Unity's parameterless call skips
        /// inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(owner.transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (var child in t.children) Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void OnCloned()
        {
            awoken = false;
            started = false;
            coroutines = new List<Coroutine>();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = routine.done = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines) if (c.stack.Contains(routine)) c.stopped = c.done = true;
        }

        public void StopAllCoroutines() { foreach (var c in coroutines) c.stopped = c.done = true; }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true) {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        internal Vector2 sizeDelta { get; set; }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 position
        {
            // Only the parent's position is added; parent rotation and scale, which Unity applies,
            // play no part.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            if (p != null) {
                p.children.Add(this);
                SetScene(this, p.gameObject.scene);
            }
            if (worldPositionStays) position = world;
        }

        static void SetScene(Transform t, Scene scene)
        {
            t.gameObject.scene = scene;
            foreach (var c in t.children) SetScene(c, scene);
        }

        internal string Path() { return parentTransform == null ? gameObject.name : parentTransform.Path() + "/" + gameObject.name; }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/')) {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public Transform GetChild(int index) { return children[index]; }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        /// <summary>
        /// relativeTo is ignored and the rotation always composes on the right; Unity rotates about
        /// world axes for Space.World.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) { rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

        /// <summary>
        /// The move is always along world axes; Unity, with the default Space.Self, moves along the
        /// transform's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position = position + translation; }
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z)); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public new Vector2 sizeDelta { get { return base.sizeDelta; } set { base.sizeDelta = value; } }
    }

    public enum Space { World, Self }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeTime;
        /// <summary>A stopped coroutine is done but does not wake those waiting on it, as in the engine.</summary>
        internal bool done, stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}
