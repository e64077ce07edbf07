/*
 * The birth date drop-downs of a screen: it fills the year menu (this year and the years before it),
 * the month menu and the date menu, and writes each pick into the screen's TxtYear, TxtMonth or
 * TxtDay. OnDateChange gives the date menu the days of the month picked and selects the date (the
 * month's last day when the date is past it).
 */
using System;
using System.Globalization;

public class DateMenu
{
    private KAUI mUI;
    private UiDateMenu mDateMenu;
    private string mDateTemplate;

    public DateMenu(KAUI inUI, UiYearMenu inYearMenu, UiMonthMenu inMonthMenu, UiDateMenu inDateMenu, string inYearTemplate, string inMonthTemplate, string inDateTemplate, int inNumOfYears)
    {
        mUI = inUI;
        mDateMenu = inDateMenu;
        mDateTemplate = inDateTemplate;

        for (int i = 0; i < inNumOfYears; i++)
        {
            inYearMenu.CreateWidget(inYearTemplate).SetText((DateTime.Now.Year - i).ToString());
        }
        for (int i = 1; i <= 12; i++)
        {
            inMonthMenu.CreateWidget(inMonthTemplate).SetText(DateTimeFormatInfo.InvariantInfo.GetMonthName(i));
        }
        FillDates(31);

        inYearMenu.onItemSelected += OnItemSelected;
        inMonthMenu.onItemSelected += OnItemSelected;
        inDateMenu.onItemSelected += OnItemSelected;
    }

    private void FillDates(int inNumOfDays)
    {
        mDateMenu.ClearItems();
        for (int i = 1; i <= inNumOfDays; i++)
        {
            mDateMenu.CreateWidget(mDateTemplate).SetText(i.ToString());
        }
        mDateMenu.SetVisibility(mDateMenu.GetVisibility());
    }

    private void OnItemSelected(KAWidget inWidget, KAUIDropDown inDropDown)
    {
        string textName = (inDropDown is UiYearMenu) ? "TxtYear" : (inDropDown is UiMonthMenu) ? "TxtMonth" : "TxtDay";
        mUI.FindItem(textName).SetText(inWidget.GetText());
    }

    public void OnDateChange(int inYear, int inMonth, int inDate)
    {
        int numOfDays = DateTime.DaysInMonth(inYear, inMonth);
        if (mDateMenu.GetNumItems() != numOfDays)
        {
            FillDates(numOfDays);
        }
        mDateMenu.SetSelectedItem(mDateMenu.FindItemAt(Math.Min(inDate, numOfDays) - 1));
    }
}
