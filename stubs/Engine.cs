// Stand-in for Unity's player loop and message sending (UnityEngine.Engine is not Unity API: the host and tests drive the stand-in through it).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using UnityEngine.AI;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public class GuiItem
    {
        public string Kind;
        public string Text;
        public Rect Rect;
    }

    public static class Engine
    {
        public static Action<string> Print = Console.WriteLine;
        public static bool MakingPrefabs;
        public static bool QuitRequested { get; internal set; }
        public static string SceneName { get; private set; } = "";
        public static List<GameObject> Roots => RootList.FindAll(g => !g.destroyed);
        public static List<GuiItem> GuiItems { get; } = new List<GuiItem>();

        internal static bool Building;
        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal static readonly List<GameObject> RootList = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<Object, float>> DestroyQueue = new List<KeyValuePair<Object, float>>();
        internal static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>(), KeysUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        static HashSet<string> guiPending = new HashSet<string>(), guiLive = new HashSet<string>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static AsyncOperation pendingLoad;
        static HashSet<long> overlaps = new HashSet<long>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        public static void Reset()
        {
            // The old world's objects get OnDisable and OnDestroy, so they leave static events.
            foreach (GameObject g in RootList.ToArray())
                if (!g.destroyed) DestroyNow(g);
            foreach (GameObject g in AllObjects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            AllObjects.Clear();
            RootList.Clear();
            Behaviours.Clear();
            DestroyQueue.Clear();
            scenes.Clear();
            pendingLoad = null;
            SceneName = "";
            MakingPrefabs = Building = QuitRequested = false;
            Time.Reset();
            KeysDown.Clear();
            KeysUp.Clear();
            keysPending.Clear();
            guiPending.Clear();
            guiLive.Clear();
            GuiItems.Clear();
            overlaps.Clear();
            PlayerPrefs.Reset();
            Random.Reset();
            Joystick.moveX = Joystick.moveY = 0;
        }

        public static void RegisterScene(int index, string name, Action build) =>
            scenes[index] = new KeyValuePair<string, Action>(name, build);

        public static void LoadScene(int index)
        {
            var scene = scenes[index];
            foreach (GameObject g in RootList.ToArray())
                DestroyNow(g);
            SceneName = scene.Key;
            Building = true;
            try { scene.Value?.Invoke(); }
            catch (Exception e) { Report(e); }
            finally { Building = false; }
            var made = AllObjects.FindAll(g => g.pending);
            foreach (GameObject g in made) g.pending = false;
            foreach (GameObject g in made) Wake(g);
            Compact();
        }

        public static void PressKey(KeyCode key) => keysPending.Add(key);
        public static void PressGui(string label) => guiPending.Add(label);

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 30.0 - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.BeginFrame();
            KeysUp = KeysDown;
            KeysDown = keysPending;
            keysPending = new HashSet<KeyCode>();
            guiLive = guiPending;
            guiPending = new HashSet<string>();

            for (int i = 0; i < Behaviours.Count; i++)
            {
                MonoBehaviour b = Behaviours[i];
                if (!b.started && Ready(b)) { b.started = true; Send(b, "Start"); }
            }
            // Only Start, Update, OnTriggerEnter and OnGUI are sent in a frame here. Unity also
            // calls FixedUpdate and LateUpdate, which this stub never sends.
            Phase("Update");
            foreach (GameObject g in SceneObjects(true))
                foreach (Component c in g.components.ToArray())
                    if (c is NavMeshAgent agent && agent.enabled) agent.Tick();
            // Triggers are checked here after Update and after the agents' step. In Unity the
            // physics step and its trigger callbacks run before Update.
            CheckTriggers();
            ResumeCoroutines();
            GuiItems.Clear();
            // OnGUI is sent once per frame here. Unity calls it once per GUI event, such as
            // layout, repaint or input, so often several times a frame.
            Phase("OnGUI");
            guiLive.Clear();
            ProcessDestroys();
            Compact();
            if (pendingLoad != null)
            {
                AsyncOperation op = pendingLoad;
                if (!op.allowSceneActivation) op.progress = 0.9f;
                else
                {
                    pendingLoad = null;
                    LoadScene(op.sceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        static bool Ready(MonoBehaviour b) => b.live && b.m_GameObject.CanMessage && b.isActiveAndEnabled;

        static void Phase(string message)
        {
            int n = Behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = Behaviours[i];
                if (b.started && Ready(b)) Send(b, message);
            }
        }

        static void ResumeCoroutines()
        {
            int frame = Time.frameCount;
            for (int i = 0; i < Behaviours.Count; i++)
            {
                MonoBehaviour b = Behaviours[i];
                if (b.coroutines.Count == 0 || b.destroyed || !b.m_GameObject.CanMessage) continue;
                if (!b.m_GameObject.activeInHierarchy) { b.StopAllCoroutines(); continue; }
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!c.done && c.lastFrame != frame) c.Step();
            }
        }

        static void CheckTriggers()
        {
            var cols = new List<Collider>();
            foreach (GameObject g in SceneObjects(true))
                foreach (Component c in g.components)
                    if (c is Collider col && col.enabled) cols.Add(col);
            var now = new HashSet<long>();
            var enters = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Overlap here is a sphere test on the transform positions, using each
                    // collider's OverlapRadius, rather than Unity's test of the colliders' real
                    // shapes.
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.OverlapRadius + b.OverlapRadius) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
                    now.Add(key);
                    // A pair where neither collider is a trigger gets no message here, where Unity
                    // can send OnCollisionEnter. A pair that stays overlapping or moves apart also
                    // gets nothing, since this stub never sends OnTriggerStay or OnTriggerExit.
                    if (overlaps.Contains(key) || !(a.isTrigger || b.isTrigger)) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra != null || rb != null) && !(ra != null && ra == rb))
                        enters.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            overlaps = now;
            foreach (var pair in enters)
            {
                SendTrigger(pair.Key, pair.Value);
                SendTrigger(pair.Value, pair.Key);
            }
        }

        static void SendTrigger(Collider self, Collider other)
        {
            if (self == null || other == null || !self.m_GameObject.activeInHierarchy) return;
            foreach (Component c in self.m_GameObject.components.ToArray())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnTriggerEnter", other);
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = DestroyQueue.FindAll(d => d.Value <= Time.time + 1e-4f);
                if (due.Count == 0) return;
                DestroyQueue.RemoveAll(d => d.Value <= Time.time + 1e-4f);
                foreach (var d in due) DestroyNow(d.Key);
            }
        }

        static void Compact()
        {
            Behaviours.RemoveAll(b => b.destroyed);
            AllObjects.RemoveAll(g => g.destroyed);
        }

        internal static AsyncOperation RequestLoad(int index)
        {
            return pendingLoad = new AsyncOperation { sceneIndex = index };
        }

        internal static int FindScene(string name)
        {
            foreach (var s in scenes)
                if (s.Value.Key == name) return s.Key;
            return -1;
        }

        internal static void AddGui(string kind, string text, Rect rect) =>
            GuiItems.Add(new GuiItem { Kind = kind, Text = text, Rect = rect });
        internal static bool TakeGuiPress(string text) => text != null && guiLive.Remove(text);

        // ---- hierarchy walks ----

        internal static List<GameObject> SceneObjects(bool activeOnly)
        {
            var list = new List<GameObject>();
            foreach (GameObject r in RootList) Collect(r, activeOnly, list);
            return list;
        }

        internal static List<GameObject> Subtree(GameObject g, bool activeOnly)
        {
            var list = new List<GameObject>();
            if (!activeOnly || g.activeInHierarchy) Collect(g, activeOnly, list);
            return list;
        }

        static void Collect(GameObject g, bool activeOnly, List<GameObject> list)
        {
            if (g.destroyed || (activeOnly && !g.m_Active)) return;
            list.Add(g);
            foreach (Transform c in g.m_Transform.children) Collect(c.m_GameObject, activeOnly, list);
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name, int argc)
        {
            if (!methods.TryGetValue(type, out var byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            if (byName.TryGetValue(name, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
            return byName[name] = found;
        }

        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
            }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            string where = null;
            foreach (StackFrame f in new StackTrace(e, false).GetFrames() ?? new StackFrame[0])
            {
                MethodBase m = f.GetMethod();
                Type t = m?.DeclaringType;
                if (t == null || t.Assembly == typeof(Engine).Assembly || t.Assembly == typeof(object).Assembly
                    || t.Assembly.GetName().Name.StartsWith("System")) continue;
                string n = m.Name;
                if (t.Name.StartsWith("<") && t.DeclaringType != null)
                {
                    int close = t.Name.IndexOf('>');
                    if (close > 1) n = t.Name.Substring(1, close - 1);
                    t = t.DeclaringType;
                }
                where = t.Name + "." + n;
                break;
            }
            Print("error: " + e.GetType().Name + ": " + e.Message + (where != null ? " (" + where + ")" : ""));
        }

        // Awake (the first time) and OnEnable (when enabled) for a behaviour whose object is active.
        internal static void WakeOne(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && !b.destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Wake(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.CanMessage || !g.activeInHierarchy) return;
                if (c is MonoBehaviour b && !b.destroyed) WakeOne(b);
            }
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            var list = new List<GameObject> { g };
            foreach (Transform c in g.m_Transform.children) Collect(c.m_GameObject, true, list);
            foreach (GameObject x in list)
            {
                if (nowActive) { Wake(x); continue; }
                foreach (Component c in x.components.ToArray())
                {
                    if (!(c is MonoBehaviour b)) continue;
                    if (b.live)
                    {
                        b.live = false;
                        if (x.CanMessage) Send(b, "OnDisable");
                    }
                    b.StopAllCoroutines();
                }
            }
        }

        internal static void RefreshEnabled(MonoBehaviour b)
        {
            GameObject g = b.m_GameObject;
            if (g == null || !g.CanMessage || b.destroyed) return;
            if (b.enabled && b.awoken && !b.live && g.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!b.enabled && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
        }

        // ---- destruction ----

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g) DestroyGameObject(g);
            else if (o is Component c) DestroyComponent(c);
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject g)
        {
            List<GameObject> list = Subtree(g, false);
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject x in list)
                foreach (Component c in x.components)
                    if (c is MonoBehaviour b) behaviours.Add(b);
            foreach (MonoBehaviour b in behaviours)
                if (b.live) { b.live = false; Send(b, "OnDisable"); }
            foreach (MonoBehaviour b in behaviours) b.StopAllCoroutines();
            foreach (MonoBehaviour b in behaviours)
                if (b.awoken && !b.destroyed) Send(b, "OnDestroy");
            Transform t = g.m_Transform;
            if (t.m_Parent != null) t.m_Parent.children.Remove(t);
            t.m_Parent = null;
            RootList.Remove(g);
            foreach (GameObject x in list)
            {
                x.destroyed = true;
                foreach (Component c in x.components) c.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live) { b.live = false; Send(b, "OnDisable"); }
                b.StopAllCoroutines();
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.m_GameObject.components.Remove(c);
            c.destroyed = true;
        }

        internal static string Num(float f)
        {
            string s = f.ToString("0.##", CultureInfo.InvariantCulture);
            return s == "-0" ? "0" : s;
        }

        internal static string Pos(Vector3 v) => Num(v.x) + " " + Num(v.y) + " " + Num(v.z);
    }
}
