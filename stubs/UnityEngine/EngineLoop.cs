// Stand-in for the Unity engine's player loop: component lifecycle (Awake, OnEnable, Start, Update,
// OnDisable), Invoke, coroutines, deferred Destroy, deferred scene loads, Instantiate, and the
// inspector fields a scene would have set. The host drives it one frame at a time with Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class PendingInvoke { public MonoBehaviour target; public string method; public float due; public long order; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<Type, MonoBehaviour> sceneInstances = new Dictionary<Type, MonoBehaviour>();
        static readonly Assembly stubAssembly = typeof(EngineLoop).Assembly;
        static long invokeOrder;
        static string pendingLevel;

        /// <summary>Scene table of the scene being built, filled by the host: "Type.field" gives an
        /// array length (int) or a plain value; Inactive makes the field's object start inactive and
        /// Prefab makes it an asset outside the scene, Absent leaves it unset. "Type" alone with Inactive makes that type's
        /// scene instance start inactive, with Absent leaves its fields null, with a GameObject puts it on that object; "*" with Absent makes
        /// every game type absent that is not listed.</summary>
        public static readonly Dictionary<string, object> Scene = new Dictionary<string, object>();
        public static readonly object Inactive = new object(), Absent = new object(), Present = new object(), Prefab = new object();
        /// <summary>Builds a scene by name (the host's scene table).</summary>
        public static Action<string> SceneBuilder;

        // ---- components and lifecycle ----

        internal static bool IsGameType(Type t) { return t.Assembly != stubAssembly; }

        internal static Component Add(GameObject go, Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.gameObject = go;
            c.name = go.name;
            go.components.Add(c);
            // Every field is set before any Awake, as a scene is deserialized first.
            holdWake++;
            FillFields(c);
            holdWake--;
            if (c is Behaviour b) toWake.Add(b);
            WakeHeld();
            return c;
        }

        static void WakeHeld()
        {
            if (holdWake > 0) return;
            List<Behaviour> wake = toWake.ToList();
            toWake.Clear();
            foreach (Behaviour w in wake)
                if (w.gameObject.activeInHierarchy && !w.destroyed) Wake(w);
        }

        static int holdWake;
        static readonly List<Behaviour> toWake = new List<Behaviour>();

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabledFlag && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.awoken) { Wake(b); return; }
            b.onEnabled = true;
            Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Call(b, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in go.Tree(true).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    if (g.activeInHierarchy && !b.destroyed) Wake(b);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in go.Tree(false).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    Disable(b);
                    foreach (Coroutine r in routines.Where(r => r.owner == b)) r.stopped = true;
                }
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            string key = t.FullName + "." + name + "/" + args;
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type s = t; s != null && m == null; s = s.BaseType)
                m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[key] = m;
        }

        /// <summary>Calls a parameterless method by name; a returned IEnumerator runs as a coroutine.</summary>
        internal static bool Call(Behaviour target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            object r;
            // As in the engine, an exception is logged and the frame goes on.
            try { r = m.Invoke(target, null); }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return true;
            }
            if (r is IEnumerator e2 && target is MonoBehaviour mb) StartRoutine(mb, e2, null);
            return true;
        }

        /// <summary>Prints an exception as the engine logs it (also the host's, for a command).</summary>
        public static void LogException(Exception e)
        {
            Debug.Output("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        // ---- inspector fields ----

        /// <summary>Gives each unset public or [SerializeField] field of an engine type a value: the
        /// scene's instance of a game MonoBehaviour type, else a new blank object named after the
        /// field; arrays get the length the scene table gives for Type.field.</summary>
        static void FillFields(Component c)
        {
            Type t = c.GetType();
            if (!IsGameType(t)) return;
            for (Type s = t; s != null && IsGameType(s); s = s.BaseType)
                foreach (FieldInfo f in s.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    string key = s.Name + "." + f.Name;
                    Scene.TryGetValue(key, out object v);
                    if (v == Absent) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        // A length n gives n blank elements, -n gives n empty slots.
                        if (!(v is int n)) continue;
                        var arr = Array.CreateInstance(ft.GetElementType(), Math.Abs(n));
                        for (int i = 0; i < n; i++)
                            arr.SetValue(Blank(c, ft.GetElementType(), f.Name + i, Scene.TryGetValue(key + i, out object e) ? e : null, true), i);
                        f.SetValue(c, arr);
                    }
                    else if (v is Object given && ft.IsInstanceOfType(given)) f.SetValue(c, given);
                    else if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (f.GetValue(c) == null) f.SetValue(c, Blank(c, ft, f.Name, v));
                    }
                    else if (v != null && v != Inactive)
                    {
                        if (ft.IsArray && v is int len) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), len));
                        else f.SetValue(c, ft.IsInstanceOfType(v) ? v : Convert.ChangeType(v, ft));
                    }
                }
        }

        static Object Blank(Component owner, Type t, string name, object v, bool element = false)
        {
            // A single field of a game type is the scene's instance; an array element or a prefab
            // is an object of its own.
            if (typeof(MonoBehaviour).IsAssignableFrom(t) && IsGameType(t) && !element && v != Prefab) return IsAbsent(t) ? null : SceneInstance(t);
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = new GameObject(name, v == Prefab ? null : owner.transform, v != Inactive) { asset = v == Prefab };
                if (t == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
                return go.AddComponent(t);
            }
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        /// <summary>A blank prefab outside the scene, for the host's scene tables.</summary>
        public static GameObject NewPrefab(string name) { return new GameObject(name) { asset = true }; }

        static bool IsAbsent(Type t)
        {
            Scene.TryGetValue(t.Name, out object v);
            return v == Absent || (v == null && Scene.TryGetValue("*", out object all) && all == Absent);
        }

        /// <summary>The scene's one instance of a game MonoBehaviour type, made when first asked for.</summary>
        public static MonoBehaviour SceneInstance(Type t)
        {
            if (sceneInstances.TryGetValue(t, out MonoBehaviour m) && m) return m;
            m = objects.Where(g => !g.destroyed).SelectMany(g => g.components).FirstOrDefault(c => c.GetType() == t && !c.destroyed) as MonoBehaviour;
            if (m == null && Scene.TryGetValue(t.Name, out object home) && home is GameObject holder)
                m = (MonoBehaviour)holder.AddComponent(t);
            if (m == null)
            {
                var go = new GameObject(t.Name, null, !(Scene.TryGetValue(t.Name, out object v) && v == Inactive));
                sceneInstances[t] = null;
                m = (MonoBehaviour)go.AddComponent(t);
            }
            return sceneInstances[t] = m;
        }

        // ---- Invoke and coroutines ----

        /// <summary>Answers of a stand-in service (an ad's result), given on the next frame.</summary>
        internal static readonly List<Action> nextFrame = new List<Action>();

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new PendingInvoke { target = target, method = method, due = Time.time + delay, order = invokeOrder++ });
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            routines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            c.endOfFrame = false;
            while (!c.stopped && c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                // As in the engine, an exception is logged once and ends the coroutine.
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                else c.resumeAt = Time.time;
                return;
            }
            c.done = true;
        }

        // ---- destroy, clone, scenes ----

        internal static void Destroy(Object o, float delay)
        {
            if (ReferenceEquals(o, null)) return;
            destroys.Add(new KeyValuePair<float, Object>(Time.time + delay, o));
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (GameObject g in go.Tree(false).ToList())
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.SetParentRaw(null);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b) Disable(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// <summary>Clones a GameObject, or the object of a component and returns that component.</summary>
        internal static T Clone<T>(T original) where T : Object
        {
            if (original is Component oc) return (T)(Object)Clone(oc.gameObject).components[oc.gameObject.components.IndexOf(oc)];
            return (T)(Object)Clone((GameObject)(Object)original);
        }

        static GameObject Clone(GameObject og)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(og, null, map, og.name + "(Clone)");
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            if (copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, string name)
        {
            var go = new GameObject(name, parent, src.activeSelfFlag) { tag = src.tag, layer = src.layer };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            ((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            foreach (Component c in src.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                n.name = name;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children.ToList())
                CopyTree(child.gameObject, go.transform, map, child.gameObject.name);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type s = src.GetType(); s != null && s != typeof(Component); s = s.BaseType)
                foreach (FieldInfo f in s.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "awoken" || f.Name == "started" || f.Name == "onEnabled") continue;
                    object v = f.GetValue(src);
                    if (v is Object ov && map.TryGetValue(ov, out Object nv)) v = nv;
                    else if (v is Array a && a.GetType().GetElementType().IsClass)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) na.SetValue(ne, i);
                        v = na;
                    }
                    else if (v is Array a2) v = a2.Clone();
                    f.SetValue(dst, v);
                }
        }

        /// <summary>Deferred to the end of the frame, as the engine does.</summary>
        public static void LoadLevel(string name) { pendingLevel = name; }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parentT == null && !g.keep).ToList()) DestroyNow(g);
            invokes.RemoveAll(i => i.target.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);
            destroys.RemoveAll(d => d.Value.destroyed);
            sceneInstances.Clear();
            Scene.Clear();
            Application.loadedLevel = name;
            Debug.Log("[scene] " + name);
            holdWake++;
            try { SceneBuilder?.Invoke(name); }
            finally { holdWake--; }
            WakeHeld();
        }

        /// <summary>Forgets every object and timer; for a fresh start of the host in tests.</summary>
        public static void Reset()
        {
            // As on quitting, every object is disabled (OnDisable) and destroyed.
            foreach (GameObject g in objects.Where(g => g.transform.parentT == null).ToList()) DestroyNow(g);
            objects.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear(); sceneInstances.Clear(); nextFrame.Clear();
            pendingLevel = null;
            Scene.Clear();
            Time.Reset();
            Input.Clear();
        }

        /// <summary>The components of type t on active objects, enabled ones only (the host's view).</summary>
        public static IEnumerable<Component> ActiveComponents(Type t)
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
                .Where(c => t.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabledFlag));
        }

        /// <summary>The components of type t in the scene, active or not (prefabs left out).</summary>
        public static IEnumerable<Component> SceneComponents(Type t)
        {
            return objects.Where(g => !g.asset && !g.transform.root.gameObject.asset).SelectMany(g => g.components.ToList())
                .Where(c => t.IsInstanceOfType(c) && !c.destroyed);
        }

        /// <summary>The object's name with those of its parents, as Parent/Child.</summary>
        public static string PathOf(GameObject g)
        {
            return g.transform.parentT == null ? g.name : PathOf(g.transform.parentT.gameObject) + "/" + g.name;
        }

        // ---- the frame ----

        /// <summary>Runs one frame: Start and Update, due Invokes and coroutines, end-of-frame
        /// coroutines, deferred Destroy, then a deferred scene load.</summary>
        public static void Step()
        {
            Time.Advance();
            foreach (GameObject g in objects.ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.destroyed || !b.enabledFlag || !g.activeInHierarchy || !b.awoken) continue;
                    if (!b.started)
                    {
                        b.started = true;
                        Call(b, "Start");
                        if (b.destroyed || !b.enabledFlag || !g.activeInHierarchy) continue;
                    }
                    Call(b, "Update");
                }
            foreach (Action a in nextFrame.ToList())
            {
                nextFrame.Remove(a);
                try { a(); }
                catch (Exception e) { LogException(e); }
            }
            while (true)
            {
                PendingInvoke next = invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ThenBy(i => i.order).FirstOrDefault();
                if (next == null) break;
                invokes.Remove(next);
                if (next.target.destroyed) continue;
                if (!Call(next.target, next.method))
                    Debug.LogError("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
            }
            foreach (Coroutine c in routines.ToList())
                if (!c.done && !c.stopped && !c.endOfFrame && c.resumeAt <= Time.time && routines.Contains(c)) Resume(c);
            foreach (Coroutine c in routines.ToList())
                if (!c.done && !c.stopped && c.endOfFrame) Resume(c);
            routines.RemoveAll(c => c.done || c.stopped || c.owner.destroyed);
            foreach (var d in destroys.Where(d => d.Key <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Value);
            }
            Input.Clear();
            if (pendingLevel != null)
            {
                string name = pendingLevel;
                pendingLevel = null;
                LoadSceneNow(name);
            }
        }
    }
}
