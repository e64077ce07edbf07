/*
 * Base of the older UI toolkit's screens: Awake lists the screen's items (the UiItems below it,
 * hidden ones too) and runs Initialize, where a screen caches its items before its own Awake goes
 * on; Start is the hook that screens such as the OBB downloader override. An item's OnClick goes to
 * ProcessClicked while the item is enabled and interactive, the screen is not disabled and no
 * other screen of this toolkit is exclusive (SetExclusive; null clears it).
 */
using System.Collections.Generic;
using UnityEngine;

public class UiInterface : MonoBehaviour
{
    private static UiInterface mExclusiveUI = null;

    private List<UiItem> mItems = new List<UiItem>();
    private UiItem mClickedItem = null;
    private bool mDisabled = false;

    public virtual void Awake()
    {
        mItems.AddRange(GetComponentsInChildren<UiItem>(true));
        Initialize();
    }

    public virtual void Initialize()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void ProcessClicked(UiItem inItem)
    {
    }

    internal void OnItemClicked(UiItem inItem)
    {
        if (mDisabled || (mExclusiveUI != null && mExclusiveUI != this))
            return;
        mClickedItem = inItem;
        ProcessClicked(inItem);
    }

    public UiItem FindItem(string inName)
    {
        return mItems.Find(item => item != null && item.name == inName);
    }

    public UiItem FindItemAt(int inIndex)
    {
        return (inIndex >= 0 && inIndex < mItems.Count) ? mItems[inIndex] : null;
    }

    public int GetNumItems()
    {
        return mItems.Count;
    }

    public UiItem GetClickedItem()
    {
        return mClickedItem;
    }

    public void SetDisabled(bool inDisabled)
    {
        mDisabled = inDisabled;
    }

    public void SetPosition(float inX, float inY)
    {
        transform.localPosition = new Vector3(inX, inY, transform.localPosition.z);
    }

    public void SetVisibility(bool inVisible)
    {
        gameObject.SetActive(inVisible);
    }

    public void Show(bool inShow)
    {
        SetVisibility(inShow);
    }

    // The mask only dims what lies behind; input is shut out the same way with or without it.
    public static void SetExclusive(UiInterface inUI, Texture2D inMaskTexture)
    {
        mExclusiveUI = inUI;
    }

    public static void SetExclusive(UiInterface inUI, Color inMaskColor)
    {
        mExclusiveUI = inUI;
    }
}
