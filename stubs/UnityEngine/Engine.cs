// Stand-in for the Unity engine: the player loop that runs the scripts, with their messages, coroutines,
// scenes, resources, the input script and the screen. Engine itself is the stand-in's own API for the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal const double FrameDelta = 1.0 / 60.0;
        internal const float FixedDelta = 0.02f;
        private const double Epsilon = 1e-6;

        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> PendingStarts = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double time)> DelayedDestroys = new List<(Object, double)>();
        private static readonly List<Object> PendingDestroys = new List<Object>();
        private static readonly List<Component> BuiltComponents = new List<Component>();
        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> ResourceAssets = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> MessageCache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<(double time, string action)> ScriptEvents = new List<(double, string)>();

        private static string _pendingScene;
        private static bool _building;
        private static long _creationCounter;
        private static double _nextScreen = 1;

        internal static int FrameCount;
        internal static double GameTime;
        internal static double UnscaledTime;
        internal static double FixedTime;
        internal static double FrameDeltaScaled;
        internal static bool InFixedStep;

        /// <summary>The player log: Debug output and the scripts' exceptions.</summary>
        public static TextWriter Log = Console.Error;

        /// <summary>Where the screens go.</summary>
        public static TextWriter Output = Console.Out;

        public static bool QuitRequested;
        public static string SceneName = "";

        public static void RegisterScene(string name, Action build) => Scenes[name] = build;

        public static void RegisterResource(string path, Object asset) => ResourceAssets[path] = asset;

        /// <summary>A prefab asset: kept apart from the scene, it gets no messages until instantiated.</summary>
        public static GameObject CreatePrefab(string name, Transform parent = null)
        {
            var prefab = new GameObject(name, true);
            if (parent is not null)
            {
                prefab.transform.SetParent(parent, false);
            }
            return prefab;
        }

        /// <summary>Destroys the scene as a scene load does and forgets every registration, the input and the time.</summary>
        public static void Reset()
        {
            foreach (var root in SceneObjects.Where(o => o.transform.parent is null).ToList())
            {
                DestroyNow(root);
            }
            SceneObjects.Clear();
            Behaviours.Clear();
            PendingStarts.Clear();
            Coroutines.Clear();
            DelayedDestroys.Clear();
            PendingDestroys.Clear();
            BuiltComponents.Clear();
            Scenes.Clear();
            ResourceAssets.Clear();
            ScriptEvents.Clear();
            _pendingScene = null;
            _nextScreen = 1;
            FrameCount = 0;
            GameTime = UnscaledTime = FixedTime = FrameDeltaScaled = 0;
            Time.timeScale = 1f;
            QuitRequested = false;
            SceneName = "";
            Input.Reset();
            Physics2D.Reset();
        }

        /// <summary>Runs the player loop over an input script until it quits, or one second after its last event.</summary>
        public static void Run(string[] scriptLines)
        {
            var start = UnscaledTime;
            foreach (var raw in scriptLines)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                var split = line.IndexOf(' ');
                var seconds = double.Parse(split < 0 ? line : line.Substring(0, split), CultureInfo.InvariantCulture);
                ScriptEvents.Add((start + seconds, split < 0 ? "" : line.Substring(split + 1).Trim()));
            }
            // A stable sort: events of the same time run in the script's order.
            var ordered = ScriptEvents.OrderBy(e => e.time).ToList();
            ScriptEvents.Clear();
            ScriptEvents.AddRange(ordered);
            var end = (ScriptEvents.Count > 0 ? ScriptEvents[^1].time : start) + 1;
            while (!QuitRequested && (ScriptEvents.Count > 0 || UnscaledTime < end - Epsilon))
            {
                Frame();
            }
            Output.Write(RenderScreen());
        }

        /// <summary>Runs frames for this many seconds of unscaled time.</summary>
        public static void Wait(float seconds)
        {
            var end = UnscaledTime + seconds;
            while (UnscaledTime < end - Epsilon)
            {
                Frame();
            }
        }

        /// <summary>Performs one input-script action now.</summary>
        public static void Do(string action)
        {
            var words = action.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "key":
                    Input.Apply(words[1], Enum.Parse<KeyCode>(words[2]));
                    break;
                case "button":
                    Input.Apply(words[1], KeyCode.Mouse0 + int.Parse(words[2]));
                    break;
                case "mouse":
                    var world = new Vector3(ParseFloat(words[1]), ParseFloat(words[2]), 0);
                    Input.MousePosition = Camera.main is null ? (Vector2)world : (Vector2)Camera.main.WorldToScreenPoint(world);
                    break;
                case "click":
                    var button = FindActive<Button>(words[1]);
                    Guard(() => button.onClick.Invoke());
                    break;
                case "type":
                    var field = FindActive<TMP_InputField>(words[1]);
                    var text = string.Join(" ", words.Skip(2));
                    Guard(() => field.onSelect.Invoke(field.text));
                    Guard(() => field.text = text);
                    Guard(() => field.onEndEdit.Invoke(field.text));
                    Guard(() => field.onDeselect.Invoke(field.text));
                    break;
                case "quit":
                    QuitRequested = true;
                    break;
                default:
                    throw new ArgumentException("Unknown input action: " + action);
            }
        }

        private static float ParseFloat(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static T FindActive<T>(string objectName) where T : Behaviour =>
            SceneObjects.Where(o => o.IsLive && o.name == objectName).Select(o => o.GetComponent<T>())
                .FirstOrDefault(c => c != null && c.enabled)
            ?? throw new ArgumentException($"No active {typeof(T).Name} named {objectName}");

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        internal static void RequestScene(string name) => _pendingScene = name;

        internal static void Frame()
        {
            if (_pendingScene != null)
            {
                LoadPendingScene();
            }
            FrameCount++;
            // Every frame advances unscaled time by exactly a sixtieth of a second, so the deltas
            // and times the scripts read are fixed steps, unlike Unity, where each frame's delta
            // is the real time the previous frame took.
            UnscaledTime += FrameDelta;
            FrameDeltaScaled = FrameDelta * Time.timeScale;
            GameTime += FrameDeltaScaled;

            Input.BeginFrame();
            while (ScriptEvents.Count > 0 && ScriptEvents[0].time <= UnscaledTime + Epsilon)
            {
                var action = ScriptEvents[0].action;
                ScriptEvents.RemoveAt(0);
                Guard(() => Do(action));
            }

            RunStarts();
            while (FixedTime + FixedDelta <= GameTime + Epsilon)
            {
                FixedTime += FixedDelta;
                InFixedStep = true;
                SendToRunning("FixedUpdate");
                Physics2D.Step(FixedDelta);
                InFixedStep = false;
                RunStarts();
            }
            SendToRunning("Update");
            ResumeCoroutines();
            SendToRunning("LateUpdate");

            EndOfFrame();
            if (UnscaledTime >= _nextScreen - Epsilon)
            {
                _nextScreen += 1;
                Output.Write(RenderScreen());
            }
            Input.EndFrame();
        }

        private static void SendToRunning(string message)
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.Started && behaviour.OnEnableCalled && !behaviour.Destroyed && behaviour.gameObject.IsLive)
                {
                    Send(behaviour, message);
                }
            }
        }

        private static void RunStarts()
        {
            var waiting = new List<MonoBehaviour>();
            while (PendingStarts.Count > 0)
            {
                var batch = PendingStarts.ToArray();
                PendingStarts.Clear();
                foreach (var behaviour in batch.Where(b => !b.Destroyed))
                {
                    if (!behaviour.OnEnableCalled)
                    {
                        waiting.Add(behaviour);
                        continue;
                    }
                    behaviour.Started = true;
                    Send(behaviour, "Start");
                }
            }
            PendingStarts.AddRange(waiting);
        }

        private static void EndOfFrame()
        {
            foreach (var due in DelayedDestroys.Where(d => d.time <= GameTime + Epsilon).ToList())
            {
                DelayedDestroys.Remove(due);
                PendingDestroys.Add(due.target);
            }
            while (PendingDestroys.Count > 0)
            {
                var target = PendingDestroys[0];
                PendingDestroys.RemoveAt(0);
                DestroyNow(target);
            }
        }

        private static void LoadPendingScene()
        {
            var name = _pendingScene;
            _pendingScene = null;
            foreach (var root in SceneObjects.Where(o => o.transform.parent is null).ToList())
            {
                DestroyNow(root);
            }
            Coroutines.Clear();
            DelayedDestroys.Clear();
            PendingDestroys.Clear();
            Physics2D.Reset(keepLayers: true);
            if (!Scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered.");
                return;
            }
            SceneName = name;
            _building = true;
            try
            {
                build();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            finally
            {
                _building = false;
            }
            SceneObjects.ForEach(o => o.SceneReady = true);
            var built = BuiltComponents.OrderBy(c => c.CreationIndex).ToList();
            BuiltComponents.Clear();
            built.ForEach(Sync);
        }

        internal static void AddSceneObject(GameObject gameObject)
        {
            SceneObjects.Add(gameObject);
            gameObject.SceneReady = !_building;
        }

        internal static void Number(Component component) => component.CreationIndex = ++_creationCounter;

        internal static void ComponentCreated(Component component)
        {
            Number(component);
            if (!component.gameObject.IsAsset)
            {
                Register(component);
            }
        }

        /// <summary>Makes an instantiated copy live and wakes it, or, inside a scene builder, when the builder ends.</summary>
        internal static void Adopt(GameObject root, IEnumerable<Component> components)
        {
            MarkLive(root);
            foreach (var component in components)
            {
                Register(component);
            }
        }

        private static void MarkLive(GameObject gameObject)
        {
            gameObject.IsAsset = false;
            AddSceneObject(gameObject);
            foreach (Transform child in gameObject.transform)
            {
                MarkLive(child.gameObject);
            }
        }

        private static void Register(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Behaviours.Add(behaviour);
            }
            if (_building)
            {
                BuiltComponents.Add(component);
            }
            else
            {
                Sync(component);
            }
        }

        /// <summary>Brings a script's Awake, OnEnable and OnDisable in line with its object's state.</summary>
        internal static void Sync(Component component)
        {
            if (component is not MonoBehaviour behaviour || behaviour.Destroyed)
            {
                return;
            }
            if (behaviour.gameObject.IsLive && !behaviour.Awoken)
            {
                behaviour.Awoken = true;
                Send(behaviour, "Awake");
            }
            var shouldBeEnabled = behaviour.Awoken && behaviour.enabled && behaviour.gameObject.IsLive;
            if (shouldBeEnabled && !behaviour.OnEnableCalled)
            {
                behaviour.OnEnableCalled = true;
                Send(behaviour, "OnEnable");
                if (!behaviour.StartQueued)
                {
                    behaviour.StartQueued = true;
                    PendingStarts.Add(behaviour);
                }
            }
            else if (!shouldBeEnabled && behaviour.OnEnableCalled)
            {
                behaviour.OnEnableCalled = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void SyncHierarchy(GameObject gameObject)
        {
            if (gameObject.IsAsset || !gameObject.SceneReady)
            {
                return;
            }
            foreach (var component in gameObject.Components.ToArray())
            {
                Sync(component);
            }
            if (!gameObject.activeInHierarchy)
            {
                Coroutines.Where(c => c.Owner.gameObject == gameObject).ToList().ForEach(c => c.Done = true);
            }
            foreach (Transform child in gameObject.transform)
            {
                SyncHierarchy(child.gameObject);
            }
        }

        /// <summary>Calls a script's message by name, private ones and those of base classes too; an exception is logged.</summary>
        internal static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            var type = behaviour.GetType();
            if (!MessageCache.TryGetValue((type, message), out var method))
            {
                for (var current = type; method == null && current != typeof(MonoBehaviour); current = current.BaseType)
                {
                    method = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                MessageCache[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            var arguments = method.GetParameters().Length == 1 ? new[] { argument } : null;
            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        /// <summary>Sends a message to every script on the object, enabled or not, as the engine's physics does.</summary>
        internal static void SendToObject(GameObject gameObject, string message, object argument)
        {
            if (gameObject.Destroyed || !gameObject.IsLive)
            {
                return;
            }
            foreach (var behaviour in gameObject.Components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.Awoken && !behaviour.Destroyed)
                {
                    Send(behaviour, message, argument);
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (delay > 0)
            {
                DelayedDestroys.Add((target, GameTime + delay));
            }
            else
            {
                PendingDestroys.Add(target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target.Destroyed)
            {
                return;
            }
            switch (target)
            {
                case GameObject gameObject:
                    foreach (Transform child in gameObject.transform)
                    {
                        DestroyNow(child.gameObject);
                    }
                    foreach (var component in gameObject.Components.ToArray())
                    {
                        DestroyComponent(component);
                    }
                    gameObject.Destroyed = true;
                    gameObject.transform.parent?.Children.Remove(gameObject.transform);
                    SceneObjects.Remove(gameObject);
                    break;
                case Component component:
                    DestroyComponent(component);
                    component.gameObject.Components.Remove(component);
                    break;
                default:
                    target.Destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (behaviour.OnEnableCalled)
                {
                    behaviour.OnEnableCalled = false;
                    Send(behaviour, "OnDisable");
                }
                if (behaviour.Awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                StopAllCoroutines(behaviour);
                Behaviours.Remove(behaviour);
            }
            component.Destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.Done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) =>
            Coroutines.Where(c => c.Owner == owner).ToList().ForEach(c => c.Done = true);

        private static void Advance(Coroutine coroutine)
        {
            while (true)
            {
                var top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    coroutine.Done = true;
                    return;
                }
                if (coroutine.Done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    if (coroutine.Stack.Count == 0)
                    {
                        coroutine.Done = true;
                        return;
                    }
                    continue;
                }
                coroutine.ResumeFrame = FrameCount + 1;
                coroutine.ResumeAt = double.MinValue;
                coroutine.WaitingFor = null;
                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        coroutine.ResumeAt = GameTime + wait.Seconds;
                        return;
                    case IEnumerator nested:
                        coroutine.Stack.Push(nested);
                        continue;
                    case Coroutine other:
                        coroutine.WaitingFor = other;
                        return;
                    default:
                        return;
                }
            }
        }

        private static void ResumeCoroutines()
        {
            foreach (var coroutine in Coroutines.ToArray())
            {
                if (coroutine.Done)
                {
                    continue;
                }
                if (!coroutine.Owner || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    coroutine.Done = true;
                    continue;
                }
                if (FrameCount < coroutine.ResumeFrame || GameTime < coroutine.ResumeAt - Epsilon ||
                    (coroutine.WaitingFor != null && !coroutine.WaitingFor.Done))
                {
                    continue;
                }
                Advance(coroutine);
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        /// <summary>The screen: the time and scene, each visible text, button and sprite.</summary>
        public static string RenderScreen()
        {
            var screen = new StringBuilder();
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "=== screen at {0:F1} s, scene {1} ===", UnscaledTime, SceneName));
            var sprites = new List<(string name, List<Vector3> positions)>();
            foreach (var gameObject in SceneObjects.Where(o => o.IsLive))
            {
                foreach (var component in gameObject.Components)
                {
                    switch (component)
                    {
                        case TextMeshProUGUI text when text.enabled:
                            screen.AppendLine($"text {gameObject.name}: {text.text}");
                            break;
                        case TMP_InputField field when field.enabled:
                            screen.AppendLine($"input {gameObject.name}: {field.text}");
                            break;
                        case Button button when button.enabled:
                            screen.AppendLine($"button {gameObject.name}");
                            break;
                        case SpriteRenderer sprite when sprite.enabled:
                            var entry = sprites.FindIndex(s => s.name == gameObject.name);
                            if (entry < 0)
                            {
                                sprites.Add((gameObject.name, new List<Vector3>()));
                                entry = sprites.Count - 1;
                            }
                            sprites[entry].positions.Add(gameObject.transform.position);
                            break;
                    }
                }
            }
            foreach (var (name, positions) in sprites)
            {
                var places = string.Join(" ", positions.Select(p => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", p.x, p.y)));
                screen.AppendLine(positions.Count == 1 ? $"sprite {name} at {places}" : $"sprite {name} x{positions.Count} at {places}");
            }
            return screen.ToString();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal int ResumeFrame;
        internal double ResumeAt = double.MinValue;
        internal Coroutine WaitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }
    }
}
