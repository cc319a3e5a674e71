// Stands in for UnityEngine.Application: data paths, the running state and Quit (which the host reads).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>The running application.</summary>
    public static class Application
    {
        #region Fields
        private static string s_PersistentDataPath;
        #endregion

        #region Properties
        /// <summary>A writable folder kept between runs (under the system temp folder unless the host points it elsewhere).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "GamePersistentData");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }
        #endregion

        #region Methods
        /// <summary>Asks the application to quit (the host reads EngineHost.QuitRequested); PlayerPrefs are saved, as on quit.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }

        /// <summary>Opens a web or store page. There is no browser here: the URL goes to the log.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
        #endregion

        #region Engine side
        internal static void SetPersistentDataPath(string path)
        {
            s_PersistentDataPath = path;
        }
        #endregion
    }
}
