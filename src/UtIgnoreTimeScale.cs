// The real time of the last frame, whatever Time.timeScale is (a paused game still counts it).
using UnityEngine;

public static class UtIgnoreTimeScale
{
    private static int mFrame = -1;
    private static float mLastTime = 0.0f;
    private static float mDelta = 0.0f;

    // Between reads in following frames, the real time that passed; after a gap, one fixed step.
    public static float pRealTimeDelta
    {
        get
        {
            if (Time.frameCount != mFrame)
            {
                mDelta = (mFrame == Time.frameCount - 1) ? Time.realtimeSinceStartup - mLastTime : Time.fixedDeltaTime;
                mFrame = Time.frameCount;
                mLastTime = Time.realtimeSinceStartup;
            }
            return mDelta;
        }
    }
}
