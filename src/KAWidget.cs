/*
 * A widget of a KA UI screen. The engine's OnClick/OnPress on its object go to the nearest KAUI
 * above it (see KAUI). SetVisibility sets its own shown flag (GetVisibility) and puts its object on
 * screen (active) by it: a screen's own widget only while its KAUI is shown too, else it waits for
 * the KAUI to show it; a widget inside another widget goes with that one. SetText writes its
 * UiLib.UILabel, its own or else the first one below it. Positions are local to its parent;
 * MoveTo glides there and then calls EndMoveTo on its KAUI.
 */
using UiLib;
using UnityEngine;

public class KAWidget : MonoBehaviour
{
    private KAUIState mState = KAUIState.INTERACTIVE;
    private KAWidgetUserData mUserData = null;
    private Vector3 mMoveFrom;
    private Vector3 mMoveTo;
    private float mMoveDuration;
    private float mMoveTime = -1.0f;
    private bool mWaiting = false;

    public UISlicedSprite pBackground
    {
        get { return FindBelow<UISlicedSprite>(); }
    }

    // Its own component of that kind, else the first one below it, hidden ones too.
    private T FindBelow<T>() where T : Component
    {
        T[] found = GetComponentsInChildren<T>(true);
        return (found.Length > 0) ? found[0] : null;
    }

    // The screen that input on this widget goes to while it takes input, else null.
    protected KAUI GetInputUI(bool inClick)
    {
        if (!GetVisibility() || mState != KAUIState.INTERACTIVE)
            return null;
        KAUI ui = GetUI();
        return (ui != null && ui.AcceptsInput(this, inClick)) ? ui : null;
    }

    protected virtual void OnClick()
    {
        KAUI ui = GetInputUI(true);
        if (ui != null)
            ui.OnClick(this);
    }

    void OnPress(bool inPressed)
    {
        KAUI ui = GetInputUI(false);
        if (ui != null)
            ui.OnPress(this, inPressed);
    }

    protected virtual void Update()
    {
        if (mMoveTime < 0.0f)
            return;
        mMoveTime += Time.deltaTime;
        if (mMoveTime < mMoveDuration)
        {
            transform.localPosition = Vector3.Lerp(mMoveFrom, mMoveTo, mMoveTime / mMoveDuration);
            return;
        }
        transform.localPosition = mMoveTo;
        mMoveTime = -1.0f;
        KAUI ui = GetUI();
        if (ui != null)
            ui.EndMoveTo(this);
    }

    private KAUI GetUI()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            KAUI ui = t.GetComponent<KAUI>();
            if (ui != null)
                return ui;
        }
        return null;
    }

    internal static KAWidget FindWidget(Transform inParent, string inName)
    {
        foreach (Transform t in inParent)
        {
            KAWidget widget = t.GetComponent<KAWidget>();
            if (widget != null && t.name == inName)
                return widget;
            widget = FindWidget(t, inName);
            if (widget != null)
                return widget;
        }
        return null;
    }

    private static Camera GetUICamera()
    {
        return (KAUIManager.pInstance != null && KAUIManager.pInstance.camera != null) ? KAUIManager.pInstance.camera : Camera.main;
    }

    public KAWidget FindChildItem(string inName)
    {
        return FindWidget(transform, inName);
    }

    public KAWidget GetParentItem()
    {
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            KAWidget widget = t.GetComponent<KAWidget>();
            if (widget != null)
                return widget;
        }
        return null;
    }

    public UILabel GetLabel()
    {
        return FindBelow<UILabel>();
    }

    public string GetText()
    {
        UILabel label = GetLabel();
        return (label != null) ? label.text : null;
    }

    public void SetText(string inText)
    {
        UILabel label = GetLabel();
        if (label != null)
            label.text = inText;
    }

    public void SetTextByID(int inID, string inText)
    {
        SetText(StringTable.GetStringData(inID, inText));
    }

    public void SetVisibility(bool inVisible)
    {
        KAUI ui = GetUI();
        bool onScreen = inVisible && (ui == null || ui.LetsShow(this));
        // Shown but kept off screen until its KAUI is shown.
        mWaiting = inVisible && !onScreen;
        gameObject.SetActive(onScreen);
    }

    public bool GetVisibility()
    {
        return gameObject.activeSelf || mWaiting;
    }

    public void SetState(KAUIState inState)
    {
        mState = inState;
    }

    public KAUIState GetState()
    {
        return mState;
    }

    public void SetUserData(KAWidgetUserData inUserData)
    {
        mUserData = inUserData;
    }

    public KAWidgetUserData GetUserData()
    {
        return mUserData;
    }

    public Vector3 GetPosition()
    {
        return transform.localPosition;
    }

    public void SetPosition(Vector3 inPosition)
    {
        transform.localPosition = inPosition;
    }

    public void SetPosition(float inX, float inY)
    {
        transform.localPosition = new Vector3(inX, inY, transform.localPosition.z);
    }

    public Vector3 GetWorldPosition()
    {
        return transform.position;
    }

    public Vector3 GetScreenPosition()
    {
        return GetUICamera().WorldToScreenPoint(transform.position);
    }

    public void SetToScreenPosition(Vector3 inScreenPos)
    {
        Vector3 position = GetUICamera().ScreenToWorldPoint(inScreenPos);
        position.z = transform.position.z;
        transform.position = position;
    }

    public void MoveTo(Vector3 inTo, float inDuration)
    {
        MoveTo(transform.localPosition, inTo, inDuration);
    }

    public void MoveTo(Vector3 inFrom, Vector3 inTo, float inDuration)
    {
        transform.localPosition = inFrom;
        mMoveFrom = inFrom;
        mMoveTo = inTo;
        mMoveDuration = inDuration;
        mMoveTime = 0.0f;
    }

    // Nothing is drawn, so a blend lands on its end colour at once.
    public void ColorBlendTo(Color inFrom, Color inTo, float inDuration)
    {
        UISlicedSprite background = pBackground;
        if (background != null)
            background.color = inTo;
    }

    public void PlayAnim(string inName, int inLoopCount)
    {
        Animation anim = FindBelow<Animation>();
        if (anim != null)
            anim.Play(inName);
    }

    // Sprites are art, which the stand-in engine does not draw.
    public void SetSprite(string inSprite)
    {
    }

    public void SetTexture(Texture inTexture)
    {
        SetTexture(inTexture, false);
    }

    public void SetTexture(Texture inTexture, bool inPixelPerfect)
    {
        Renderer r = FindBelow<Renderer>();
        if (r != null)
            r.material.mainTexture = inTexture;
    }
}
