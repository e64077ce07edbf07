/*
 * Turns the engine's mouse/touch input into gestures for its listeners (lowest priority number
 * first): a press is OnTouch, moving while pressed is OnDrag, the release is OnDragEnd after a
 * drag and OnTap without one. Its frame hook is kept across level loads.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TouchManager
{
    private class Hook : MonoBehaviour
    {
        void Update()
        {
            TouchManager.Update();
        }
    }

    private static List<KeyValuePair<int, ITouchCallback>> mListeners = new List<KeyValuePair<int, ITouchCallback>>();
    private static GameObject mHook = null;
    private static bool mDragging = false;
    private static Vector2 mLastPosition;

    public static void AddListener(ITouchCallback inListener, int inPriority)
    {
        RemoveListener(inListener);
        int index = mListeners.FindIndex(l => l.Key > inPriority);
        mListeners.Insert(index < 0 ? mListeners.Count : index, new KeyValuePair<int, ITouchCallback>(inPriority, inListener));
        if (mHook == null)
            Object.DontDestroyOnLoad(mHook = new GameObject("TouchManager", typeof(Hook)));
    }

    public static void RemoveListener(ITouchCallback inListener)
    {
        mListeners.RemoveAll(l => l.Value == inListener);
    }

    private static void Update()
    {
        // Listeners destroyed with their scene are dropped.
        mListeners.RemoveAll(l => l.Value is Object && (Object)l.Value == null);
        Vector2 position = Input.mousePosition;
        List<ITouchCallback> listeners = mListeners.ConvertAll(l => l.Value);
        if (Input.GetMouseButtonDown(0))
        {
            mDragging = false;
            mLastPosition = position;
            listeners.ForEach(l => l.OnTouch());
        }
        else if (Input.GetMouseButton(0) && position != mLastPosition)
        {
            mDragging = true;
            listeners.ForEach(l => l.OnDrag(position, mLastPosition, 0));
            mLastPosition = position;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mDragging)
                listeners.ForEach(l => l.OnDragEnd(position, 0));
            else
                listeners.ForEach(l => l.OnTap(0, position));
            mDragging = false;
        }
    }
}
