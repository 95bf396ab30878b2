/*
 * Draws editor gizmos for a flat grid in the XY plane whose lower-left corner sits at the object's
 * position, with helpers for red markers sized to one cell.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawGrid : MonoBehaviour
{
    [Header("格子大小")]
    public float GridLength = 1f;
    [Header("格子数量")]
    public Vector2Int GridNum = Vector2Int.one;

    void OnDrawGizmos_()
    {
        Gizmos.color = Color.gray;
        Vector3 aCenterPos = this.transform.position;
        // The loop bound uses <= because N cells need N+1 lines: GridNum (3,2) with GridLength 1
        // gives four vertical lines, each 2 units tall.
        for (int i = 0; i <= GridNum.x; ++i)
        {
            Vector3 aFrontPos = new Vector3(GridLength * i, 0, 0) + aCenterPos;
            Vector3 aEndPos = new Vector3(GridLength * i, GridLength * GridNum.y, 0) + aCenterPos;
            Gizmos.DrawLine(aFrontPos, aEndPos);
        }

        for (int i = 0; i <= GridNum.y; ++i)
        {
            Vector3 aFrontPos = new Vector3(0, GridLength * i, 0) + aCenterPos;
            Vector3 aEndPos = new Vector3(GridLength * GridNum.x, GridLength * i, 0) + aCenterPos;
            Gizmos.DrawLine(aFrontPos, aEndPos);
        }
    }

    void DrawBlock()
    {
        Gizmos.color = Color.red;
        var aCenter = new Vector3(0.48f, 0.48f, 0);
        var DrawSize = new Vector3(GridLength, GridLength, 0);
        Gizmos.DrawCube(aCenter, DrawSize);
    }

    /// <summary>
    /// aCenter is taken as-is, with no transform offset, and z stays 0.
    /// </summary>
    void DrawRect(Vector2 aCenter)
    {
        Gizmos.color = Color.red;
        var aHalfSize = GridLength / 2;
        var aPos1 = new Vector3(aCenter.x - aHalfSize, aCenter.y + aHalfSize);
        var aPos2 = new Vector3(aCenter.x + aHalfSize, aCenter.y + aHalfSize);
        var aPos3 = new Vector3(aCenter.x - aHalfSize, aCenter.y - aHalfSize);
        var aPos4 = new Vector3(aCenter.x + aHalfSize, aCenter.y - aHalfSize);
        // Joining opposite corners draws the square's two diagonals, so the marker is an X one
        // cell wide.
        Gizmos.DrawLine(aPos1, aPos4);
        Gizmos.DrawLine(aPos2, aPos3);
    }
}
