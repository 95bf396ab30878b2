/*
 * Stand-in for Unity's Vector2Int: an integer grid cell (the map data's walkable cells). Converts
 * implicitly to Vector2 and explicitly to Vector3Int (z 0), as Unity's does.
 */
using System;

namespace UnityEngine
{
    /// <summary>
    /// Equality and hashing are exact, as in Unity. The one difference is the hash itself: it comes
    /// from HashCode.Combine, seeded per process, not from Unity's fixed xor of shifted field
    /// hashes.
    /// </summary>
    public struct Vector2Int : IEquatable<Vector2Int>
    {
        public int x;
        public int y;

        public Vector2Int(int aX, int aY)
        {
            x = aX;
            y = aY;
        }

        public static Vector2Int one
        {
            get { return new Vector2Int(1, 1); }
        }

        public static implicit operator Vector2(Vector2Int aVector)
        {
            return new Vector2(aVector.x, aVector.y);
        }

        public static explicit operator Vector3Int(Vector2Int aVector)
        {
            return new Vector3Int(aVector.x, aVector.y, 0);
        }

        public static bool operator ==(Vector2Int aLeft, Vector2Int aRight)
        {
            return aLeft.x == aRight.x && aLeft.y == aRight.y;
        }

        public static bool operator !=(Vector2Int aLeft, Vector2Int aRight)
        {
            return !(aLeft == aRight);
        }

        public bool Equals(Vector2Int aOther)
        {
            return this == aOther;
        }

        public override bool Equals(object aOther)
        {
            return aOther is Vector2Int && Equals((Vector2Int)aOther);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", x, y);
        }
    }
}
