/*
 * The credits roll: while shown it scrolls up for SCROLL_TIME seconds (a click on it ends it
 * early), then hides and sends EndScroll to _MessageObject. Showing it again starts it over.
 */
using UnityEngine;

public class KAUiCreditsScroll : KAUI
{
    public GameObject _MessageObject;

    private const float SCROLL_TIME = 10.0f;
    private const float SCROLL_SPEED = 40.0f;
    private float mScrollTime = 0.0f;
    private Vector3 mStartPosition;

    protected override void Awake()
    {
        base.Awake();
        mStartPosition = transform.localPosition;
    }

    protected override void Update()
    {
        base.Update();
        if (!GetVisibility())
            return;
        mScrollTime += Time.deltaTime;
        transform.localPosition += Vector3.up * SCROLL_SPEED * Time.deltaTime;
        if (mScrollTime >= SCROLL_TIME)
            EndScroll();
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        EndScroll();
    }

    public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        mScrollTime = 0.0f;
        transform.localPosition = mStartPosition;
    }

    private void EndScroll()
    {
        SetVisibility(false);
        if (_MessageObject != null)
            _MessageObject.SendMessage("EndScroll", SendMessageOptions.DontRequireReceiver);
    }
}
