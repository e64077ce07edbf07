/*
 * Lists one report row per grade from GameSettings, built in Start and rebuilt each time the menu
 * is shown. Each row shows the grade's localized label, its pass percentage and its attempt count.
 * These come from per-user pass and fail counters in pPairData. Showing or hiding the menu also
 * shows or hides _panel.
 */
using UnityEngine;

public class UiReportMenu : KAUIMenu
{
    public KAUI _panel;

    
    protected override void Start()
    {
        base.Start();
        
        PopulateItems();
    }

    public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        _panel.SetVisibility(inVisible);
        if(inVisible)
        {
            PopulateItems();
        }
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

    public void PopulateItems()
    {
        ClearItems();
        // Rows are cleared first, so repeated calls never duplicate them.
        int count = GameSettings.pInstance.GetGradesCount();

        for (int i = 0; i < count; i++)
        {
            KAWidget item = CreateWidget(_Template.name);
            item.SetVisibility(true);
            KAWidget lbl = item.FindChildItem("TxtSubject");
            KAWidget content = item.FindChildItem("TxtCompleted");
            KAWidget atmpts = item.FindChildItem("TxtAtempts");

            // info is indexed by i up to GetGradesCount, so _Grades needs at least that many
            // entries.
            GradesInfo[] info = GameSettings.pInstance._Grades;

            int pass =  GameSettings.pInstance.pPairData.GetIntValue(GameSettings.pInstance.GetUserName() + "CONTENT_ALL_PASS_" + i, 0);
            int fail =  GameSettings.pInstance.pPairData.GetIntValue(GameSettings.pInstance.GetUserName() + "CONTENT_ALL_FAIL_" + i, 0);

            if (lbl != null)
            {
                lbl.SetText(info[i]._SkillParentLabel.GetLocalizedString());
            }
            if (content != null)
            {                
                // With no attempts, the percentage is shown as 0 instead of dividing by zero.
                if(pass+fail != 0)
                {
                    // Integer division rounds down. With 2 passes and 1 fail, this gives 200 / 3 =
                    // 66.
                    content.SetText((pass * 100 / (pass+fail)).ToString());
                }
                else
                {
                    content.SetText(0.ToString());
                }
            }
            if (atmpts != null)
            {                
                atmpts.SetText((pass+fail).ToString());
            }
        }
    }
}
