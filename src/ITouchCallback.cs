using UnityEngine;

// What TouchManager tells its listeners about the pointer (finger 0).
public interface ITouchCallback
{
    void OnTouch();
    void OnDrag(Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID);
    void OnDragEnd(Vector2 inVecPosition, int inFingerID);
    void OnTap(int inFingerId, Vector2 inVecPosition);
}
