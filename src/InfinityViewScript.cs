/*
 * Moves a cursor transform endlessly through a fixed loop of local XY points, tracing a
 * figure-eight swipe hint. Enabling starts the stepping coroutine at the first point and disabling
 * stops it, so every re-enable restarts the path from the beginning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//8字形手势滑动
public class InfinityViewScript : MonoBehaviour
{
    public Transform handCursor;
    /// <summary>
    /// Each row is an (x, y) local position on the cursor's parent; after the last row the path
    /// wraps back to the first.
    /// </summary>
    private float[,] handMovePoints = new float[,]{
        {35,-35 },
        {55,0 },
        {82,12 },
        {116,-5 },
        {126,-32 },
        {124,-63 },
        {89,-80 },  //to center list
        {54,-68 },
        {35,-35 }, //to right list
        {14,-6 },
        {-27,15 },
        {-55,5 },
        {-68,-32 },
        {-65,-65 },
        {-25,-90 },
    };

    void OnEnable()
    {
        StartCoroutine(HandMove());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator HandMove()
    {
        int i = 0;
        while (true) {
            handCursor.localPosition = new Vector3(handMovePoints[i, 0], handMovePoints[i, 1], 0);
            yield return new WaitForSeconds(0.05f);

            float[] centerPos = { handMovePoints[i, 0], handMovePoints[i, 1] };
            ++i;
            // The modulo wraps the index, so the final point (-25,-90) leads back to (35,-35).
            i %= handMovePoints.GetLength(0);
            // The cursor also stops halfway to the next point, e.g. (35,-35) to (55,0) gives
            // (45,-17.5), so each segment shows three positions over 0.09 seconds.
            centerPos[0] = (centerPos[0] + handMovePoints[i, 0]) * 0.5f;
            centerPos[1] = (centerPos[1] + handMovePoints[i, 1]) * 0.5f;
            handCursor.localPosition = new Vector3(centerPos[0], centerPos[1], 0);
            yield return new WaitForSeconds(0.02f);

            handCursor.localPosition = new Vector3(handMovePoints[i, 0], handMovePoints[i, 1], 0);
            yield return new WaitForSeconds(0.02f);
        }
    }
}
