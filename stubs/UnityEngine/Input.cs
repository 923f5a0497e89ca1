// Stand-in for the Unity engine and its Input System package: the input device, read from the input script,
// the screen size and the orthographic camera.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Escape = 27,
        Return = 13,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton9 = 359
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        private static readonly List<KeyCode> ReleaseNextFrame = new List<KeyCode>();

        internal static Vector2 MousePosition;

        public static bool GetKey(KeyCode key) => Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>"down", "up", or "press" (down now, up the next frame).</summary>
        internal static void Apply(string change, KeyCode key)
        {
            if (change != "up" && Held.Add(key))
            {
                Down.Add(key);
            }
            if (change == "up" && Held.Remove(key))
            {
                Up.Add(key);
            }
            if (change == "press")
            {
                ReleaseNextFrame.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            foreach (var key in ReleaseNextFrame.Where(Held.Remove))
            {
                Up.Add(key);
            }
            ReleaseNextFrame.Clear();
        }

        internal static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
        }

        internal static void Reset()
        {
            Held.Clear();
            Down.Clear();
            Up.Clear();
            ReleaseNextFrame.Clear();
            MousePosition = Vector2.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080 pixels, unlike Unity, where these report the size of
        /// the actual window or display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A camera here starts out orthographic, unlike a camera added in Unity, which starts with
        /// a perspective projection.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Engine.SceneObjects.Where(o => o.IsLive && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        private float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Both conversions treat the camera as orthographic and unrotated, ignoring the
        /// orthographic field and the transform's rotation, unlike Unity, which projects in
        /// perspective when orthographic is false and applies the camera's rotation. For example,
        /// with size 5 the half width is 5 × 1920 / 1080 ≈ 8.89, so screen x 1440 from a camera at
        /// the origin maps to (1440 / 1920 − 0.5) × 2 × 8.89 ≈ 4.44.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var centre = transform.position;
            return new Vector3(
                centre.x + (position.x / Screen.width - 0.5f) * 2 * HalfWidth,
                centre.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize,
                centre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var centre = transform.position;
            return new Vector3(
                ((position.x - centre.x) / (2 * HalfWidth) + 0.5f) * Screen.width,
                ((position.y - centre.y) / (2 * orthographicSize) + 0.5f) * Screen.height,
                position.z - centre.z);
        }
    }
}

namespace UnityEngine.InputSystem
{
    public sealed class Mouse
    {
        /// <summary>
        /// A mouse is always present here, unlike the Input System, where Mouse.current is null
        /// when no mouse is connected.
        /// </summary>
        public static Mouse current { get; } = new Mouse();

        public Vector2Control position { get; } = new Vector2Control();
    }

    public sealed class Vector2Control
    {
        /// <summary>The pointer in screen pixels.</summary>
        public Vector2 ReadValue() => Input.MousePosition;
    }
}
