/*
 * Base for interactive UI pieces. AwakeElement runs once: it fills every field tagged with
 * UIItemRefFlag from the child object of the tagged name, then calls OnInitialize. OnClear runs
 * when Unity destroys the object. A tagged field receives the child GameObject itself, a nested
 * element that is then awakened in turn, or any other component type found on that child.
 */
using System;
using System.Reflection;
using UnityEngine;


namespace TFramework
{
    /// <summary>
    /// UI需要交互的item基类
    /// </summary>
    public class TUIBaseElement : MonoBehaviour
    {
        private bool    mIsAwaked = false;          //是否awake


        protected virtual void OnInitialize() { }


        protected virtual void OnClear() { }


        public void AwakeElement()
        {
            // Only the first call does any work, so a parent element awakening this one again is
            // harmless.
            if (mIsAwaked)
                return;
            
            AssignUIItem();

            OnInitialize();

            mIsAwaked = true;
        }


        void OnDestroy()
        {
            OnClear();
        }


        #region 索引自动赋值

        private void AssignUIItem()
        {
            Type mClassType = GetType();
            // NonPublic lets private fields be tagged, as the dialog and tip pages do. GetFields
            // does not return private fields declared in base classes, so those are never filled.
            BindingFlags mFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo[] infos = mClassType.GetFields(mFlags);
            foreach (FieldInfo info in infos)
            {
                var tagArr = info.GetCustomAttributes(typeof(UIItemRefFlag), false);
                if (tagArr != null && tagArr.Length > 0)
                {
                    var tag = tagArr[0] as UIItemRefFlag;
                    var item = UtilityTool.FindChildByName(gameObject, tag.ItemName, true);
                    // A missing child is logged and its field is left unchanged, and the remaining
                    // fields are still processed.
                    if (item == null)
                    {
                        Debug.LogError("AssignUIItem: Cannot find the child! ItemName:" + tag.ItemName + " in UI:" + name);
                        continue;
                    }
                    // The match is on the type's name only.
                    if (info.FieldType.Name == "GameObject")
                    {
                        info.SetValue(this, item);
                    }
                    else if (typeof(TUIBaseElement).IsAssignableFrom(info.FieldType))
                    {
                        var com = item.GetComponent<TUIBaseElement>();
                        // A field declared exactly as TUIBaseElement is skipped, and so is a child
                        // that has no element. The component assigned is the first TUIBaseElement
                        // on the child, and it must fit the field's declared type.
                        if (com != null && info.FieldType.Name != "TUIBaseElement")
                        {
                            info.SetValue(this, com);
                            com.AwakeElement();
                        }
                    }
                    else
                    {
                        // GetComponent yields null when the child lacks that type, so the field
                        // ends up null without any log.
                        var com = item.GetComponent(info.FieldType);
                        info.SetValue(this, com);
                    }
                }
            }
        }

        #endregion

    } /* class TUIBaseElement */


    /// <summary>
    /// 标记UI中的需要自动赋值的变量
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class UIItemRefFlag : Attribute
    {
        /// <summary>
        /// Name of the child object to look up when filling the tagged field.
        /// </summary>
        public string  ItemName;


        public UIItemRefFlag(string aItemName)
        {
            ItemName = aItemName;
        }

    } /* class UIItemRefFlag */


} /* namespace TFramework */
