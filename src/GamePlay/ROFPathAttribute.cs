/*
 * Marks a field or property with an asset name string passed to its constructor.
 */
using System;

namespace GamePlay
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ROFPathAttribute : Attribute
    {
        public string AssetName;

        public ROFPathAttribute(string rAssetName)
        {
            AssetName = rAssetName;
        }
    }
}
