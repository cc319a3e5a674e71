// Stands in for UnityEngine.SceneManagement.SceneManager: scenes are what EngineHost.RegisterScene says they create.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>Scene loading.</summary>
    public static class SceneManager
    {
        #region Fields
        internal static readonly List<string> s_SceneNames = new List<string>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static string s_PendingScene;
        #endregion

        #region Loading
        /// <summary>Loads the scene at the start of the next frame: objects not kept by DontDestroyOnLoad are destroyed, the scene's objects created.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!s_Scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingScene = sceneName;
        }
        #endregion

        #region Engine side
        internal static void Register(string name, Action create)
        {
            if (!s_Scenes.ContainsKey(name))
            {
                s_SceneNames.Add(name);
            }
            s_Scenes[name] = create;
        }

        /// <summary>Runs a pending load: destroys the scene's objects and creates the new scene's.</summary>
        internal static void ProcessPendingLoad()
        {
            if (s_PendingScene == null)
            {
                return;
            }
            string sceneName = s_PendingScene;
            s_PendingScene = null;
            EngineLoop.DestroyAll(false);
            s_Scenes[sceneName]();
        }
        #endregion
    }
}
