// Stand-in for the Unity player's loop: runs frames of 1/30 s on a simulated clock, one before the
// first command and one after each. Commands, one a line, '#' starts a comment:
// type NAME TEXT, click NAME, drag NAME X Y, drop NAME, wait SECONDS, show [NAME].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances the clock by exactly this much, where Unity's frame time varies
        /// from frame to frame.
        /// </summary>
        public const float frameTime = 1f / 30f;
        internal static List<Transform> roots = new List<Transform>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        internal static float time;
        internal static int frameCount;
        internal static bool quit;
        static TextWriter output = Console.Out;

        // Empties the world before a scene is built.
        public static void Clear()
        {
            roots.Clear();
            destroyQueue.Clear();
            DG.Tweening.Tweener.tweeners.Clear();
            time = 0f;
            quit = false;
        }

        internal static void Print(string line) => output.WriteLine(line);
        internal static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(All);
        static IEnumerable<GameObject> All(Transform t) => new[] { t.gameObject }.Concat(t.children.ToList().SelectMany(All));

        // The active object of that name, else any.
        public static GameObject Find(string name) => All().Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();

        internal static void Call(object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null) ((Action)method.CreateDelegate(typeof(Action), target))();
        }

        /// <summary>
        /// Only Start, Update and LateUpdate are sent here, by name; Awake, OnEnable and physics
        /// callbacks, which Unity also sends, never run.
        /// </summary>
        public static void Frame()
        {
            time += frameTime;
            frameCount++;
            List<MonoBehaviour> behaviours = All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours.Where(Live)) Call(b, "Update");
            foreach (MonoBehaviour b in behaviours.Where(Live))
            {
                foreach (Coroutine c in b.coroutines.ToList()) if (!b.destroyed) c.Step();
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (MonoBehaviour b in behaviours.Where(Live)) Call(b, "LateUpdate");
            DG.Tweening.Tweener.Step(frameTime);
            foreach (GameObject g in destroyQueue.ToList()) Remove(g.transform);
            destroyQueue.Clear();
        }

        static void Remove(Transform t)
        {
            if (t.destroyed) return;
            t.SetParent(null);
            roots.Remove(t);
            foreach (GameObject g in All(t))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        public static string Run(string script)
        {
            var writer = new StringWriter();
            output = writer;
            try { Run(new StringReader(script)); }
            finally { output = Console.Out; }
            return writer.ToString();
        }

        public static void Run(TextReader input)
        {
            if (time == 0f) Frame(); // the scene's first frame
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                string[] words = line.Split('#')[0].Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                Command(words[0], words.Length > 1 ? Find(words[1]) : null, words.Skip(1).ToArray());
                Frame();
            }
        }

        static void Command(string verb, GameObject target, string[] args)
        {
            if (verb == "wait")
            {
                for (int i = (int)Math.Round(float.Parse(args[0], CultureInfo.InvariantCulture) / frameTime); i > 0 && !quit; i--) Frame();
            }
            else if (verb == "show")
            {
                foreach (Transform t in target == null ? roots.ToList() : new List<Transform> { target.transform }) Show(t, 0);
            }
            else if (target == null)
            {
                Print(args.Length == 0 ? $"{verb}: no object named" : $"{verb} {args[0]}: no such object");
            }
            else if (verb == "type")
            {
                target.GetComponent<InputField>().text = args.Length > 1 ? args[1] : "";
            }
            else if (verb == "click")
            {
                Button button = target.GetComponent<Button>();
                string refused = !target.activeInHierarchy ? "inactive"
                    : button != null && !button.interactable ? "not interactable"
                    : Blocked(target.transform) ? "under a CanvasGroup that does not block raycasts" : null;
                if (refused != null) Print($"click {target.name}: refused, {refused}");
                else if (button != null) button.onClick.Invoke();
                else target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
            }
            else if (verb == "drag")
            {
                string[] xy = args[1].Split(' ');
                var eventData = new PointerEventData { position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)) };
                target.GetComponent<IDragHandler>().OnDrag(eventData);
            }
            else if (verb == "drop")
            {
                target.GetComponent<IEndDragHandler>().OnEndDrag(new PointerEventData());
            }
            else
            {
                Print($"{verb}: unknown command");
            }
        }

        /// <summary>
        /// Every ancestor's CanvasGroup is checked here, while in Unity a group with
        /// ignoreParentGroups set stops the walk up the hierarchy.
        /// </summary>
        static bool Blocked(Transform t) => t != null && (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.blocksRaycasts || Blocked(t.parent));

        static void Show(Transform t, int depth)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (!t.gameObject.activeSelf || group != null && group.alpha == 0f) return;
            IEnumerable<string> parts = t.gameObject.components.Select(c => c.Describe()).Where(s => !string.IsNullOrEmpty(s));
            Print(new string(' ', depth * 2) + string.Join(" ", new[] { t.gameObject.name }.Concat(parts)));
            foreach (Transform child in t.children.ToList()) Show(child, depth + 1);
        }
    }
}
