// Stand-in for the engine's (Unity 5) player loop: messages by name, lifecycle, frames, Instantiate, Destroy,
// Invoke, coroutines, scenes by build index and prefabs as assets. No rendering.
#pragma warning disable SYSLIB0050 // the engine serializes as the old attributes say
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static List<string> Log = new List<string>();
        public static event Action FrameStart, FrameEnd, Resetting;
        public static int Frame;
        internal static bool buildingAsset, inFixed;
        internal static int suspend;
        internal static float fixedTime;
        internal static int levelToLoad = -1;

        internal class PendingInvoke { public MonoBehaviour target; public string method; public float at, repeat; }
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> pendingDestroys = new List<Object>();
        static List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.tf.parent == null) DestroyNow(g);
            objects.Clear(); prefabs.Clear(); scenes.Clear(); Log.Clear(); invokes.Clear(); coroutines.Clear();
            pendingDestroys.Clear(); timedDestroys.Clear();
            Frame = 0; fixedTime = 0; levelToLoad = -1; suspend = 0; buildingAsset = false;
            Time.Reset(); Input.Reset(); Application.Reset(); Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            Physics.Reset(); Random.InitState(1);
            if (Resetting != null) Resetting();
        }

        // ---- messages ----
        static Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            string key = t.FullName + "|" + name + "|" + argc;
            MethodInfo m;
            if (cache.TryGetValue(key, out m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            cache[key] = m;
            return m;
        }
        static bool Fits(MethodInfo m, object[] args)
        {
            var ps = m.GetParameters();
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
                if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return true;
        }
        internal static object Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, m.Name);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }
        internal static void Message(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m != null) Call(c, m, args);
        }
        // calls the method of that name whose parameters fit the arguments; false when none fits
        public static bool Invoke(Component target, string method, object[] args)
        {
            for (Type b = target.GetType(); b != null; b = b.BaseType)
                foreach (MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && Fits(m, args)) { Call(target, m, args); return true; }
            return false;
        }
        public static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour b in Scripts(false)) Message(b, method, args);
        }
        internal static List<MonoBehaviour> Scripts(bool enabledOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour && !c.destroyed && (!enabledOnly || ((MonoBehaviour)c).enabledFlag)) list.Add((MonoBehaviour)c);
            return list;
        }
        internal static IEnumerable<Object> Found(Type t)
        {
            if (t == typeof(GameObject)) return objects.Where(g => g.activeInHierarchy).Cast<Object>().ToList();
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => t.IsInstanceOfType(c) && !c.destroyed).Cast<Object>().ToList();
        }

        // Awake and OnEnable when an object or component first becomes active and enabled; OnDisable when it stops
        internal static void Refresh(GameObject go, Component only = null)
        {
            if (go.isAsset || go.destroyed || suspend > 0) return;
            foreach (GameObject g in go.Tree(true).ToList())
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || b.destroyed || (only != null && c != only)) continue;
                    if (!b.awoken && g.activeInHierarchy) { b.awoken = true; if (b is MonoBehaviour) Message(b, "Awake"); }
                    bool want = b.awoken && b.enabledFlag && g.activeInHierarchy && !b.destroyed;
                    if (want && !b.onEnabled) { b.onEnabled = true; if (b is MonoBehaviour) Message(b, "OnEnable"); }
                    else if (!want && b.onEnabled) { b.onEnabled = false; if (b is MonoBehaviour) Message(b, "OnDisable"); }
                }
        }

        // ---- the frame ----
        public static void Step()
        {
            Frame++;
            Input.NextFrame();
            Time.Advance();
            if (FrameStart != null) FrameStart();
            Starts();
            while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixed = true;
                foreach (MonoBehaviour b in Scripts(true)) if (b.started && b.isActiveAndEnabled) Message(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                inFixed = false;
            }
            foreach (MonoBehaviour b in Scripts(true)) if (b.started && b.isActiveAndEnabled) Message(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour b in Scripts(true)) if (b.started && b.isActiveAndEnabled) Message(b, "LateUpdate");
            // OnGUI runs once per frame here, after LateUpdate, whereas Unity can call it several
            // times in a frame, once for each GUI event such as layout, repaint and each input
            // event.
            foreach (MonoBehaviour b in Scripts(true)) if (b.isActiveAndEnabled) Message(b, "OnGUI");
            if (FrameEnd != null) FrameEnd();
            foreach (var t in timedDestroys.ToArray())
                if (Time.time >= t.Value) { timedDestroys.Remove(t); pendingDestroys.Add(t.Key); }
            foreach (Object o in pendingDestroys.ToArray()) DestroyNow(o);
            pendingDestroys.Clear();
            if (levelToLoad >= 0) { int l = levelToLoad; levelToLoad = -1; LoadScene(l); }
        }
        static void Starts()
        {
            foreach (MonoBehaviour b in Scripts(true))
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Message(b, "Start"); }
        }
        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (Time.time + 1e-6f < i.at) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (!Invoke(i.target, i.method, new object[0])) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, method = method };
            if (routine == null) return c;
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; break; }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is WaitForSeconds) { c.waitUntil = Time.time + ((WaitForSeconds)y).seconds; break; }
                if (y is Coroutine) { c.waitFor = (Coroutine)y; break; }
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                // Any other yielded value, such as null, WaitForEndOfFrame or WaitForFixedUpdate,
                // resumes on the next frame's coroutine pass after Update. Unity resumes
                // WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the
                // next FixedUpdate.
                c.waitUntil = 0; break;
            }
            c.lastFrame = Frame;
        }
        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (c.done || c.lastFrame == Frame) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (Time.time + 1e-6f < c.waitUntil) continue;
                c.waitFor = null;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float t)
        {
            if (o == null || o.pendingDestroy) return;
            if (t > 0) { timedDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); return; }
            o.pendingDestroy = true;
            GameObject g = o as GameObject;
            if (g != null) foreach (GameObject x in g.Tree(true)) x.pendingDestroy = true;
            pendingDestroys.Add(o);
        }
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g == null && !(o is Component)) { o.destroyed = true; return; }
            var tree = g != null ? g.Tree(true).ToList() : new List<GameObject>();
            var parts = g != null ? tree.SelectMany(x => x.components).ToList() : new List<Component> { (Component)o };
            // as the engine does: every OnDisable, then every OnDestroy, then the objects are gone
            foreach (Component c in parts.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.onEnabled) { b.onEnabled = false; if (b is MonoBehaviour) Message(b, "OnDisable"); }
            }
            foreach (Component c in parts.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Message(c, "OnDestroy");
            foreach (Component c in parts) c.destroyed = true;
            if (g == null) { if (((Component)o).gameObject != null) ((Component)o).gameObject.components.Remove((Component)o); return; }
            foreach (GameObject x in tree) { x.destroyed = true; objects.Remove(x); }
            if (g.tf.parent != null) g.tf.parent.children.Remove(g.tf);
        }

        // ---- scenes and assets ----
        internal static void LoadScene(int index)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.tf.parent == null && !g.keep) DestroyNow(g);
            Application.loadedLevel = index;
            Action build;
            // In this stub, when no builder is registered for the index, the current scene's
            // objects are already destroyed and loadedLevel has already changed before the error
            // is logged. Unity logs the error and leaves the current scene loaded.
            if (!scenes.TryGetValue(index, out build)) { Debug.LogError("Scene " + index + " couldn't be loaded"); return; }
            Build(build);
            SendToAll("OnLevelWasLoaded", index);
        }
        // objects made inside get their Awake/OnEnable only when the whole builder has run, as a scene load does
        public static void Build(Action build)
        {
            suspend++;
            try { build(); }
            finally { suspend--; }
            foreach (GameObject g in objects.ToArray()) if (g.tf.parent == null) Refresh(g);
        }
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { var go = new GameObject(name); build(go); prefabs[name] = go; return go; }
            finally { buildingAsset = was; }
        }

        // ---- instantiate: a deep copy with references into the copy pointed at the copies ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>();
            if (srcGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root;
            bool was = buildingAsset;
            buildingAsset = false;
            suspend++;
            try
            {
                root = CopyTree(srcGo, map);
                foreach (var kv in map.ToList()) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
                root.name = srcGo.name + "(Clone)";
                if (parent != null) root.tf.SetParent(parent, false);
                if (pos.HasValue) { root.tf.position = pos.Value; root.tf.rotation = rot.Value; }
            }
            finally { suspend--; buildingAsset = was; }
            Refresh(root);
            return original is GameObject ? root : (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.tf is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag; go.isStatic = src.isStatic;
            map[src] = go; map[src.tf] = go.tf;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go; go.components.Add(n); map[c] = n;
            }
            foreach (Transform ch in src.tf.children)
            {
                GameObject cg = CopyTree(ch.gameObject, map);
                cg.tf.parentTf = go.tf; go.tf.children.Add(cg.tf);
            }
            return go;
        }
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || !SerializableType(f.FieldType)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
        }
        static bool SerializableType(Type t)
        {
            // Any struct passes here, and jagged arrays and lists of lists pass through the
            // recursion. Unity serializes only structs marked [Serializable] (besides its own
            // types such as Vector3), and it serializes no nested arrays or lists.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }
        static object CloneValue(object v, Dictionary<object, object> map)
        {
            // In this stub a null field stays null in the copy. Unity's serializer keeps no null
            // for a field of a custom serializable class and gives the copy a new instance
            // instead.
            if (v == null) return null;
            if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array)
            {
                Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) n.Add(CloneValue(x, map));
                return n;
            }
            object copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
