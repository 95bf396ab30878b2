/*
 * Stand-in for Unity's Resources: loads assets by path (no extension, '/' between folders) from
 * the Resources folder beside the program. The file kind follows the asked type: *.prefab for a
 * GameObject, *.bytes for a TextAsset, *.png for a Texture2D or a Sprite over the whole image,
 * *.spriteatlas for a SpriteAtlas, *.asset (JSON) for a ScriptableObject. Each asset is made once;
 * later loads give the same instance. A missing asset gives null, as in Unity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.U2D;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// The file kinds an untyped Load tries, in this order, and the type each one loads as.
        /// </summary>
        private static readonly KeyValuePair<string, Type>[] UntypedKinds =
        {
            new KeyValuePair<string, Type>(".prefab", typeof(GameObject)),
            new KeyValuePair<string, Type>(".png", typeof(Texture2D)),
        };

        private static readonly Dictionary<KeyValuePair<string, Type>, Object> mLoaded = new Dictionary<KeyValuePair<string, Type>, Object>();

        internal static string RootFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string aPath) where T : Object
        {
            return (T)Load(aPath, typeof(T));
        }

        /// <summary>
        /// The first asset found as a prefab or an image (its Texture2D).
        /// </summary>
        public static Object Load(string aPath)
        {
            foreach (KeyValuePair<string, Type> tKind in UntypedKinds)
            {
                if (FindFile(aPath + tKind.Key) == null)
                {
                    continue;
                }
                return Load(aPath, tKind.Value);
            }
            return null;
        }

        /// <summary>
        /// Every asset of type T in aFolder and its subfolders, by path.
        /// </summary>
        public static T[] LoadAll<T>(string aFolder) where T : Object
        {
            string tFolder = FindFile(aFolder);
            string tExtension = GetExtension(typeof(T));
            if (tFolder == null || !Directory.Exists(tFolder) || tExtension == null)
            {
                return new T[0];
            }
            List<T> tAssets = new List<T>();
            IEnumerable<string> tFiles = Directory.EnumerateFiles(tFolder, "*" + tExtension, SearchOption.AllDirectories).OrderBy(tFile => tFile, StringComparer.Ordinal);
            foreach (string tFile in tFiles)
            {
                string tRelative = Path.GetRelativePath(RootFolder, tFile).Replace(Path.DirectorySeparatorChar, '/');
                T tAsset = Load<T>(tRelative.Substring(0, tRelative.Length - tExtension.Length));
                if (tAsset != null)
                {
                    tAssets.Add(tAsset);
                }
            }
            return tAssets.ToArray();
        }

        /// <summary>
        /// Nothing to free: loaded assets stay, so each keeps being the same instance.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        internal static Object Load(string aPath, Type aType)
        {
            KeyValuePair<string, Type> tKey = new KeyValuePair<string, Type>(aPath, aType);
            Object tAsset;
            if (mLoaded.TryGetValue(tKey, out tAsset))
            {
                return tAsset;
            }
            string tExtension = GetExtension(aType);
            string tFile = tExtension == null ? null : FindFile(aPath + tExtension);
            if (tFile == null)
            {
                return null;
            }
            string tName = Path.GetFileNameWithoutExtension(tFile);
            if (aType == typeof(GameObject))
            {
                tAsset = PrefabReader.Read(File.ReadAllText(tFile), aPath);
            }
            else if (aType == typeof(TextAsset))
            {
                tAsset = new TextAsset(tName, File.ReadAllBytes(tFile));
            }
            else if (aType == typeof(Texture2D))
            {
                tAsset = Texture2D.FromPng(tName, File.ReadAllBytes(tFile));
            }
            else if (aType == typeof(Sprite))
            {
                tAsset = Sprite.Create(tName, (Texture2D)Load(aPath, typeof(Texture2D)));
            }
            else if (aType == typeof(SpriteAtlas))
            {
                IEnumerable<string> tNames = File.ReadAllLines(tFile).Select(tLine => tLine.Trim()).Where(tLine => tLine.Length > 0 && !tLine.StartsWith("#"));
                tAsset = new SpriteAtlas(tName, tNames);
            }
            else
            {
                tAsset = ScriptableObject.FromJson(aType, tName, File.ReadAllText(tFile));
            }
            mLoaded[tKey] = tAsset;
            return tAsset;
        }

        private static string GetExtension(Type aType)
        {
            if (aType == typeof(GameObject))
            {
                return ".prefab";
            }
            if (aType == typeof(TextAsset))
            {
                return ".bytes";
            }
            if (aType == typeof(Texture2D) || aType == typeof(Sprite))
            {
                return ".png";
            }
            if (aType == typeof(SpriteAtlas))
            {
                return ".spriteatlas";
            }
            if (typeof(ScriptableObject).IsAssignableFrom(aType) && aType != typeof(ScriptableObject))
            {
                return ".asset";
            }
            return null;
        }

        /// <summary>
        /// The file or folder at aPath under the resources root; null if none.
        /// </summary>
        private static string FindFile(string aPath)
        {
            string tPath = Path.Combine(RootFolder, aPath.Replace('/', Path.DirectorySeparatorChar));
            return File.Exists(tPath) || Directory.Exists(tPath) ? tPath : null;
        }
    }
}
