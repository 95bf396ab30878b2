/*
 * Turns the object every frame so its forward axis points at TargetCamera, using the camera's up
 * vector in Free mode; in LockYAxis mode it turns only about world up. Nothing moves while no
 * camera is set.
 */
using UnityEngine;


namespace TFramework
{
    /*
     * 告示牌组件，使UI永远面朝主相机
     */
    public class TUIBillboard : MonoBehaviour
    {
        public enum BillBoardType
        {
            Free,
            LockYAxis,
        }


        public BillBoardType    Type            = BillBoardType.Free;
        public Camera           TargetCamera;


        void Update()
        {
            if (TargetCamera == null)
                return;

            if (Type == BillBoardType.Free)
            {
                gameObject.transform.LookAt(TargetCamera.transform, TargetCamera.transform.up);
            }
            else if (Type == BillBoardType.LockYAxis)
            {
                // The camera is looked at from the object's own height, so the object turns only
                // about the vertical axis.
                Vector3 tTarget = TargetCamera.transform.position;
                tTarget.y = gameObject.transform.position.y;
                gameObject.transform.LookAt(tTarget, Vector3.up);
            }
        }
    }
}
