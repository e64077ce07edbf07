/*
 * A list of widgets made from its _Template (CreateWidget clones the template beside it, shown,
 * under the given name; on screen while the menu and the KAUI holding it are shown). A click on an
 * item, or on a widget inside one, selects that item before the subclass hears of it. All items
 * lie on one page: nothing is laid out to overflow one.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void KAUIMenuPageChange(int inPageNumber);

public class KAUIMenu : KAUI
{
    public bool _ResetItemsOnVisibility;
    public float _SlideDuration;
    public Vector3 _SlideInPosition;
    public Vector3 _SlideOutPosition;
    public KAWidget _Template;
    public KAUIMenuPageChange onPageChange;

    protected BoxCollider mSwipeCollider;

    private KAWidget mSelectedItem = null;
    private int mCurrentPage = 0;
    private Vector3 mSlideFrom;
    private Vector3 mSlideTo;
    private float mSlideDuration;
    private float mSlideTime = -1.0f;

    protected override void Awake()
    {
        base.Awake();
        // The template is no item, and a menu shows whatever items it is given.
        mItemInfo.Remove(_Template);
        if (_Template != null)
            _Template.SetVisibility(false);
        mVisible = true;
        mSwipeCollider = GetComponent<BoxCollider>();
    }

    protected override void Update()
    {
        base.Update();
        if (mSlideTime < 0.0f)
            return;
        mSlideTime += Time.deltaTime;
        bool done = mSlideTime >= mSlideDuration;
        transform.localPosition = done ? mSlideTo : Vector3.Lerp(mSlideFrom, mSlideTo, mSlideTime / mSlideDuration);
        if (done)
            mSlideTime = -1.0f;
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        KAWidget item = GetItemOf(inWidget);
        if (item != null)
            SetSelectedItem(item);
    }

    // The item that is this widget or holds it, else null.
    protected KAWidget GetItemOf(KAWidget inWidget)
    {
        KAWidget item = inWidget;
        while (item != null && !mItemInfo.Contains(item))
            item = item.GetParentItem();
        return item;
    }

    public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        if (_ResetItemsOnVisibility && inVisible)
            ResetScrollBar();
    }

    public KAWidget CreateWidget(string inTemplateName)
    {
        GameObject go = (GameObject)Instantiate(_Template.gameObject);
        go.name = inTemplateName;
        go.transform.SetParent(_Template.transform.parent, false);
        KAWidget widget = go.GetComponent<KAWidget>();
        mItemInfo.Add(widget);
        widget.SetVisibility(true);
        return widget;
    }

    public void ClearItems()
    {
        foreach (KAWidget widget in mItemInfo)
        {
            if (widget == null)
                continue;
            // Off the menu at once, so that nothing finds it before it is gone at the frame's end.
            widget.gameObject.SetActive(false);
            widget.transform.parent = null;
            Destroy(widget.gameObject);
        }
        mItemInfo.Clear();
        mSelectedItem = null;
        mCurrentPage = 0;
    }

    public List<KAWidget> GetItems()
    {
        return mItemInfo;
    }

    public int GetNumItems()
    {
        return mItemInfo.Count;
    }

    public int FindItemIndex(KAWidget inWidget)
    {
        return mItemInfo.IndexOf(inWidget);
    }

    public KAWidget FindLastItem()
    {
        return (mItemInfo.Count > 0) ? mItemInfo[mItemInfo.Count - 1] : null;
    }

    public KAWidget GetSelectedItem()
    {
        return mSelectedItem;
    }

    public int GetSelectedItemIndex()
    {
        return (mSelectedItem != null) ? mItemInfo.IndexOf(mSelectedItem) : -1;
    }

    public void SetSelectedItem(KAWidget inWidget)
    {
        mSelectedItem = inWidget;
    }

    public int GetPageCount()
    {
        return (mItemInfo.Count > 0) ? 1 : 0;
    }

    public void GoToPage(int inPage)
    {
        mCurrentPage = System.Math.Max(0, System.Math.Min(inPage, GetPageCount() - 1));
        if (onPageChange != null)
            onPageChange(mCurrentPage);
    }

    public void ResetScrollBar()
    {
        mCurrentPage = 0;
    }

    public void SlideTo(Vector3 inFrom, Vector3 inTo, float inDuration)
    {
        transform.localPosition = inFrom;
        mSlideFrom = inFrom;
        mSlideTo = inTo;
        mSlideDuration = inDuration;
        mSlideTime = 0.0f;
    }
}
