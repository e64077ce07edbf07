/*
 * Plays a short character message. SetVisible stores a completion callback, places _WSkipper at
 * _SkipperStart and hides its chat bubble. Update then steps through eSteps: the character slides
 * to _SkipperEnd over _TimeForLerp seconds, waits 0.2 seconds, shows _Msg in the bubble, and then
 * stays idle. The skip button, which can be pressed at any stage, hides the UI, runs the callback
 * if one was given, and destroys the object.
 */
using UnityEngine;

public class UiPenguinMessage : KAUI
{
    public KAWidget _WSkipper;

    public KAWidget _SkipButton;

    public Vector3 _SkipperStart;

    public Vector3 _SkipperEnd;

    public float _TimeForLerp;

    /// <summary>
    /// mCurrTime is shared by the slide and the wait. It is reset to 0 at each step change but not
    /// in SetVisible.
    /// </summary>
    private float mCurrTime;

    public string _Msg;

    public delegate void OnMessageComplete();
    /// <summary>
    /// The callback is optional; a null callback is skipped when the message is dismissed.
    /// </summary>
    private OnMessageComplete mCallback;

    public enum eSteps
    {
        PENGUIN_LERP,
        PENGUIN_WAIT,
        PENGUIN_SHOWTEXT,
        PENGUIN_COMPLETE
    }

    private eSteps mSteps;

    public void SetVisible(OnMessageComplete callback)
    {
        mCallback = callback;
        SetVisibility(true);
        mSteps = eSteps.PENGUIN_LERP;
        _WSkipper.SetPosition(_SkipperStart);
        _SkipButton.SetVisibility(true);
        _WSkipper.SetVisibility(true);
        _WSkipper.FindChildItem("RSkipper2Chat").SetVisibility(false);
    }

    
    protected override void Start()
    {
        base.Start();

    }

    
    protected override void Update()
    {
        base.Update();
        switch (mSteps)
        {
            case eSteps.PENGUIN_LERP:
                mCurrTime += Time.deltaTime;
                // If _TimeForLerp is 0, the first frame already exceeds it, so the character snaps
                // to the end and the division below is never reached.
                if (mCurrTime > _TimeForLerp)
                {
                    _WSkipper.SetPosition(_SkipperEnd);
                    mCurrTime = 0;
                    // Adding 1 advances to the next eSteps member in declaration order.
                    mSteps += 1;
                }
                else
                {
                    // With _TimeForLerp 0.5 and mCurrTime 0.25, the fraction is 0.5, which puts
                    // the character halfway along the path.
                    _WSkipper.SetPosition(Vector3.Lerp(_SkipperStart, _SkipperEnd, mCurrTime / _TimeForLerp));
                }
                break;
            case eSteps.PENGUIN_WAIT:
                mCurrTime += Time.deltaTime;
                if (mCurrTime > 0.2f)
                {
                    mCurrTime = 0;
                    mSteps += 1;
                }
                break;
            case eSteps.PENGUIN_SHOWTEXT:
                KAWidget chatBubble = _WSkipper.FindChildItem("RSkipper2Chat");
                chatBubble.SetText(_Msg);

                chatBubble.SetVisibility(true);
                // The text step runs for one frame only before moving to the idle PENGUIN_COMPLETE
                // state.
                mSteps += 1;
                break;
            case eSteps.PENGUIN_COMPLETE:
                break;

        }

    }

    
    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        if (inWidget == _SkipButton)
        {
            SetVisibility(false);
            if (mCallback != null)
            {
                mCallback();
            }
            // The callback runs before the object is destroyed, so it still sees this UI, now
            // hidden.
            Destroy(gameObject);
        }
        
    }
}
