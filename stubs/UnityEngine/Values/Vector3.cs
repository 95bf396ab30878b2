/*
 * Stand-in for Unity's Vector3: a 3D point or direction with Unity's operators, named
 * directions, Distance, magnitude and normalized. == compares approximately, as Unity's does;
 * Equals is exact.
 */
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// The operators, Cross, Scale, Distance and normalized follow Unity's formulas, including its
    /// 1E-05 cutoff for normalizing. The one departure is GetHashCode, which uses HashCode.Combine;
    /// .NET seeds it per process, so hashes differ from Unity's fixed xor of shifted field hashes
    /// and change between runs.
    /// </summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float aX, float aY, float aZ)
        {
            x = aX;
            y = aY;
            z = aZ;
        }

        public Vector3(float aX, float aY)
        {
            x = aX;
            y = aY;
            z = 0f;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        public static Vector3 right
        {
            get { return new Vector3(1f, 0f, 0f); }
        }

        public static Vector3 left
        {
            get { return new Vector3(-1f, 0f, 0f); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        /// <summary>
        /// Unit vector of the same direction; a vector too short to have one gives zero, as in Unity.
        /// </summary>
        public Vector3 normalized
        {
            get
            {
                float tMagnitude = magnitude;
                if (tMagnitude > 1E-05f)
                {
                    return this / tMagnitude;
                }
                return zero;
            }
        }

        public static float Distance(Vector3 aFrom, Vector3 aTo)
        {
            return (aFrom - aTo).magnitude;
        }

        public static Vector3 Cross(Vector3 aLeft, Vector3 aRight)
        {
            return new Vector3(
                aLeft.y * aRight.z - aLeft.z * aRight.y,
                aLeft.z * aRight.x - aLeft.x * aRight.z,
                aLeft.x * aRight.y - aLeft.y * aRight.x);
        }

        /// <summary>
        /// Component-wise product.
        /// </summary>
        public static Vector3 Scale(Vector3 aLeft, Vector3 aRight)
        {
            return new Vector3(aLeft.x * aRight.x, aLeft.y * aRight.y, aLeft.z * aRight.z);
        }

        public static Vector3 operator +(Vector3 aLeft, Vector3 aRight)
        {
            return new Vector3(aLeft.x + aRight.x, aLeft.y + aRight.y, aLeft.z + aRight.z);
        }

        public static Vector3 operator -(Vector3 aLeft, Vector3 aRight)
        {
            return new Vector3(aLeft.x - aRight.x, aLeft.y - aRight.y, aLeft.z - aRight.z);
        }

        public static Vector3 operator *(Vector3 aVector, float aScale)
        {
            return new Vector3(aVector.x * aScale, aVector.y * aScale, aVector.z * aScale);
        }

        public static Vector3 operator *(float aScale, Vector3 aVector)
        {
            return aVector * aScale;
        }

        public static Vector3 operator /(Vector3 aVector, float aDivisor)
        {
            return new Vector3(aVector.x / aDivisor, aVector.y / aDivisor, aVector.z / aDivisor);
        }

        public static bool operator ==(Vector3 aLeft, Vector3 aRight)
        {
            float tDx = aLeft.x - aRight.x;
            float tDy = aLeft.y - aRight.y;
            float tDz = aLeft.z - aRight.z;
            return tDx * tDx + tDy * tDy + tDz * tDz < 9.99999944E-11f;
        }

        public static bool operator !=(Vector3 aLeft, Vector3 aRight)
        {
            return !(aLeft == aRight);
        }

        public bool Equals(Vector3 aOther)
        {
            return x.Equals(aOther.x) && y.Equals(aOther.y) && z.Equals(aOther.z);
        }

        public override bool Equals(object aOther)
        {
            return aOther is Vector3 && Equals((Vector3)aOther);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }
}
