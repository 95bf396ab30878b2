/*
 * Stand-in for Unity's Vector2: a 2D point or direction with Unity's operators and its implicit
 * conversions to and from Vector3 (z is dropped or set to 0). == compares approximately, as
 * Unity's does; Equals is exact.
 */
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector2, which builds its hash as a fixed xor of its field hashes,
    /// GetHashCode here uses HashCode.Combine, which .NET seeds anew in each process. Hash values
    /// therefore differ from Unity's and from run to run, though equal vectors still hash alike.
    /// </summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float aX, float aY)
        {
            x = aX;
            y = aY;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public static Vector2 operator +(Vector2 aLeft, Vector2 aRight)
        {
            return new Vector2(aLeft.x + aRight.x, aLeft.y + aRight.y);
        }

        public static Vector2 operator -(Vector2 aLeft, Vector2 aRight)
        {
            return new Vector2(aLeft.x - aRight.x, aLeft.y - aRight.y);
        }

        public static Vector2 operator *(Vector2 aVector, float aScale)
        {
            return new Vector2(aVector.x * aScale, aVector.y * aScale);
        }

        public static Vector2 operator *(float aScale, Vector2 aVector)
        {
            return aVector * aScale;
        }

        public static Vector2 operator /(Vector2 aVector, float aDivisor)
        {
            return new Vector2(aVector.x / aDivisor, aVector.y / aDivisor);
        }

        public static bool operator ==(Vector2 aLeft, Vector2 aRight)
        {
            float tDx = aLeft.x - aRight.x;
            float tDy = aLeft.y - aRight.y;
            return tDx * tDx + tDy * tDy < 9.99999944E-11f;
        }

        public static bool operator !=(Vector2 aLeft, Vector2 aRight)
        {
            return !(aLeft == aRight);
        }

        public static implicit operator Vector3(Vector2 aVector)
        {
            return new Vector3(aVector.x, aVector.y, 0f);
        }

        public static implicit operator Vector2(Vector3 aVector)
        {
            return new Vector2(aVector.x, aVector.y);
        }

        public bool Equals(Vector2 aOther)
        {
            return x.Equals(aOther.x) && y.Equals(aOther.y);
        }

        public override bool Equals(object aOther)
        {
            return aOther is Vector2 && Equals((Vector2)aOther);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }
}
