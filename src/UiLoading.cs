/*
 * Does the same locale switch for a UiInterface-based loading screen: Initialize caches the
 * widgets, and Awake registers the instance and hides one of the two texts, writing the
 * string-table entry into the CJK item's info.
 */
using UnityEngine;

public class UiLoading : UiInterface
{
	// widget handles
	UiItem mBkg;
	UiItem mtxtLoading;
	UiItem mtxtLoadingCJK;
	
	// Access property to reduce need for finds
	static UiLoading	mInstance	= null;
	public static UiLoading pInstance
	{
		get { return mInstance; }
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		// widget handles
		mBkg = base.FindItem("LsHousingBack");
		mtxtLoading = base.FindItem("TxtLoading");
		mtxtLoadingCJK = base.FindItem("TxtLoadingCJK");
	}
	
	public override void Awake()
	{
		// Set before base.Awake so pInstance is already non-null while that call runs.
		mInstance = this;
		
		base.Awake();
		
		// if local language is Chinese, hide the regular text and localize the CJK text instead
		string localeLang = UtUtilities.GetLocaleLanguage();
		if("SystemLanguage.Chinese".Contains(localeLang)) 
		{
			// Uses the widgets cached in Initialize, so Initialize must have run before this
			// point.
			mtxtLoading.SetVisibility(false);
			mtxtLoadingCJK.mItemInfo._Text = StringTable.GetStringData(mtxtLoadingCJK.mItemInfo._TextID, mtxtLoadingCJK.mItemInfo._Text);
		}
		else
		{
			mtxtLoadingCJK.SetVisibility(false);
		}
	}

	public void HideLoadingItems(bool hide)
	{
		mBkg.SetVisibility(!hide);
		// only the text that Awake chose for the locale is shown again
		bool isCJK = "SystemLanguage.Chinese".Contains(UtUtilities.GetLocaleLanguage());
		(isCJK ? mtxtLoadingCJK : mtxtLoading).SetVisibility(!hide);
	}
}
