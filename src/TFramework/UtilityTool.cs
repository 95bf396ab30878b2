/*
 * Small helpers over the object tree.
 */
using UnityEngine;


namespace TFramework
{
    public static class UtilityTool
    {
        /// <summary>
        /// 按名字查找子节点（深度优先，不含自身），aIncludeInactive 为真时也查找未激活节点
        /// </summary>
        public static GameObject FindChildByName(GameObject aParent, string aName, bool aIncludeInactive)
        {
            Transform tParent = aParent.transform;
            for (int i = 0; i < tParent.childCount; i++)
            {
                GameObject tChild = tParent.GetChild(i).gameObject;
                // Skipping an inactive child also skips everything under it, since the search
                // never descends into it.
                if (!aIncludeInactive && !tChild.activeSelf)
                    continue;
                if (tChild.name == aName)
                    return tChild;
                // Depth first: a match anywhere under an earlier child wins over a later child,
                // even a direct one.
                GameObject tFound = FindChildByName(tChild, aName, aIncludeInactive);
                if (tFound != null)
                    return tFound;
            }
            // Also null when aParent has no children.
            return null;
        }

    } /* class UtilityTool */
} /* namespace TFramework */
