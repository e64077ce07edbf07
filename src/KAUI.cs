/*
 * A screen of the KA UI: the component on a screen's root object. Its widgets are the KAWidgets
 * below it (not inside another widget or KAUI); FindItem finds any widget below it by name, hidden
 * ones too. SetVisibility sets the screen's own shown flag and puts its widgets on or off screen by
 * theirs (see KAWidget): a widget is on screen while it and its KAUI are shown, and a KAUI is shown
 * while its flag is set and the KAUI holding it is shown (the KAUI it lies in, not inside a widget,
 * or the one listing it in _MenuList). The root object stays active, so the screen keeps getting
 * messages. A screen whose widgets all start hidden starts hidden, with its widgets shown for when
 * it is shown. A widget hands OnClick/OnPress to its KAUI only while the widget and the KAUI are
 * visible and INTERACTIVE and no exclusive KAUI other than this one (or one holding it) is open.
 * SetExclusive stacks exclusive screens; RemoveExclusive gives input back to the one below.
 */
using System.Collections.Generic;
using UnityEngine;

public class KAUI : MonoBehaviour
{
    public static KAUI _GlobalExclusiveUI = null;
    public KAUIMenu[] _MenuList = new KAUIMenu[0];

    private static List<KAUI> mExclusiveList = new List<KAUI>();

    protected List<KAWidget> mItemInfo = new List<KAWidget>();
    protected bool mVisible = true;
    private List<KAUI> mHeldUIs = new List<KAUI>();
    private KAUI mHolder = null;
    private KAUIState mState = KAUIState.INTERACTIVE;
    private KAWidget mClickedItem = null;

    protected virtual void Awake()
    {
        AddItems(transform);
        mHeldUIs.AddRange(_MenuList);
        foreach (KAUI ui in mHeldUIs)
        {
            if (ui != null)
                ui.mHolder = this;
        }
        // A screen whose widgets all start hidden starts hidden.
        mVisible = mItemInfo.Count == 0 || mItemInfo.Exists(w => w.gameObject.activeSelf);
        if (!mVisible)
            mItemInfo.ForEach(w => w.SetVisibility(true));
    }

    private void AddItems(Transform inParent)
    {
        foreach (Transform t in inParent)
        {
            KAWidget widget = t.GetComponent<KAWidget>();
            KAUI ui = t.GetComponent<KAUI>();
            if (widget != null)
                mItemInfo.Add(widget);
            else if (ui != null)
                mHeldUIs.Add(ui);
            else
                AddItems(t);
        }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public virtual void OnClick(KAWidget inWidget)
    {
    }

    public virtual void OnPress(KAWidget inWidget, bool inPressed)
    {
    }

    public virtual void EndMoveTo(KAWidget inWidget)
    {
    }

    public virtual void SetVisibility(bool inVisible)
    {
        mVisible = inVisible;
        ShowItems();
    }

    // Puts its widgets, and those of the KAUIs it holds, on or off screen by their own flags.
    private void ShowItems()
    {
        foreach (KAWidget widget in mItemInfo)
        {
            if (widget != null)
                widget.SetVisibility(widget.GetVisibility());
        }
        foreach (KAUI ui in mHeldUIs)
        {
            if (ui != null)
                ui.ShowItems();
        }
    }

    // Whether this widget may be on screen: a widget inside another goes with that one.
    internal bool LetsShow(KAWidget inWidget)
    {
        return !mItemInfo.Contains(inWidget) || IsShown();
    }

    // Its flag is set and so is every holder's above it.
    private bool IsShown()
    {
        return mVisible && (mHolder == null || mHolder.IsShown());
    }

    public bool GetVisibility()
    {
        return mVisible;
    }

    public void SetState(KAUIState inState)
    {
        mState = inState;
    }

    public KAUIState GetState()
    {
        return mState;
    }

    public KAWidget FindItem(string inName)
    {
        return KAWidget.FindWidget(transform, inName);
    }

    public KAWidget FindItemAt(int inIndex)
    {
        return (inIndex >= 0 && inIndex < mItemInfo.Count) ? mItemInfo[inIndex] : null;
    }

    public int GetItemCount()
    {
        return mItemInfo.Count;
    }

    public KAWidget GetClickedItem()
    {
        return mClickedItem;
    }

    // Screens without slide positions show and hide in place (SetVisibility).
    public void SlideIn()
    {
    }

    public void SlideOut()
    {
    }

    public static void SetExclusive(KAUI inUI)
    {
        if (inUI == null)
            mExclusiveList.Clear();
        else
        {
            mExclusiveList.RemoveAll(ui => ui == null || ReferenceEquals(ui, inUI));
            mExclusiveList.Add(inUI);
        }
        UpdateExclusive();
    }

    // The mask only dims what lies behind; input is shut out the same way with or without it.
    public static void SetExclusive(KAUI inUI, Color inMaskColor)
    {
        SetExclusive(inUI);
    }

    public static void SetExclusive(KAUI inUI, Texture2D inMaskTexture)
    {
        SetExclusive(inUI);
    }

    public static void RemoveExclusive(KAUI inUI)
    {
        mExclusiveList.RemoveAll(ui => ui == null || ReferenceEquals(ui, inUI));
        UpdateExclusive();
    }

    private static KAUI UpdateExclusive()
    {
        mExclusiveList.RemoveAll(ui => ui == null);
        _GlobalExclusiveUI = mExclusiveList.Count > 0 ? mExclusiveList[mExclusiveList.Count - 1] : null;
        return _GlobalExclusiveUI;
    }

    // Whether input on this widget of this screen gets through; a clicked widget is remembered.
    internal bool AcceptsInput(KAWidget inWidget, bool inClick)
    {
        if (!mVisible || mState != KAUIState.INTERACTIVE)
            return false;
        KAUI exclusive = UpdateExclusive();
        if (exclusive != null && exclusive != this && System.Array.IndexOf(exclusive._MenuList, this) < 0)
        {
            Transform t = inWidget.transform;
            while (t != null && t != exclusive.transform)
                t = t.parent;
            if (t == null)
                return false;
        }
        if (inClick)
            mClickedItem = inWidget;
        return true;
    }
}
