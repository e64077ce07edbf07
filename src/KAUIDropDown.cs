/*
 * A menu that opens and closes (UpdateState); its items and _BackgroundObject show with it.
 * Picking an item selects it, tells onItemSelected and closes the list.
 */
using UnityEngine;

public delegate void KAUIDropDownItemSelected(KAWidget inWidget, KAUIDropDown inDropDown);

public class KAUIDropDown : KAUIMenu
{
    public GameObject _BackgroundObject;
    public UIGrid _DefaultGrid;
    public KAUIDropDownItemSelected onItemSelected;

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        KAWidget item = GetItemOf(inWidget);
        if (item == null)
            return;
        if (onItemSelected != null)
            onItemSelected(item, this);
        UpdateState(false);
    }

    public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        if (_BackgroundObject != null)
            _BackgroundObject.SetActive(inVisible);
    }

    public void UpdateState(bool inShow)
    {
        SetVisibility(inShow);
    }
}
