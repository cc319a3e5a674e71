// Stands in for UnityEngine.Input: touches, mouse and keys, set each frame by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Phase of a touch.</summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The input state of the current frame.</summary>
    public static class Input
    {
        #region Fields
        internal static Touch[] s_Touches = new Touch[0];
        internal static Vector3 s_MousePosition;
        internal static readonly bool[] s_MouseHeld = new bool[3];
        internal static readonly bool[] s_MouseDown = new bool[3];
        internal static readonly bool[] s_MouseUp = new bool[3];
        internal static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        #endregion

        #region Touches
        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        #endregion

        #region Mouse
        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < s_MouseHeld.Length && s_MouseHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < s_MouseDown.Length && s_MouseDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < s_MouseUp.Length && s_MouseUp[button];
        }
        #endregion

        #region Keys

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_KeysUp.Contains(key);
        }

        #endregion

        #region Engine side
        /// <summary>Clears the one-frame edges (and the frame's touches) after a frame.</summary>
        internal static void EndFrame()
        {
            // Touches last one frame here, so a finger held still shows up in the next frame only
            // if the host sets it again. Unity keeps reporting a held finger every frame, with
            // phase Stationary when it has not moved.
            s_Touches = new Touch[0];
            for (int i = 0; i < s_MouseDown.Length; i++)
            {
                s_MouseDown[i] = false;
                s_MouseUp[i] = false;
            }
            s_KeysDown.Clear();
            s_KeysUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            s_MousePosition = Vector3.zero;
            for (int i = 0; i < s_MouseHeld.Length; i++)
            {
                s_MouseHeld[i] = false;
            }
            s_KeysHeld.Clear();
        }
        #endregion
    }

    /// <summary>Key codes (values as the engine numbers them).</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
