/*
 * Sets up the loading screen when it starts: finds its background and two text widgets, publishes
 * itself through pInstance, and shows either the regular text or a CJK text filled from the string
 * table, depending on the locale.
 */
using System.Collections.Generic;
using UiLib;

public class KAUiLoading : KAUI
{
	// Widget Handle
	KAWidget mBkg;
	KAWidget mtxtLoading;
	KAWidget mtxtLoadingCJK;
	
	// Access property to reduce need for Finds
	static KAUiLoading mInstance;
	public static KAUiLoading pInstance { get { return mInstance; } }
	
	protected override void Start()
    {
        base.Start();
		
		// Widget Handles
        mBkg = FindItem("LsHousingBack");
        mtxtLoading = FindItem("TxtLoading");
        mtxtLoadingCJK = FindItem("TxtLoadingCJK");
		
		mInstance = this;
		
		// if local language is Chinese, hide the regular text and show its localized string in the CJK text instead
		string localeLang = UtUtilities.GetLocaleLanguage();
		// Contains is called on the literal, so any locale value that is part of it, such as
		// "Chinese", takes this branch.
		if("SystemLanguage.Chinese".Contains(localeLang)) 
		{
			mtxtLoading.SetVisibility(false);
			
			UILabel label = mtxtLoading.GetLabel();
			
			mtxtLoadingCJK.SetText(StringTable.GetStringData(label.textID, label.text));
		}
		else
		{
			mtxtLoadingCJK.SetVisibility(false);
		}
    }
	
	public void HideLoadingItems(bool hide)
	{
		mBkg.SetVisibility(!hide);
		// only the text that Start chose for the locale is shown again
		bool isCJK = "SystemLanguage.Chinese".Contains(UtUtilities.GetLocaleLanguage());
		(isCJK ? mtxtLoadingCJK : mtxtLoading).SetVisibility(!hide);
	}
	
    private void UpdateTask(KeyValuePair<string, float> value)
    {
    }
}
