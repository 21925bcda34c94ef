// Stand-in for the Unity player: the scenes that the host registers, the lifecycle calls found by
// name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Instantiate,
// Destroy, the frame loop, and the host's input (click, drag) and screen (Show).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Coroutine
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal float secondsLeft;

        /// <summary>
        /// Resumes the routine unless what it waits for is still pending; a yielded IEnumerator runs
        /// nested at once.
        /// </summary>
        internal void Step()
        {
            // When the routine waits on an AsyncOperation, the whole frame blocks until the
            // background task finishes. Unity instead resumes the coroutine on a later frame once
            // the operation is done.
            if (waitingFor is WaitForSeconds && (secondsLeft -= Time.deltaTime) > 0.0001f) return;
            if (waitingFor is AsyncOperation operation) operation.task.Wait();

            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                waitingFor = stack.Peek().Current;
                if (waitingFor is IEnumerator routine)
                {
                    stack.Push(routine);
                    continue;
                }
                if (waitingFor is WaitForSeconds wait) secondsLeft = wait.seconds;
                return;
            }
            Player.coroutines.Remove(this);
        }
    }

    public static class Player
    {
        public const float FrameLength = 0.02f;

        public static string sceneName;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool deferLifecycle, inFrame;

        #region REGION : Scenes.

        /// <summary>
        /// The builder makes the scene's objects and sets their fields; Awake and OnEnable run after it.
        /// </summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>
        /// Takes a finished object out of the scene: an asset that Instantiate clones.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            roots.Remove(root);
            return root;
        }

        internal static void LoadLevel(string name)
        {
            if (inFrame) pendingScene = name;
            else Load(name);
        }

        static void Load(string name)
        {
            foreach (var root in roots.Where(root => !root.keepOnLoad).ToList()) Remove(root);

            sceneName = name;
            deferLifecycle = true;
            // Here a scene name that was not registered throws KeyNotFoundException after the old
            // scene's objects have been removed, unlike Unity's LoadLevel, which logs an error.
            scenes[name]();
            deferLifecycle = false;
            foreach (var root in roots.ToList()) Refresh(root);
        }

        static void Remove(GameObject target)
        {
            if (target.transform.parent != null) target.transform.parent.children.Remove(target.transform);
            roots.Remove(target);
            Refresh(target);
            CallInTree(target, "OnDestroy");
        }

        static void CallInTree(GameObject target, string method)
        {
            foreach (var component in target.components.Where(component => component.awoken)) Call(component, method);
            foreach (var child in target.transform.children) CallInTree(child.gameObject, method);
        }

        #endregion

        #region REGION : Lifecycle.

        static object Call(Component component, string method)
        {
            var key = (component.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return info?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// Brings the object and its children in line with their activity: Awake once, OnEnable and
        /// OnDisable on each change, coroutines stopped with the object.
        /// </summary>
        internal static void Refresh(GameObject target)
        {
            if (deferLifecycle) return;

            bool active = target.activeInHierarchy;
            foreach (var component in target.components.ToList())
            {
                if (active && !component.awoken)
                {
                    component.awoken = true;
                    Call(component, "Awake");
                }
                if (active && !component.enabledNow)
                {
                    component.enabledNow = true;
                    Call(component, "OnEnable");
                }
                else if (!active && component.enabledNow)
                {
                    component.enabledNow = false;
                    coroutines.RemoveAll(routine => routine.owner == component);
                    Call(component, "OnDisable");
                }
            }
            foreach (var child in target.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        static void CollectLive(GameObject target, List<Component> live)
        {
            if (!target.activeSelf) return;
            live.AddRange(target.components.Where(component => component.enabledNow));
            foreach (var child in target.transform.children) CollectLive(child.gameObject, live);
        }

        /// <summary>
        /// One frame: Start where it has not run, Update, coroutines, tweens, LateUpdate, then the
        /// objects destroyed in the frame go and a scene asked for in the frame loads.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            // Every frame lasts exactly 0.02 seconds here, unlike Unity, where deltaTime is the
            // measured length of the last frame.
            Time.unscaledDeltaTime = FrameLength;
            Time.deltaTime = FrameLength * Time.timeScale;

            var live = new List<Component>();
            foreach (var root in roots.ToList()) CollectLive(root, live);

            foreach (var component in live.Where(component => !component.started))
            {
                component.started = true;
                if (Call(component, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)component, routine);
            }
            foreach (var component in live.Where(component => component.enabledNow)) Call(component, "Update");
            foreach (var coroutine in coroutines.ToList().Where(coroutines.Contains)) coroutine.Step();
            DG.Tweening.DOTween.Step();
            Go.Step();
            foreach (var component in live.Where(component => component.enabledNow)) Call(component, "LateUpdate");

            foreach (var target in destroyed.Distinct().ToList()) Remove(target);
            destroyed.Clear();
            inFrame = false;

            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        public static void Wait(float seconds)
        {
            for (int frames = Math.Max(1, (int)Math.Round(seconds / FrameLength)); frames > 0; frames--) Frame();
        }

        #endregion

        #region REGION : Instantiate.

        /// <summary>
        /// Clones the hierarchy; fields are copied and references to objects inside the original
        /// point at their clones.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            bool deferred = deferLifecycle;
            deferLifecycle = true;

            var clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // Every instance field, serialized or not, is copied from the original here, unlike
            // Unity's Instantiate, which copies only serialized fields and leaves the rest at
            // their initial values.
            foreach (var pair in map.Where(pair => pair.Key is MonoBehaviour))
                for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));

            deferLifecycle = deferred;
            Refresh(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { activeSelf = source.activeSelf };
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;

            foreach (var component in source.components.Skip(1)) map[component] = copy.AddComponent(component.GetType());
            foreach (var child in source.transform.children) CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out var mapped)) return mapped;
            // A UnityEvent comes back empty in this stub, unlike Unity, which copies an event's
            // persistent listeners to the clone.
            if (value is Events.UnityEvent) return new Events.UnityEvent();
            if (value is CanvasRenderer renderer) return new CanvasRenderer { alpha = renderer.alpha };
            if (value is IList list && !(value is Array))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Arrays fall through unchanged, so a clone shares the original's array and references
            // inside it are not remapped. Unity copies serialized arrays and remaps the references
            // they hold.
            return value;
        }

        #endregion

        #region REGION : Host input and screen.

        /// <summary>
        /// PATH is the names from the root down, joined by '/'; NAME[i] is the i-th sibling of that name.
        /// </summary>
        public static GameObject Find(string path)
        {
            GameObject found = null;
            IEnumerable<GameObject> level = roots;
            foreach (var part in path.Split('/'))
            {
                var match = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
                int index = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 0;
                found = level.Where(child => child.name == match.Groups[1].Value).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = found.transform.children.Select(child => child.gameObject);
            }
            return found;
        }

        /// <summary>
        /// Clicks the button at the path when it is active and interactable, then steps a frame.
        /// </summary>
        public static bool Click(string path)
        {
            var button = Find(path)?.GetComponent<Button>();
            bool clicked = button != null && button.gameObject.activeInHierarchy && button.interactable;
            if (clicked) button.onClick.Invoke();
            Frame();
            return clicked;
        }

        /// <summary>
        /// Drags the scroll rect at the path by the distance along x and y, then steps a frame.
        /// </summary>
        public static bool Drag(string path, float distance)
        {
            var scrollRect = Find(path)?.GetComponent<ScrollRect>();
            if (scrollRect != null)
            {
                var eventData = new PointerEventData { delta = new Vector2(distance, distance) };
                scrollRect.OnBeginDrag(eventData);
                scrollRect.OnDrag(eventData);
                scrollRect.OnEndDrag(eventData);
            }
            Frame();
            return scrollRect != null;
        }

        /// <summary>
        /// The active objects, a line each: path, then what they show.
        /// </summary>
        public static string Show()
        {
            var screen = new StringBuilder("scene " + sceneName + "\n");
            Describe(roots, "", screen);
            return screen.ToString();
        }

        static void Describe(IEnumerable<GameObject> level, string parentPath, StringBuilder screen)
        {
            var seen = new Dictionary<string, int>();
            foreach (var target in level.ToList())
            {
                seen[target.name] = seen.TryGetValue(target.name, out var count) ? count + 1 : 0;
                if (!target.activeSelf) continue;

                string path = parentPath + target.name + (seen[target.name] > 0 ? "[" + seen[target.name] + "]" : "");
                screen.Append(path);
                foreach (var component in target.components)
                    screen.Append(component switch
                    {
                        Text text => " \"" + text.text + "\"",
                        Image image => " image=" + image.sprite?.name + Invariant($" alpha={image.color.a * image.canvasRenderer.GetAlpha():0.##}"),
                        Slider slider => Invariant($" slider={slider.value:0.##}/{slider.maxValue:0.##}"),
                        Button button => button.interactable ? " [button]" : " [button off]",
                        ScrollRect rect => Invariant($" scroll=({rect.horizontalNormalizedPosition:0.##}, {rect.verticalNormalizedPosition:0.##})"),
                        RectTransform rect => rect.localScale.ToString() == Vector3.one.ToString() ? "" : " scale=" + rect.localScale,
                        Transform transform => " at " + transform.position + (transform.rotation.eulerAngles.ToString() == Vector3.zero.ToString() ? "" : " turned " + transform.rotation.eulerAngles),
                        _ => ""
                    });
                screen.Append('\n');
                Describe(target.transform.children.Select(child => child.gameObject), path + "/", screen);
            }
        }

        static string Invariant(FormattableString text) => text.ToString(CultureInfo.InvariantCulture);

        #endregion
    }
}
