// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform. Scenes and art are not here, so every object is a blank placeholder that carries what
// the scripts ask of it (see EngineLoop for the frame loop and the inspector-field rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;
        public string name { get { return objName ?? ""; } set { objName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a)) return IsNull(b);
            return !IsNull(b) && ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object o) { EngineLoop.Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { EngineLoop.Destroy(o, t); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Unity honours DontDestroyOnLoad only for root objects and warns otherwise; this stub
            // marks the root of whatever object is passed.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object { return EngineLoop.Clone(original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T c = EngineLoop.Clone(original);
            Transform t = (c as GameObject)?.transform ?? (c as Component)?.transform;
            t.position = position;
            t.rotation = rotation;
            return c;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keep;
        /// <summary>A prefab: kept outside the scene, so it never runs; its clones do.</summary>
        internal bool asset;
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, null, true) { }
        internal GameObject(string name, Transform parent, bool active)
        {
            this.name = name;
            activeSelfFlag = active;
            // Every object here gets a RectTransform. In Unity a plain GameObject gets a
            // Transform, and only UI objects get a RectTransform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            if (parent != null) transform.SetParentRaw(parent);
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !asset && activeSelfFlag && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (activeInHierarchy == was) return;
            if (value) EngineLoop.Activate(this); else EngineLoop.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t) { return EngineLoop.Add(this, t); }

        internal Component Find(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }

        /// <summary>The object's T; a blank one is added when it has none.</summary>
        public T GetComponent<T>() { return (T)(object)(Find(typeof(T)) ?? AddComponent(typeof(T))); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform.children.ToArray())
                foreach (GameObject g in c.gameObject.Tree(activeOnly)) yield return g;
        }

        /// <summary>Self first, then depth-first over active children; when none holds a T, a blank
        /// one is added to this object (also when this object is inactive).</summary>
        public T GetComponentInChildren<T>()
        {
            foreach (GameObject g in Tree(true))
            {
                Component c = g.Find(typeof(T));
                if (c != null) return (T)(object)c;
            }
            // Unity returns null when no match is found. Here the blank component added by
            // GetComponent comes back instead.
            return GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Tree(!includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }

        public void SendMessage(string methodName)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && EngineLoop.Call(mb, methodName)) found = true;
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver");
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that no object uses gives null here. Unity throws for a tag missing from its
            // tag list.
            return EngineLoop.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        /// <summary>
        /// Unity's GetComponent gives null when the object has no T; this one goes through
        /// GameObject.GetComponent and so adds one.
        /// </summary>
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken, started, onEnabled;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) EngineLoop.Enable(this); else EngineLoop.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return EngineLoop.StartRoutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in EngineLoop.routines.Where(r => r.owner == this && r.name == methodName)) c.stopped = true;
        }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal bool endOfFrame, stopped, done;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void SetParentRaw(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                bool was = gameObject.activeInHierarchy;
                // Only position and rotation are restored below. Unity's parent setter also
                // adjusts localScale to keep the world scale.
                SetParentRaw(value);
                position = pos;
                rotation = rot;
                bool now = gameObject.activeInHierarchy;
                if (was && !now) EngineLoop.Deactivate(gameObject);
                else if (!was && now) EngineLoop.Activate(gameObject);
            }
        }
        internal Transform root { get { return parentT == null ? this : parentT.root; } }

        public Vector3 position
        {
            // Only the parent's localScale scales this offset, not the scales of ancestors above
            // it. Unity applies the full chain.
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.localScale, localPosition); }
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 d = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
                Vector3 s = parentT.localScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        /// <summary>The child of that name (or slash path); a blank one is added when there is none.</summary>
        public Transform Find(string n)
        {
            // Unity's Find gives null for a missing name. Here each missing step of the path is
            // created as an active child, so a lookup can change the hierarchy.
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform c = t.children.FirstOrDefault(x => x.gameObject.name == part && !x.destroyed);
                t = c ?? new GameObject(part, t, true).transform;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void Translate(Vector3 v) { position = position + rotation * v; }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void Rotate(Vector3 euler, Space space)
        {
            if (space == Space.Self) Rotate(euler); else rotation = Quaternion.Euler(euler) * rotation;
        }
        public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
        public void LookAt(Transform target) { LookAt(target.position); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
