/*
 * Stand-in for Unity's ScriptableObject: a data asset. A *.asset resource is a JSON object of the
 * asset's public and [SerializeField] fields; values nest as JSON does: numbers, Unity values as
 * objects ({"x": 1, "y": 2}), lists as arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static ScriptableObject FromJson(Type aType, string aName, string aJson)
        {
            JsonDocumentOptions tOptions = new JsonDocumentOptions();
            tOptions.CommentHandling = JsonCommentHandling.Skip;
            tOptions.AllowTrailingCommas = true;
            using (JsonDocument tDocument = JsonDocument.Parse(aJson, tOptions))
            {
                ScriptableObject tAsset = (ScriptableObject)Fill(aType, Activator.CreateInstance(aType, true), tDocument.RootElement);
                tAsset.name = aName;
                return tAsset;
            }
        }

        /// <summary>
        /// Sets each member of aTarget that aObject names: a field (for an asset, one Unity
        /// serializes) or, for a value like Vector2Int, a settable property.
        /// </summary>
        private static object Fill(Type aType, object aTarget, JsonElement aObject)
        {
            bool tIsAsset = aTarget is ScriptableObject;
            foreach (JsonProperty tProperty in aObject.EnumerateObject())
            {
                for (Type tType = aType; tType != null && tType != typeof(ScriptableObject) && tType != typeof(object); tType = tType.BaseType)
                {
                    FieldInfo tField = tType.GetField(tProperty.Name, MemberFlags);
                    if (tField != null && !tField.IsInitOnly && (!tIsAsset || tField.IsPublic || tField.IsDefined(typeof(SerializeField), false)))
                    {
                        tField.SetValue(aTarget, Read(tProperty.Value, tField.FieldType));
                        break;
                    }
                    PropertyInfo tMember = tIsAsset ? null : tType.GetProperty(tProperty.Name, MemberFlags);
                    if (tMember != null && tMember.CanWrite)
                    {
                        tMember.SetValue(aTarget, Read(tProperty.Value, tMember.PropertyType));
                        break;
                    }
                }
            }
            return aTarget;
        }

        private static object Read(JsonElement aValue, Type aType)
        {
            if (aType.IsPrimitive)
            {
                return Convert.ChangeType(aValue.GetDouble(), aType, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type tElementType = aType.GetGenericArguments()[0];
                IList tList = (IList)Activator.CreateInstance(aType);
                foreach (JsonElement tItem in aValue.EnumerateArray())
                {
                    tList.Add(Read(tItem, tElementType));
                }
                return tList;
            }
            return Fill(aType, Activator.CreateInstance(aType, true), aValue);
        }
    }
}
