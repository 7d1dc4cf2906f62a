// The host side of the stand-in engine: what Unity's player loop does. It keeps the scene's objects,
// sends the lifecycle messages at Unity's times, runs frames, coroutines and invokes, loads the
// scenes and resources the host registered by name, and lets a host click, press and type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances by this fixed step, unlike Unity, whose frame times vary from frame
        /// to frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly List<GameObject> unawoken = new List<GameObject>();
        static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building, assetBuilding;
        static double fixedTimeLeft;
        internal static AsyncOperation loading;
        internal static Scene activeScene;

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float repeat;
        }

        // Clears the whole world: objects, scenes, resources, time and input.
        public static void Reset()
        {
            foreach (var go in sceneObjects.ToArray()) DestroyNow(go);
            sceneObjects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); unawoken.Clear();
            scenes.Clear(); resources.Clear();
            loading = null; activeScene = new Scene();
            Time.Reset(); Physics.Reset(); Input.Reset(); GUI.clicked = null;
            Application.Reset(); SceneManager.sceneLoaded = null;
            building = assetBuilding = 0; fixedTimeLeft = 0;
        }

        public static void AddScene(string name, int buildIndex, Action build) { scenes[name] = new KeyValuePair<int, Action>(buildIndex, build); }

        public static void AddResource(string path, Object asset) { resources[path] = asset; }

        // Puts objects together as a loaded scene holds them: they wake up once all are in place.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) WakePending();
        }

        // Makes a prefab: an asset outside the scene that only its copies bring to life.
        public static GameObject Asset(Func<GameObject> make)
        {
            building++; assetBuilding++;
            GameObject go;
            try { go = make(); }
            finally { building--; assetBuilding--; }
            MarkAsset(go);
            if (building == 0) WakePending();
            return go;
        }

        static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            sceneObjects.Remove(go);
            unawoken.Remove(go);
            foreach (var b in go.components.OfType<MonoBehaviour>()) behaviours.Remove(b);
            foreach (var c in go.transform.children) MarkAsset(c.gameObject);
        }

        // Loads a registered scene at once, as the first scene of a run is loaded.
        public static void Open(string name) { LoadNow(name, LoadSceneMode.Single); }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        public static void Seconds(float seconds) { Frames(Mathf.Max(1, (int)Math.Ceiling(seconds / FrameTime))); }

        public static bool Until(Func<bool> done, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Frame();
            return done();
        }

        // NGUI's click and press arrive as messages to the touched object; an inactive one gets none.
        public static bool Click(Component target) { return Send(target.gameObject, "OnClick", null); }
        public static bool Press(Component target, bool pressed) { return Send(target.gameObject, "OnPress", pressed); }

        static bool Send(GameObject go, string message, object value)
        {
            if (!go.activeInHierarchy) return false;
            go.SendMessage(message, value);
            return true;
        }

        public static void KeyUp(KeyCode key) { Input.keysUp.Add(key); }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedTimeLeft += Time.deltaTime;
            while (fixedTimeLeft >= Time.fixedDeltaTime)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            if (loading != null) loading.Advance();
            // OnGUI runs once a frame here, unlike Unity, which may call it several times a frame,
            // once for each GUI event.
            Broadcast("OnGUI");
            GUI.clicked = null;
            Input.keysUp.Clear();
            foreach (var d in doomed.ToArray())
                if (d.Value <= Time.time && doomed.Remove(d)) DestroyNow(d.Key);
        }

        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed)
                {
                    var m = Find(b.GetType(), message, 0);
                    if (m != null) Invoke(b, m, null);
                }
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.live || b.started || b.destroyed) continue;
                b.started = true;
                var m = Find(b.GetType(), "Start", 0);
                if (m == null) continue;
                var result = Invoke(b, m, null);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
        }

        internal static void Register(GameObject go)
        {
            if (assetBuilding > 0) go.isAsset = true;
            if (go.isAsset) return;
            sceneObjects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (building > 0) { if (!unawoken.Contains(c.gameObject)) unawoken.Add(c.gameObject); }
            else Wake(c);
        }

        static void WakePending()
        {
            var pending = unawoken.ToArray();
            unawoken.Clear();
            foreach (var go in pending)
                if (!go.isAsset)
                    foreach (var c in go.components.ToArray()) Wake(c);
        }

        // Awake once the object is active, then OnEnable while the behaviour is enabled.
        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                c.EngineAwake();
                if (c is MonoBehaviour) Call(c, "Awake", null);
            }
            if (c is Behaviour b && b.enabled && !b.live && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.live = true;
                if (c is MonoBehaviour) Call(c, "OnEnable", null);
            }
        }

        static void Sleep(Component c)
        {
            if (!(c is Behaviour b) || !b.live) return;
            b.live = false;
            if (c is MonoBehaviour m)
            {
                // Coroutines end whenever the behaviour is disabled here, through EnabledChanged
                // as well as through deactivation; in Unity, setting enabled to false leaves a
                // behaviour's coroutines running, and only deactivating or destroying its object
                // stops them.
                coroutines.RemoveAll(r => r.owner == m);
                Call(c, "OnDisable", null);
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (was == now || building > 0 && !go.components.Any(c => c.awoken)) return;
            if (now) WakeTree(go); else SleepTree(go);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Wake(c);
            foreach (var child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        static void SleepTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Sleep(c);
                if (c is Collider col) Physics.Forget(col);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) SleepTree(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            doomed.Add(new KeyValuePair<Object, double>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) SleepTree(go);
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) Finish(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                sceneObjects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Sleep(c);
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.awoken) Call(m, "OnDestroy", null);
                behaviours.Remove(m);
                coroutines.RemoveAll(r => r.owner == m);
                invokes.RemoveAll(i => i.owner == m);
            }
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) Serializer.CopyFields(c, pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { building--; }
            if (building == 0) WakePending();
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
            copy.activeSelfField = source.activeSelfField;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                map[c] = cc;
                copy.components.Add(cc);
                ComponentAdded(cc);
            }
            if (!unawoken.Contains(copy)) unawoken.Add(copy);
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                var all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name);
                found = all.FirstOrDefault(m => m.GetParameters().Length == args) ?? (args == 1 ? all.FirstOrDefault(m => m.GetParameters().Length == 0) : null);
            }
            methods[key] = found;
            return found;
        }

        // As in Unity, an exception in a message is logged and the frame goes on.
        static object Invoke(Component target, MethodInfo m, object value)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        // Calls a message method by name, private or inherited; absent methods are skipped.
        internal static object Call(Component target, string name, object value)
        {
            var m = Find(target.GetType(), name, value == null ? 0 : 1);
            if (m == null) return null;
            if (value != null && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + " with a " + value.GetType().Name);
                return null;
            }
            return Invoke(target, m, value);
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (Find(b.GetType(), name, value == null ? 0 : 1) != null) { received = true; Call(b, name, value); }
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            object y = c.routine.Current;
            // Every yield other than WaitForSeconds and WaitForSecondsRealtime resumes one frame
            // later in the coroutine pass, including WaitForEndOfFrame, WaitForFixedUpdate and a
            // nested coroutine; Unity resumes those at the end of the frame, after the next
            // FixedUpdate, or when the nested coroutine ends.
            c.resumeFrame = Time.frameCount + 1;
            c.realtime = y is WaitForSecondsRealtime;
            c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : y is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c) || Time.frameCount < c.resumeFrame) continue;
                if ((c.realtime ? Time.unscaledTime : Time.time) < c.resumeAt) continue;
                Step(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.OrderBy(i => i.at).ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat >= 0) i.at += Math.Max(i.repeat, 0.0001); else invokes.Remove(i);
                Call(i.owner, i.method, null);
            }
        }

        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            // An unregistered scene throws here, unlike Unity, which logs an error when asked for
            // a scene that is not in the build.
            if (!scenes.TryGetValue(name, out var scene)) throw new ArgumentException("Scene '" + name + "' is not registered");
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in sceneObjects.ToArray())
                    if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
                foreach (var d in doomed.ToArray()) if (!d.Key) doomed.Remove(d);
                activeScene = new Scene { name = name, buildIndex = scene.Key };
            }
            Build(scene.Value);
            SceneManager.sceneLoaded?.Invoke(new Scene { name = name, buildIndex = scene.Key }, mode);
        }
    }
}
