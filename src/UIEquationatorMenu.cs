using UnityEngine;

public class UiEquationatorMenu : KAUIMenu
{
    //ref to UiEquationator for sending back to when item is click
    private UiEquationator mEquationator;


    protected override void Start()
    {
        base.Start();
        GetEquationator();
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);

        if (mEquationator == null)
        {
            //attempt to find UiEquationator if needed
            GetEquationator();
        }
        //mouse release over Equationator Menu so pass info to UIEquationator
        int slotNum = FindItemIndex(inWidget.GetParentItem());
        mEquationator.SelectedEquation(slotNum);
        UtDebug.Log("equationNum = " + slotNum + "widget clicked = " + inWidget.name + "parent = " + inWidget.GetParentItem());
    }


    public void PopulateEquationatorItems(int count)
    {
        ClearItems();

        for (int i = 0; i < count; i++)
        {
            //create items in list
            KAWidget item = CreateWidget(_Template.name);
            item.SetVisibility(false);//until text is set
        }
    }

    public void DoSlideIn()
    {
        SlideTo(_SlideOutPosition, _SlideInPosition, _SlideDuration);
    }

    //method for finding quick reference to UIEquationator
    private void GetEquationator()
    {
        GameObject top = transform.root.gameObject;
        mEquationator = top.GetComponentInChildren<UiEquationator>();
    }
}
