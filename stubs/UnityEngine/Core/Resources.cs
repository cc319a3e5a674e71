// Stands in for UnityEngine.Resources: loads the files of src/Resources copied beside the assembly (text files as
// TextAsset, images as Texture2D). Prefabs and other engine assets are not written here, so their paths load nothing
// unless the host registers an asset there (EngineHost.RegisterResource).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loading of assets from the Resources folder.</summary>
    public static class Resources
    {
        #region Fields
        private static readonly string[] TEXT_EXTENSIONS = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly string[] IMAGE_EXTENSIONS = { ".png", ".jpg", ".jpeg" };

        /// <summary>Loaded assets by file path: loading a path twice gives the same object, as the engine does.</summary>
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>Assets the host put at a path (EngineHost.RegisterResource), found before the files.</summary>
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Properties
        /// <summary>The Resources folder beside the running assembly.</summary>
        internal static string RootFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }
        #endregion

        #region Loading
        /// <summary>The asset at the path (relative to Resources, without extension), or null where no file is.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>The asset at the path that is of the given type, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Object registered;
            if (s_Registered.TryGetValue(path.Replace('\\', '/'), out registered) && registered != null && systemTypeInstance.IsInstanceOfType(registered))
            {
                return registered;
            }
            foreach (string file in CandidateFiles(path))
            {
                Object asset = LoadFile(file);
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>Loads at once; the request is already done.</summary>
        public static ResourceRequest LoadAsync(string path)
        {
            ResourceRequest request = new ResourceRequest();
            request.m_Asset = Load(path);
            return request;
        }

        /// <summary>Forgets loaded assets that were destroyed; done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            List<string> dead = new List<string>();
            foreach (KeyValuePair<string, Object> pair in s_Loaded)
            {
                if (pair.Value == null)
                {
                    dead.Add(pair.Key);
                }
            }
            foreach (string key in dead)
            {
                s_Loaded.Remove(key);
            }
            return new AsyncOperation();
        }

        #endregion

        #region Files
        /// <summary>The readable files at the path, text kinds first; names match without regard to case, as the engine's do.</summary>
        private static IEnumerable<string> CandidateFiles(string path)
        {
            string folder = RootFolder;
            string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length - 1; i++)
            {
                folder = FindEntry(Directory.Exists(folder) ? Directory.GetDirectories(folder) : new string[0], parts[i]);
                if (folder == null)
                {
                    yield break;
                }
            }
            if (parts.Length == 0 || !Directory.Exists(folder))
            {
                yield break;
            }
            string[] files = Directory.GetFiles(folder);
            foreach (string extension in TEXT_EXTENSIONS)
            {
                string file = FindEntry(files, parts[parts.Length - 1] + extension);
                if (file != null)
                {
                    yield return file;
                }
            }
            foreach (string extension in IMAGE_EXTENSIONS)
            {
                string file = FindEntry(files, parts[parts.Length - 1] + extension);
                if (file != null)
                {
                    yield return file;
                }
            }
        }

        /// <summary>The entry with this name: the exact one, else one differing only in case.</summary>
        private static string FindEntry(string[] entries, string name)
        {
            string other = null;
            foreach (string entry in entries)
            {
                string entryName = Path.GetFileName(entry);
                if (entryName == name)
                {
                    return entry;
                }
                if (other == null && string.Equals(entryName, name, StringComparison.OrdinalIgnoreCase))
                {
                    other = entry;
                }
            }
            return other;
        }

        /// <summary>The asset a file holds (cached), or null for a file kind the engine stand-in cannot read.</summary>
        private static Object LoadFile(string file)
        {
            Object asset;
            if (s_Loaded.TryGetValue(file, out asset) && asset != null)
            {
                return asset;
            }
            string extension = Path.GetExtension(file).ToLowerInvariant();
            if (Array.IndexOf(TEXT_EXTENSIONS, extension) >= 0)
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (Array.IndexOf(IMAGE_EXTENSIONS, extension) >= 0)
            {
                Texture2D texture = new Texture2D(2, 2);
                if (!texture.LoadImage(File.ReadAllBytes(file)))
                {
                    return null;
                }
                asset = texture;
            }
            else
            {
                return null;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            s_Loaded[file] = asset;
            return asset;
        }

        internal static void ClearLoaded()
        {
            s_Loaded.Clear();
            s_Registered.Clear();
        }

        internal static void Register(string path, Object asset)
        {
            s_Registered[path.Replace('\\', '/')] = asset;
        }
        #endregion
    }
}
