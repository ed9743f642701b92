// Stand-in for the Unity 3.x engine (not Unity's code): the frame loop, the scene loads, the lifecycle of the
// scripts, and the screen's and the mouse's and keyboard's stand-ins on stdout and stdin (see README.md).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due;
            public int frame;
            public Pending(MonoBehaviour owner, string method, float due)
            {
                this.owner = owner; this.method = method; this.due = due; this.frame = Engine.frame;
            }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Pending> pending = new List<Pending>();
        internal static List<string> guiItems = new List<string>();
        internal static Dictionary<int, string> typed = new Dictionary<int, string>();
        internal static int fieldCount;
        internal static KeyCode keyDown;
        internal static Event currentEvent = new Event();
        internal static float frameTime, deltaTime;
        internal static int frame;

        private static List<Object> toDestroy = new List<Object>();
        private static List<string> lastGui = new List<string>();
        private static Stopwatch clock = Stopwatch.StartNew();
        private static float waitUntil;

        // For the scene table: a script whose public fields are filled before its Awake, and an asset (a prefab).
        public static T AddScript<T>(GameObject go, Action<T> fill) where T : MonoBehaviour, new()
        {
            T script = new T();
            script.gameObject = go;
            fill(script);
            go.Attach(script);
            return script;
        }

        public static GameObject Asset(string name) { return new GameObject(name, true); }

        public static void Print(string line)
        {
            Console.Out.WriteLine(line);
            Console.Out.Flush();
        }

        // Runs the frame loop from the first scene: buildScene makes a scene's objects, beforeUpdate runs once a frame.
        public static void Run(string firstScene, Action<string> buildScene, Action beforeUpdate, TextReader input)
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            Load(firstScene, buildScene);
            while (true)
            {
                frame++;
                float now = (float)clock.Elapsed.TotalSeconds;
                deltaTime = now - frameTime;
                frameTime = now;
                keyDown = KeyCode.None;
                typed.Clear();
                for (int i = 0; i < behaviours.Count; i++)
                {
                    MonoBehaviour b = behaviours[i];
                    if (!Alive(b) || b.started) continue;
                    b.started = true;
                    IEnumerator r = Call(b, "Start", null) as IEnumerator;
                    if (r != null) StartRoutine(b, r);
                }
                if (frameTime >= waitUntil)
                {
                    string line;
                    if (lines.TryTake(out line)) Command(line.Trim());
                    else if (lines.IsCompleted) break;
                }
                currentEvent = new Event { keyCode = keyDown, type = keyDown == KeyCode.None ? EventType.Repaint : EventType.KeyDown };
                beforeUpdate();

                foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "Update", null);
                foreach (GameObject go in objects.ToArray())
                {
                    Rigidbody body = go.active ? go.components.Find(c => c is Rigidbody) as Rigidbody : null;
                    // Position moves only by velocity times the frame's delta, with no gravity,
                    // drag or collisions, unlike Unity, whose physics applies them on fixed steps.
                    if (body != null && !body.sleeping) go.transform.position = go.transform.position + body.velocity * deltaTime;
                }
                foreach (Pending p in pending.ToArray())
                {
                    if (p.frame == frame || frameTime < p.due || !pending.Contains(p)) continue;
                    pending.Remove(p);
                    if (p.owner.destroyed) continue;
                    if (p.routine != null) Step(p.owner, p.routine);
                    else Call(p.owner, p.method, null);
                }

                guiItems.Clear();
                fieldCount = 0;
                foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "OnGUI", null);
                if (!guiItems.SequenceEqual(lastGui))
                {
                    Print("gui:" + (guiItems.Count == 0 ? " (none)" : string.Empty));
                    foreach (string item in guiItems) Print("  " + item);
                    lastGui = new List<string>(guiItems);
                }

                foreach (Object o in toDestroy.ToArray()) Remove(o);
                toDestroy.Clear();
                if (Application.quitting) break;
                if (Application.pendingLevel != null)
                {
                    string level = Application.pendingLevel;
                    Application.pendingLevel = null;
                    foreach (GameObject go in objects.ToArray()) if (!Kept(go)) Remove(go);
                    Load(level, buildScene);
                }
                Thread.Sleep(10);
            }
        }

        private static void Load(string level, Action<string> buildScene)
        {
            Application.loadedLevelName = level;
            Print("scene: " + level);
            buildScene(level);
        }

        private static bool Kept(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject.kept) return true;
            return false;
        }

        internal static bool Alive(MonoBehaviour b) { return !b.destroyed && !b.gameObject.destroyed && b.gameObject.active; }

        /// <summary>
        /// The enabled flag is never checked, so a disabled script still gets Start, Update and
        /// OnGUI, which Unity withholds from disabled scripts.
        /// </summary>
        internal static List<MonoBehaviour> Live() { return behaviours.FindAll(Alive); }

        internal static void AwakeIfReady(MonoBehaviour b)
        {
            if (b == null || b.awoken || !b.gameObject.active || b.gameObject.isAsset) return;
            b.awoken = true;
            Call(b, "Awake", null);
        }

        // Calls the named method, whatever its visibility; a one-parameter method gets the value.
        internal static object Call(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Print("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine) { Step(owner, routine); }

        private static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Print("Exception in coroutine of " + owner.GetType().Name + ": " + e); return; }
            if (!more) return;
            // Only WaitForSeconds delays a coroutine here, and any other yielded value, even a
            // Coroutine from StartCoroutine, resumes it on the next frame, whereas Unity waits for
            // a yielded Coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            Pending p = new Pending(owner, null, frameTime + (wait == null ? 0 : wait.seconds));
            p.routine = routine;
            pending.Add(p);
        }

        internal static void MarkDestroy(Object o) { toDestroy.Add(o); }

        private static void Remove(Object o)
        {
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent = null;
            objects.Remove(go);
            // Destroyed scripts get no OnDisable or OnDestroy call here, unlike Unity, which sends
            // them.
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                behaviours.Remove(c as MonoBehaviour);
            }
            pending.RemoveAll(p => p.owner.gameObject == go);
        }

        // One input line: the mouse's and the keyboard's stand-in.
        private static void Command(string line)
        {
            if (line.Length == 0) return;
            string[] parts = line.Split(new char[] { ' ' }, 3);
            string arg1 = parts.Length > 1 ? parts[1] : string.Empty;
            string arg2 = parts.Length > 2 ? parts[2] : string.Empty;
            switch (parts[0])
            {
                case "type":
                    typed[int.Parse(arg1)] = arg2;
                    return;
                case "key":
                    keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), arg1, true);
                    return;
                case "wait":
                    waitUntil = frameTime + float.Parse(arg1, CultureInfo.InvariantCulture);
                    return;
                case "quit":
                    Application.Quit();
                    return;
                case "show":
                    Show(arg1);
                    return;
                case "set":
                    GameObject target = GameObject.Find(arg1);
                    UIRadioBtn radio = target.components.Find(c => c is UIRadioBtn) as UIRadioBtn;
                    if (radio != null) radio.Value = arg2 == "1" || arg2.ToLower() == "true";
                    else target.GetComponent<UISlider>().Value = float.Parse(arg2, CultureInfo.InvariantCulture);
                    return;
                case "hit":
                    Collision collision = new Collision { collider = Collider(arg2) };
                    foreach (MonoBehaviour b in ScriptsOf(arg1)) Call(b, "OnCollisionEnter", collision);
                    return;
                case "leave":
                    Collider other = Collider(arg2);
                    foreach (MonoBehaviour b in ScriptsOf(arg1)) Call(b, "OnTriggerExit", other);
                    return;
            }
            int n;
            bool only = int.TryParse(arg1, out n);
            int index = 0, called = 0;
            foreach (MonoBehaviour b in Live())
            {
                if (b.GetType().GetMethod(parts[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) continue;
                if (!only || index == n)
                {
                    Call(b, parts[0], null);
                    called++;
                }
                index++;
            }
            if (called == 0) Print("no receiver: " + line);
        }

        private static List<MonoBehaviour> ScriptsOf(string name)
        {
            return GameObject.Find(name).components.ConvertAll(c => c as MonoBehaviour).FindAll(b => b != null);
        }

        private static Collider Collider(string name)
        {
            // hit and leave pass the collider of a new asset object with that name, not the scene
            // object's own collider as Unity would.
            return new GameObject(name, true).GetComponent<Collider>();
        }

        private static void Show(string name)
        {
            GameObject go = objects.Find(o => o.name == name && o.active) ?? objects.Find(o => o.name == name);
            if (go == null)
            {
                Print("show " + name + ": no such object");
                return;
            }
            string state = "show " + name + ": active=" + go.active + " position=" + go.transform.position;
            foreach (Component c in go.components)
            {
                if (c is Renderer) state += " renderer=" + ((Renderer)c).enabled;
                if (c is UISlider) state += " Value=" + ((UISlider)c).Value.ToString(CultureInfo.InvariantCulture);
                if (c is UIRadioBtn) state += " Value=" + ((UIRadioBtn)c).Value;
                if (c is UIButton) state += " enabled=" + ((UIButton)c).controlIsEnabled;
                if (c is SpriteText) state += " Text=" + ((SpriteText)c).Text;
            }
            List<string> children = go.transform.children.ConvertAll(t => t.gameObject.name + (t.gameObject.active ? "" : "(inactive)"));
            Print(state + " children=[" + string.Join(", ", children) + "]");
        }
    }
}
