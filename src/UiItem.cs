/*
 * An item of an older-toolkit screen (UiInterface above it): the engine's OnClick on its object goes
 * to that screen while the item is enabled and interactive. SetVisibility shows or hides (activates)
 * its object.
 */
using UnityEngine;

public class UiItem : MonoBehaviour
{
    public UiItemInfo mItemInfo = new UiItemInfo();

    private bool mDisabled = false;
    private bool mInteractive = true;

    void OnClick()
    {
        if (mDisabled || !mInteractive)
            return;
        for (Transform t = transform; t != null; t = t.parent)
        {
            UiInterface ui = t.GetComponent<UiInterface>();
            if (ui != null)
            {
                ui.OnItemClicked(this);
                return;
            }
        }
    }

    public string GetName()
    {
        return name;
    }

    public void SetBlendColor(Color inColor)
    {
        UISlicedSprite[] sprites = GetComponentsInChildren<UISlicedSprite>(true);
        if (sprites.Length > 0)
            sprites[0].color = inColor;
    }

    public void SetDisabled(bool inDisabled)
    {
        mDisabled = inDisabled;
    }

    public void SetInteractive(bool inInteractive)
    {
        mInteractive = inInteractive;
    }

    public void SetPosition(float inX, float inY)
    {
        transform.localPosition = new Vector3(inX, inY, transform.localPosition.z);
    }

    public void SetTexture(Texture inTexture)
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        if (renderers.Length > 0)
            renderers[0].material.mainTexture = inTexture;
    }

    public void SetVisibility(bool inVisible)
    {
        gameObject.SetActive(inVisible);
    }
}
