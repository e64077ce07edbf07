/*
 * Base of the older UI toolkit's screens: Awake runs Initialize, where a screen caches its items
 * before its own Awake goes on; Start is the hook that screens such as the OBB downloader
 * override. The item and exclusive-screen members are completed by the issue on the UI framework.
 */
using UnityEngine;

public class UiInterface : MonoBehaviour
{
    public virtual void Awake()
    {
        Initialize();
    }

    public virtual void Initialize()
    {
    }

    public virtual void Start()
    {
    }

    public UiItem FindItem(string inName)
    {
        Transform t = transform.Find(inName);
        return (t != null) ? t.GetComponent<UiItem>() : null;
    }

    public UiItem FindItemAt(int inIndex)
    {
        return null;
    }

    public int GetNumItems()
    {
        return 0;
    }

    public UiItem GetClickedItem()
    {
        return null;
    }

    public void SetDisabled(bool inDisabled)
    {
    }

    public void SetPosition(float inX, float inY)
    {
    }

    public void SetVisibility(bool inVisible)
    {
        gameObject.SetActive(inVisible);
    }

    public void Show(bool inShow)
    {
        SetVisibility(inShow);
    }

    public static void SetExclusive(UiInterface inUI, Texture2D inMaskTexture)
    {
    }

    public static void SetExclusive(UiInterface inUI, Color inMaskColor)
    {
    }
}
