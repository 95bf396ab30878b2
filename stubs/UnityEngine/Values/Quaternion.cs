/*
 * Stand-in for Unity's Quaternion: a rotation. Euler (degrees, applied about z, then x, then y,
 * as Unity does), AngleAxis, LookRotation, Inverse, composition (a * b turns by b, then by a) and
 * rotation of a vector.
 */
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float aX, float aY, float aZ, float aW)
        {
            x = aX;
            y = aY;
            z = aZ;
            w = aW;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        /// <summary>
        /// Rotation of aAngle degrees about aAxis; a zero axis gives identity.
        /// </summary>
        public static Quaternion AngleAxis(float aAngle, Vector3 aAxis)
        {
            Vector3 tAxis = aAxis.normalized;
            if (tAxis == Vector3.zero)
            {
                return identity;
            }
            double tHalf = aAngle * Mathf.Deg2Rad * 0.5;
            float tSin = (float)Math.Sin(tHalf);
            return new Quaternion(tAxis.x * tSin, tAxis.y * tSin, tAxis.z * tSin, (float)Math.Cos(tHalf));
        }

        public static Quaternion Euler(float aX, float aY, float aZ)
        {
            return AngleAxis(aY, Vector3.up) * AngleAxis(aX, Vector3.right) * AngleAxis(aZ, Vector3.forward);
        }

        /// <summary>
        /// Rotation whose forward (z) axis points along aForward and whose up (y) axis lies as
        /// close to aUp as it can; a zero forward gives identity, as in Unity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 aForward, Vector3 aUp)
        {
            Vector3 tForward = aForward.normalized;
            if (tForward == Vector3.zero)
            {
                return identity;
            }
            Vector3 tRight = Vector3.Cross(aUp, tForward).normalized;
            if (tRight == Vector3.zero)
            {
                // aUp is parallel to aForward: any right angle to it will do.
                tRight = Vector3.Cross(Math.Abs(tForward.y) < 0.9f ? Vector3.up : Vector3.right, tForward).normalized;
            }
            Vector3 tUp = Vector3.Cross(tForward, tRight);

            // Rotation matrix with columns right, up, forward, turned into a quaternion.
            float t00 = tRight.x, t01 = tUp.x, t02 = tForward.x;
            float t10 = tRight.y, t11 = tUp.y, t12 = tForward.y;
            float t20 = tRight.z, t21 = tUp.z, t22 = tForward.z;
            float tTrace = t00 + t11 + t22;
            if (tTrace > 0f)
            {
                float tS = (float)Math.Sqrt(tTrace + 1f) * 2f;
                return new Quaternion((t21 - t12) / tS, (t02 - t20) / tS, (t10 - t01) / tS, 0.25f * tS);
            }
            if (t00 > t11 && t00 > t22)
            {
                float tS = (float)Math.Sqrt(1f + t00 - t11 - t22) * 2f;
                return new Quaternion(0.25f * tS, (t01 + t10) / tS, (t02 + t20) / tS, (t21 - t12) / tS);
            }
            if (t11 > t22)
            {
                float tS = (float)Math.Sqrt(1f + t11 - t00 - t22) * 2f;
                return new Quaternion((t01 + t10) / tS, 0.25f * tS, (t12 + t21) / tS, (t02 - t20) / tS);
            }
            float tS2 = (float)Math.Sqrt(1f + t22 - t00 - t11) * 2f;
            return new Quaternion((t02 + t20) / tS2, (t12 + t21) / tS2, 0.25f * tS2, (t10 - t01) / tS2);
        }

        /// <summary>
        /// The opposite rotation (the conjugate; rotations are unit quaternions).
        /// </summary>
        public static Quaternion Inverse(Quaternion aRotation)
        {
            return new Quaternion(-aRotation.x, -aRotation.y, -aRotation.z, aRotation.w);
        }

        public static Quaternion operator *(Quaternion aLeft, Quaternion aRight)
        {
            return new Quaternion(
                aLeft.w * aRight.x + aLeft.x * aRight.w + aLeft.y * aRight.z - aLeft.z * aRight.y,
                aLeft.w * aRight.y + aLeft.y * aRight.w + aLeft.z * aRight.x - aLeft.x * aRight.z,
                aLeft.w * aRight.z + aLeft.z * aRight.w + aLeft.x * aRight.y - aLeft.y * aRight.x,
                aLeft.w * aRight.w - aLeft.x * aRight.x - aLeft.y * aRight.y - aLeft.z * aRight.z);
        }

        public static Vector3 operator *(Quaternion aRotation, Vector3 aPoint)
        {
            // v' = v + 2w(q x v) + 2(q x (q x v)), with q the vector part.
            Vector3 tAxis = new Vector3(aRotation.x, aRotation.y, aRotation.z);
            Vector3 tCross = Vector3.Cross(tAxis, aPoint) * 2f;
            return aPoint + tCross * aRotation.w + Vector3.Cross(tAxis, tCross);
        }
    }
}
