/*
 * Stand-in for Unity's Vector3Int: an integer grid cell with z, used as a map coordinate and as a
 * dictionary key (exact equality and hash). Converts implicitly to Vector3, as Unity's does.
 */
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's fixed xor of shifted field hashes, GetHashCode uses HashCode.Combine, seeded
    /// per process. A cell's hash therefore changes between runs, while equal cells still hash
    /// alike.
    /// </summary>
    public struct Vector3Int : IEquatable<Vector3Int>
    {
        public int x;
        public int y;
        public int z;

        public Vector3Int(int aX, int aY, int aZ)
        {
            x = aX;
            y = aY;
            z = aZ;
        }

        public static Vector3Int operator +(Vector3Int aLeft, Vector3Int aRight)
        {
            return new Vector3Int(aLeft.x + aRight.x, aLeft.y + aRight.y, aLeft.z + aRight.z);
        }

        public static Vector3Int operator -(Vector3Int aLeft, Vector3Int aRight)
        {
            return new Vector3Int(aLeft.x - aRight.x, aLeft.y - aRight.y, aLeft.z - aRight.z);
        }

        public static implicit operator Vector3(Vector3Int aVector)
        {
            return new Vector3(aVector.x, aVector.y, aVector.z);
        }

        public static bool operator ==(Vector3Int aLeft, Vector3Int aRight)
        {
            return aLeft.x == aRight.x && aLeft.y == aRight.y && aLeft.z == aRight.z;
        }

        public static bool operator !=(Vector3Int aLeft, Vector3Int aRight)
        {
            return !(aLeft == aRight);
        }

        public bool Equals(Vector3Int aOther)
        {
            return this == aOther;
        }

        public override bool Equals(object aOther)
        {
            return aOther is Vector3Int && Equals((Vector3Int)aOther);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", x, y, z);
        }
    }
}
