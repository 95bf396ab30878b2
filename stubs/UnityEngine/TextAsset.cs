/*
 * Stand-in for Unity's TextAsset: the contents of a *.bytes resource. As Unity's does, bytes
 * gives a fresh copy on every call, so a caller may change it.
 */
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] mBytes;

        internal TextAsset(string aName, byte[] aBytes)
        {
            name = aName;
            mBytes = aBytes;
        }

        public byte[] bytes
        {
            get { return (byte[])mBytes.Clone(); }
        }
    }
}
