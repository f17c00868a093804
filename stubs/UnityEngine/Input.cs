// Stand-in for the Unity engine: touches and keys that the host's part feeds, and the screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum ScreenOrientation { Portrait = 1 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        class Finger { public Vector2 position, last; public bool reported, lifting; }

        static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static Touch[] current = new Touch[0];

        public static Touch[] touches => current.ToArray();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>Not Unity's: the host puts a finger down, or moves it.</summary>
        public static void SetTouch(int fingerId, Vector2 position)
        {
            if (!fingers.TryGetValue(fingerId, out var f)) fingers[fingerId] = f = new Finger();
            f.position = position;
        }

        /// <summary>Not Unity's: the host lifts a finger; the next frame reports it Ended.</summary>
        public static void LiftTouch(int fingerId)
        {
            if (fingers.TryGetValue(fingerId, out var f)) f.lifting = true;
        }

        /// <summary>Not Unity's: the host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            var list = new List<Touch>();
            foreach (var pair in fingers.ToArray())
            {
                var f = pair.Value;
                var t = new Touch { fingerId = pair.Key, position = f.position, deltaPosition = f.reported ? f.position - f.last : Vector2.zero };
                t.phase = !f.reported ? TouchPhase.Began : f.lifting ? TouchPhase.Ended
                    : (f.position - f.last).magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
                if (t.phase == TouchPhase.Ended) fingers.Remove(pair.Key);
                f.reported = true;
                f.last = f.position;
                list.Add(t);
            }
            current = list.ToArray();
        }

        internal static void Reset()
        {
            fingers.Clear();
            pressed.Clear();
            down.Clear();
            current = new Touch[0];
        }
    }

    /// <summary>The size the game's UI is laid out for.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 2248;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }
}
