/*
 * Year drop-down with a year count and a localized default label.
 */
using UnityEngine;

public class UiYearMenu : KAUIDropDown
{
    public int _NumOfYears = 20;

    public LocaleString _DefaultText = new LocaleString("Year");
}
