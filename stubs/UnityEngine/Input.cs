// Stand-in for Unity's UnityEngine.Input (the phone's touch screen and back key), fed only by the Host hooks.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Touch[] nextTouches = new Touch[0];
        internal static bool nextTap;
        internal static bool nextBack;
        static Touch[] frameTouches = new Touch[0];
        static bool tap;
        static bool back;

        public static Vector3 mousePosition { get; private set; }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        /// <summary>
        /// Same value as GetAxis, unsmoothed; Unity's GetAxis smooths keyboard and joystick axes
        /// that GetAxisRaw leaves raw.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is ever down, on the frame after Host.Tap; Unity also reports buttons
            // 1 and 2.
            return button == 0 && tap;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            // Any key but Escape gives false, unlike Unity.
            return key == KeyCode.Escape && back;
        }

        public static int touchCount
        {
            get { return frameTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])frameTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return frameTouches[index];
        }

        // What the host set for "the next frame" becomes this frame's input.
        internal static void BeginFrame()
        {
            frameTouches = nextTouches;
            tap = nextTap;
            back = nextBack;
            if (tap)
            {
                mousePosition = frameTouches[0].position;
            }
            nextTouches = new Touch[0];
            nextTap = false;
            nextBack = false;
        }

        internal static void EndFrame()
        {
            frameTouches = new Touch[0];
            tap = false;
            back = false;
        }

        internal static void Reset()
        {
            axes.Clear();
            nextTouches = new Touch[0];
            nextTap = false;
            nextBack = false;
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }
}
