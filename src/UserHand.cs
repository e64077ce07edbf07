// Remembers where the pointer was over the frames of one press (UpdateTouch each frame, newest first).
using System.Collections.Generic;
using UnityEngine;

public class UserHand
{
    private const int MAX_POSITIONS = 10;
    private List<Vector2> mPositions = new List<Vector2>();

    public void UpdateTouch()
    {
        if (Input.GetMouseButtonDown(0))
            mPositions.Clear();
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            mPositions.Insert(0, Input.mousePosition);
        if (mPositions.Count > MAX_POSITIONS)
            mPositions.RemoveAt(MAX_POSITIONS);
    }

    // The mean move per frame over inCount frames, starting inStart frames back.
    public Vector2 GetAvgDisplacements(int inStart, int inCount)
    {
        Vector2 sum = Vector2.zero;
        int count = 0;
        for (int i = inStart; i < inStart + inCount && i + 1 < mPositions.Count; i++, count++)
            sum += mPositions[i] - mPositions[i + 1];
        return (count > 0) ? sum / count : Vector2.zero;
    }
}
