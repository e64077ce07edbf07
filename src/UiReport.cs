/*
 * Report screen wrapper that shows and hides its UiReportMenu along with itself. On BtnClose it
 * hides both and shows ObjRefManager's _UiParents again.
 */
using UnityEngine;

public class UiReport : KAUI
{

    public UiReportMenu _Menu;

    
    protected override void Start()
    {
        base.Start();
    }

    public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        _Menu.SetVisibility(inVisible);
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        if (inWidget.name == "BtnClose")
        {
            this.SetVisibility(false);
            ObjRefManager.pInstance._UiParents.SetVisibility(true);
        }
        
    }
}
