// The host's side of the engine stand-in (used by example/ and the tests, never by the game): runs frames, registers
// what a named scene creates, sets the input, and resets everything between tests.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Drives the engine stand-in.</summary>
    public static class EngineHost
    {
        #region Fields
        /// <summary>The persistentDataPath folder the last Reset made (deleted by the next one).</summary>
        private static string s_DataFolder;
        #endregion

        #region Properties
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised at the end of Reset: the outside-code stand-ins clear their static state on it.</summary>
        internal static event Action Resetting;
        #endregion

        #region Frames
        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            EngineLoop.RunFrame(deltaTime);
        }

        public static void RunFrames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.RunFrame(deltaTime);
            }
        }
        #endregion

        #region Scenes
        /// <summary>What SceneManager.LoadScene(name) creates (registration order gives the build index).</summary>
        public static void RegisterScene(string name, Action create)
        {
            SceneManager.Register(name, create);
        }
        #endregion

        #region Resources
        /// <summary>
        /// What Resources.Load(path) gives until the next Reset: an asset (such as a prefab) the game's Resources folder
        /// would hold, which is not written here.
        /// </summary>
        public static void RegisterResource(string path, Object asset)
        {
            Resources.Register(path, asset);
        }
        #endregion

        #region Input
        /// <summary>The touches of the next frame (cleared after it).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.s_Touches = (Touch[])touches.Clone();
        }

        /// <summary>Mouse position and left button from now on; the button's Down/Up edges last one frame.</summary>
        public static void SetMouse(Vector3 position, bool buttonDown)
        {
            Input.s_MousePosition = position;
            if (buttonDown != Input.s_MouseHeld[0])
            {
                Input.s_MouseDown[0] = buttonDown;
                Input.s_MouseUp[0] = !buttonDown;
                Input.s_MouseHeld[0] = buttonDown;
            }
        }

        /// <summary>Presses or releases a key; the Down/Up edges last one frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && Input.s_KeysHeld.Add(key))
            {
                Input.s_KeysDown.Add(key);
            }
            else if (!down && Input.s_KeysHeld.Remove(key))
            {
                Input.s_KeysUp.Add(key);
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Destroys every object and forgets coroutines, Invokes, input, loaded assets and time; PlayerPrefs are read again
        /// from persistentDataPath, which points at a new empty folder unless keepPersistentData (a restart on the same device).
        /// Registered scenes stay.
        /// </summary>
        public static void Reset(bool keepPersistentData = false)
        {
            EngineLoop.Clear();
            SceneManager.s_PendingScene = null;
            Input.Clear();
            Time.ResetClock();
            EngineComponents.Reset();
            Resources.ClearLoaded();
            QuitRequested = false;
            if (!keepPersistentData)
            {
                if (s_DataFolder != null && Directory.Exists(s_DataFolder))
                {
                    Directory.Delete(s_DataFolder, true);
                }
                s_DataFolder = Path.Combine(Path.GetTempPath(), "GamePersistentData", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(s_DataFolder);
                Application.SetPersistentDataPath(s_DataFolder);
            }
            PlayerPrefs.ForgetLoaded();
            if (Resetting != null)
            {
                Resetting();
            }
        }
        #endregion
    }
}
