/*
 * Stand-in for Unity's Texture2D: there is no renderer, so a texture is only its size; a *.png
 * resource's size comes from its header.
 */
using System;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        internal Texture2D(int aWidth, int aHeight)
        {
            width = aWidth;
            height = aHeight;
        }

        public int width { get; }
        public int height { get; }

        /// <summary>
        /// Reads width and height from the IHDR chunk that follows the PNG signature.
        /// </summary>
        internal static Texture2D FromPng(string aName, byte[] aData)
        {
            byte[] tSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            bool tIsPng = aData.Length >= 24
                && aData.AsSpan(0, 8).SequenceEqual(tSignature)
                && aData[12] == (byte)'I' && aData[13] == (byte)'H' && aData[14] == (byte)'D' && aData[15] == (byte)'R';
            if (!tIsPng)
            {
                throw new FormatException("Not a PNG image: " + aName);
            }
            Texture2D tTexture = new Texture2D(ReadBigEndian(aData, 16), ReadBigEndian(aData, 20));
            tTexture.name = aName;
            return tTexture;
        }

        private static int ReadBigEndian(byte[] aData, int aOffset)
        {
            return (aData[aOffset] << 24) | (aData[aOffset + 1] << 16) | (aData[aOffset + 2] << 8) | aData[aOffset + 3];
        }
    }
}
