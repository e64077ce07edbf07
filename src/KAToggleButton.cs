// A button that is checked or not; a click that gets through flips it before the screen hears of it.
public class KAToggleButton : KAWidget
{
    private bool mChecked = false;

    protected override void OnClick()
    {
        if (GetInputUI(false) != null)
            mChecked = !mChecked;
        base.OnClick();
    }

    public bool IsChecked()
    {
        return mChecked;
    }

    public void SetChecked(bool inChecked)
    {
        mChecked = inChecked;
    }
}
