/*
 * Stand-in for Unity's PlayerPrefs: integer settings kept in playerprefs.txt (one "key=value" a
 * line) beside the program, so they outlive it. Save writes the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";

        private static Dictionary<string, int> mInts;

        public static int GetInt(string aKey, int aDefaultValue)
        {
            int tValue;
            return GetInts().TryGetValue(aKey, out tValue) ? tValue : aDefaultValue;
        }

        public static void SetInt(string aKey, int aValue)
        {
            GetInts()[aKey] = aValue;
        }

        /// <summary>
        /// Only this call writes the file, so settings set but not saved are lost when the program
        /// ends; Unity also saves preferences on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            StringBuilder tText = new StringBuilder();
            foreach (KeyValuePair<string, int> tPair in GetInts())
            {
                tText.Append(tPair.Key).Append('=').Append(tPair.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            File.WriteAllText(GetFile(), tText.ToString());
        }

        /// <summary>
        /// Forgets every key and removes the file.
        /// </summary>
        public static void DeleteAll()
        {
            GetInts().Clear();
            if (File.Exists(GetFile()))
            {
                File.Delete(GetFile());
            }
        }

        private static string GetFile()
        {
            return Path.Combine(AppContext.BaseDirectory, FileName);
        }

        private static Dictionary<string, int> GetInts()
        {
            if (mInts != null)
            {
                return mInts;
            }
            mInts = new Dictionary<string, int>();
            if (File.Exists(GetFile()))
            {
                foreach (string tLine in File.ReadAllLines(GetFile()))
                {
                    int tSplit = tLine.LastIndexOf('=');
                    int tValue;
                    if (tSplit > 0 && int.TryParse(tLine.Substring(tSplit + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out tValue))
                    {
                        mInts[tLine.Substring(0, tSplit)] = tValue;
                    }
                }
            }
            return mInts;
        }
    }
}
