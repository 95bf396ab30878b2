/*
 * Reads the text form of a prefab (stand-in for Unity's prefab files) into a GameObject asset.
 * One node a line, two spaces of indent per depth: "Name: Component Component ..." (the name is
 * what comes before the first ':'; every node has a RectTransform, never listed). A line
 * ".Member = value", one level deeper than its node, sets ".active" (the node's own active flag)
 * or the first member of that name on the RectTransform or the listed components, in order.
 * Values are read by the member's type: text (\n for a new line), numbers, true/false, enum
 * names, "x, y" vectors, resource paths for assets. '#' starts a comment line. There is exactly
 * one root.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity keeps prefabs as serialized YAML assets, but this reads only the indented line format
    /// described above, not Unity's own prefab files.
    /// </summary>
    internal static class PrefabReader
    {
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<string, Type> mComponentTypes = new Dictionary<string, Type>();

        /// <summary>
        /// aSource names the prefab in error messages.
        /// </summary>
        public static GameObject Read(string aText, string aSource)
        {
            List<GameObject> tPath = new List<GameObject>();
            GameObject tRoot = null;
            string[] tLines = aText.Split('\n');
            for (int i = 0; i < tLines.Length; i++)
            {
                string tLine = tLines[i].TrimEnd('\r');
                string tContent = tLine.Trim();
                if (tContent.Length == 0 || tContent.StartsWith("#"))
                {
                    continue;
                }
                string tWhere = aSource + " line " + (i + 1);
                int tIndent = tLine.Length - tLine.TrimStart(' ').Length;
                if (tIndent % 2 != 0)
                {
                    throw new FormatException(tWhere + ": indent by two spaces a level.");
                }
                int tDepth = tIndent / 2;

                if (tContent.StartsWith("."))
                {
                    if (tDepth < 1 || tDepth > tPath.Count)
                    {
                        throw new FormatException(tWhere + ": a member line goes one level under its node.");
                    }
                    int tEquals = tContent.IndexOf('=');
                    if (tEquals < 0)
                    {
                        throw new FormatException(tWhere + ": expected .Member = value.");
                    }
                    SetMember(tPath[tDepth - 1], tContent.Substring(1, tEquals - 1).Trim(), tContent.Substring(tEquals + 1).Trim(), tWhere);
                    continue;
                }

                int tColon = tContent.IndexOf(':');
                if (tColon < 0)
                {
                    throw new FormatException(tWhere + ": expected Name: Components.");
                }
                if (tDepth == 0 ? tRoot != null : tDepth > tPath.Count)
                {
                    throw new FormatException(tWhere + (tDepth == 0 ? ": a prefab has one root." : ": the node is more than one level under the one before."));
                }
                GameObject tNode = new GameObject(tContent.Substring(0, tColon).Trim(), true);
                tPath.RemoveRange(tDepth, tPath.Count - tDepth);
                if (tDepth == 0)
                {
                    tRoot = tNode;
                }
                else
                {
                    tNode.transform.Attach(tPath[tDepth - 1].transform);
                }
                tPath.Add(tNode);
                foreach (string tComponent in tContent.Substring(tColon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    tNode.AddComponent(GetComponentType(tComponent, tWhere));
                }
            }
            if (tRoot == null)
            {
                throw new FormatException(aSource + ": the prefab has no node.");
            }
            return tRoot;
        }

        /// <summary>
        /// A component class by its simple name, from the engine or any loaded assembly built
        /// against it (the game's).
        /// </summary>
        private static Type GetComponentType(string aName, string aWhere)
        {
            Type tType;
            if (mComponentTypes.TryGetValue(aName, out tType))
            {
                return tType;
            }
            Assembly tEngine = typeof(Component).Assembly;
            IEnumerable<Assembly> tAssemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Where(tAssembly => tAssembly == tEngine || tAssembly.GetReferencedAssemblies().Any(tReference => tReference.Name == tEngine.GetName().Name))
                .OrderBy(tAssembly => tAssembly == tEngine ? 0 : 1);
            foreach (Assembly tAssembly in tAssemblies)
            {
                tType = tAssembly.GetTypes().FirstOrDefault(tCandidate => tCandidate.Name == aName && typeof(Component).IsAssignableFrom(tCandidate) && !tCandidate.IsAbstract && !tCandidate.ContainsGenericParameters);
                if (tType != null)
                {
                    break;
                }
            }
            if (tType == null || typeof(Transform).IsAssignableFrom(tType))
            {
                throw new FormatException(aWhere + ": no component class " + aName + ".");
            }
            mComponentTypes.Add(aName, tType);
            return tType;
        }

        private static void SetMember(GameObject aNode, string aMember, string aValue, string aWhere)
        {
            if (aMember == "active")
            {
                aNode.mActiveSelf = (bool)ReadValue(aValue, typeof(bool), aWhere);
                return;
            }
            foreach (Component tComponent in aNode.mComponents)
            {
                for (Type tType = tComponent.GetType(); tType != typeof(Object); tType = tType.BaseType)
                {
                    FieldInfo tField = tType.GetField(aMember, MemberFlags);
                    if (tField != null && !tField.IsInitOnly)
                    {
                        tField.SetValue(tComponent, ReadValue(aValue, tField.FieldType, aWhere));
                        return;
                    }
                    PropertyInfo tProperty = tType.GetProperty(aMember, MemberFlags);
                    if (tProperty != null && tProperty.SetMethod != null)
                    {
                        tProperty.SetValue(tComponent, ReadValue(aValue, tProperty.PropertyType, aWhere));
                        return;
                    }
                }
            }
            throw new FormatException(aWhere + ": no member " + aMember + " on " + aNode.name + ".");
        }

        private static object ReadValue(string aValue, Type aType, string aWhere)
        {
            try
            {
                if (aType == typeof(string))
                {
                    return aValue.Replace("\\n", "\n");
                }
                if (aType.IsEnum)
                {
                    return Enum.Parse(aType, aValue);
                }
                if (aType == typeof(bool))
                {
                    return bool.Parse(aValue);
                }
                if (aType.IsPrimitive)
                {
                    return Convert.ChangeType(aValue, aType, CultureInfo.InvariantCulture);
                }
                if (aType == typeof(Vector2))
                {
                    float[] tParts = ReadFloats(aValue, 2);
                    return new Vector2(tParts[0], tParts[1]);
                }
                if (typeof(Object).IsAssignableFrom(aType))
                {
                    Object tAsset = Resources.Load(aValue, aType);
                    if ((object)tAsset == null)
                    {
                        throw new FormatException("no " + aType.Name + " resource at " + aValue + ".");
                    }
                    return tAsset;
                }
            }
            catch (Exception tException) when (tException is FormatException || tException is ArgumentException || tException is OverflowException)
            {
                throw new FormatException(aWhere + ": " + tException.Message, tException);
            }
            throw new FormatException(aWhere + ": cannot read a value of type " + aType.Name + ".");
        }

        private static float[] ReadFloats(string aValue, int aCount)
        {
            float[] tParts = aValue.Split(',').Select(tPart => float.Parse(tPart.Trim(), CultureInfo.InvariantCulture)).ToArray();
            if (tParts.Length != aCount)
            {
                throw new FormatException("expected " + aCount + " numbers separated by commas.");
            }
            return tParts;
        }
    }
}
