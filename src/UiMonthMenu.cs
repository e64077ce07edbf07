/*
 * The month drop-down of a birth date: DateMenu fills it with the twelve months in order, so the
 * place of the item picked gives the month.
 */
public class UiMonthMenu : KAUIDropDown
{
    public LocaleString _DefaultText = new LocaleString("Month");

    // 1 to 12, or 0 while no month is picked.
    public int GetCurrentMonth()
    {
        return GetSelectedItemIndex() + 1;
    }
}
