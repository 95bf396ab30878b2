/*
 * Stand-in for Unity's Transform and RectTransform: a GameObject's place in the tree (parent and
 * ordered children) and in space (local position, rotation and scale, composed up the parents into
 * world values). Every GameObject's transform is a RectTransform, whose anchoredPosition is the
 * local x and y (anchors and pivot at the centre).
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        private Vector3 mLocalPosition = Vector3.zero;
        private Quaternion mLocalRotation = Quaternion.identity;
        private Vector3 mLocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return mParent; }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int aIndex)
        {
            return mChildren[aIndex];
        }

        /// <summary>
        /// A direct child by name, or a path of names separated by '/'; inactive children count.
        /// </summary>
        public Transform Find(string aName)
        {
            Transform tNode = this;
            foreach (string tPart in aName.Split('/'))
            {
                if (tPart.Length == 0)
                {
                    continue;
                }
                Transform tFound = null;
                foreach (Transform tChild in tNode.mChildren)
                {
                    if (tChild.name == tPart)
                    {
                        tFound = tChild;
                        break;
                    }
                }
                if (tFound == null)
                {
                    return null;
                }
                tNode = tFound;
            }
            return tNode;
        }

        public void SetParent(Transform aParent)
        {
            SetParent(aParent, true);
        }

        /// <summary>
        /// Moves this object to the end of aParent's children (null: a scene root). With
        /// aWorldPositionStays the world position, rotation and scale stay; otherwise the local
        /// ones do.
        /// </summary>
        public void SetParent(Transform aParent, bool aWorldPositionStays)
        {
            if (ReferenceEquals(aParent, mParent))
            {
                return;
            }
            for (Transform tNode = aParent; (object)tNode != null; tNode = tNode.mParent)
            {
                if (ReferenceEquals(tNode, this))
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            bool tWasActive = gameObject.activeInHierarchy;
            Vector3 tPosition = position;
            Quaternion tRotation = rotation;
            Vector3 tScale = lossyScale;
            Attach(aParent);
            if (aWorldPositionStays)
            {
                position = tPosition;
                rotation = tRotation;
                localScale = (object)aParent == null ? tScale : Divide(tScale, aParent.lossyScale);
            }
            PlayerLoop.ActivityChanged(gameObject, tWasActive);
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 position
        {
            get
            {
                Vector3 tPoint = mLocalPosition;
                for (Transform tNode = mParent; (object)tNode != null; tNode = tNode.mParent)
                {
                    tPoint = tNode.mLocalRotation * Vector3.Scale(tNode.mLocalScale, tPoint) + tNode.mLocalPosition;
                }
                return tPoint;
            }
            set
            {
                List<Transform> tChain = new List<Transform>();
                for (Transform tNode = mParent; (object)tNode != null; tNode = tNode.mParent)
                {
                    tChain.Add(tNode);
                }
                Vector3 tPoint = value;
                for (int i = tChain.Count - 1; i >= 0; i--)
                {
                    Transform tNode = tChain[i];
                    tPoint = Divide(Quaternion.Inverse(tNode.mLocalRotation) * (tPoint - tNode.mLocalPosition), tNode.mLocalScale);
                }
                mLocalPosition = tPoint;
            }
        }

        public Quaternion rotation
        {
            get
            {
                Quaternion tRotation = mLocalRotation;
                for (Transform tNode = mParent; (object)tNode != null; tNode = tNode.mParent)
                {
                    tRotation = tNode.mLocalRotation * tRotation;
                }
                return tRotation;
            }
            set
            {
                mLocalRotation = (object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
            }
        }

        /// <summary>
        /// The world scale, as far as a scale can be one (rotations between scaled parents are
        /// not accounted for).
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 tScale = mLocalScale;
                for (Transform tNode = mParent; (object)tNode != null; tNode = tNode.mParent)
                {
                    tScale = Vector3.Scale(tNode.mLocalScale, tScale);
                }
                return tScale;
            }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        /// <summary>
        /// Turns the forward axis towards aTarget, the up axis as close to aWorldUp as it can.
        /// </summary>
        public void LookAt(Transform aTarget, Vector3 aWorldUp)
        {
            LookAt(aTarget.position, aWorldUp);
        }

        public void LookAt(Vector3 aWorldPosition, Vector3 aWorldUp)
        {
            Vector3 tDirection = aWorldPosition - position;
            if (tDirection == Vector3.zero)
            {
                return;
            }
            rotation = Quaternion.LookRotation(tDirection, aWorldUp);
        }

        /// <summary>
        /// Moves this node under aParent (or to the scene roots) without any other effect.
        /// </summary>
        internal void Attach(Transform aParent)
        {
            if ((object)mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            else
            {
                PlayerLoop.RemoveRoot(mGameObject);
            }
            mParent = aParent;
            if ((object)aParent != null)
            {
                aParent.mChildren.Add(this);
            }
            else
            {
                PlayerLoop.AddRoot(mGameObject);
            }
        }

        internal static Vector3 Divide(Vector3 aValue, Vector3 aBy)
        {
            return new Vector3(
                aBy.x == 0f ? 0f : aValue.x / aBy.x,
                aBy.y == 0f ? 0f : aValue.y / aBy.y,
                aBy.z == 0f ? 0f : aValue.z / aBy.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
