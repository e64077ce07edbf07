// An older-toolkit button that is up or down; the screen sets its state (SetStateUp) on a click.
public class UiToggleButton : UiItem
{
    private bool mUp = true;

    public bool IsUp()
    {
        return mUp;
    }

    public void SetStateUp(bool inUp)
    {
        mUp = inUp;
    }
}
