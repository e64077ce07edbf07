/*
 * Builds the chapter list and reacts to chapter clicks. PopulateChaptersItem makes one widget per
 * chapter and fills in its label, score or coin text, stars and lock icons. These depend on the
 * unlock state and on whether the full version is owned. OnClick stores the chosen chapter in
 * pChapterSelected and then takes one of four paths: the levels screen, the upgrade popup, an
 * unlock-confirm dialog or a buy-coins dialog. The dialogs get this object plus method names, so
 * their buttons come back through OnUnlockChapterYes, OnUnlockChapterNo, OnBuyCoins or
 * OnBuyDBClose.
 */
using UnityEngine;

public class UiChaptersMenu : KAUIMenu
{
	#region exposed members
	public LocaleString _UnlockChapterText;
	public LocaleString	_NoCoinsText = new LocaleString ("you don't have enough gold to unlock the level");
	#endregion
	
	#region private members
	/// <summary>
	/// Set just before the upgrade popup opens for a chapter the lite version lacks. The next
	/// SetVisibility(true) clears it and shows the chapter screen again.
	/// </summary>
	public bool mCheckForVersion = false;
	#endregion
	
	/// <summary>
	/// function called when object is clicked
	/// </summary>
	/// <param name="inWidget">clicked object item reference</param>
	public override void OnClick(KAWidget inWidget)
	{
		base.OnClick(inWidget);		
		if (inWidget.name == "BtnChapter")
		{	
			// The chapter is looked up by the text shown in its name label, not by the widget's
			// place in the list.
			string chapterName = inWidget.FindChildItem("TxtChapterName").GetText();			
			int chapterNum = GameSettings.pInstance.GetChapterNumber(chapterName);
			string msg = StringTable.GetStringData(_UnlockChapterText._ID, _UnlockChapterText._Text);			
			int coinsNeeded = GameSettings.pInstance._Chapters[chapterNum]._CoinsToUnlock;			
			// Stored before the lock check, because OnUnlockChapterYes and the levels screen both
			// read this selection.
			GameSettings.pInstance.pChapterSelected = chapterNum;
			if (GameSettings.pInstance.IsChapterLocked(chapterNum) == true)
			{
				// A locked chapter that the lite version lacks goes straight to the upgrade popup,
				// so the coin check is skipped.
				if ( GameSettings.pInstance.pIsFullVersion==false && GameSettings.pInstance._Chapters[chapterNum]._IsAvailableOnLiteVrsn == false)
				{
					mCheckForVersion = true;
					KAUiUpgrade.PopUp(this);
					return;
		
				}
				else
				{

					if (GameSettings.pInstance.pGoldCoinsCount >= coinsNeeded)
					{
						// The localized message is a format string whose {0} becomes the cost.
						// With a cost of 50, "Unlock for {0}?" shows "Unlock for 50?".
						BeaversManager.ShowGenericDB(string.Format(msg,coinsNeeded), "OnUnlockChapterYes", "OnUnlockChapterNo", gameObject);
					}
					else 
					{
						BeaversManager.ShowBuyCoins(_NoCoinsText.GetLocalizedString(), gameObject, "OnBuyCoins", "OnBuyDBClose");
					}
			
				}

			}
			else 
			{
				UiTitle.pInstance.GoToLevelsScreen();
			}
		}	
	}
	
	/// <summary>
	/// function to populate chapter menu items
	/// </summary>
	public void PopulateChaptersItem()
	{
		// Clearing first lets the menu be rebuilt without leaving duplicate widgets.
		ClearItems();
		int chaptercount = GameSettings.pInstance.GetChaptersCount();
		bool[] unlockedinfo = new bool[chaptercount];
		// Fills one unlock flag per chapter, indexed like _Chapters.
		GameSettings.pInstance.GetUnlockedInfo(true, ref unlockedinfo);
		for(int index = 0; index < chaptercount; index++)
		{
			KAWidget kaWidget = CreateWidget(_Template.name);
			ChaptersInfo[] chapterInfo = GameSettings.pInstance._Chapters;
			string label		= string.Empty;
			string coinsCount	= string.Empty;
			int starsCount		= 0;
			bool showBadge		= false;
			
			// A chapter whose name text is "ComingSoon" is a placeholder. It is disabled, and its
			// texts and icons are hidden so only BkgComingSoon shows.
			bool isComingSoon = (chapterInfo[index]._ChapterName._Text == "ComingSoon");
			
			
			kaWidget.SetState(isComingSoon ? KAUIState.DISABLED : KAUIState.INTERACTIVE);
			
			if (isComingSoon)
			{
				kaWidget.FindChildItem("BkgComingSoon").SetVisibility(true);
			}
			else
			{
				kaWidget.FindChildItem("BkgComingSoon").SetVisibility(false);	
				
				// This only logs; the widget is still shown as unlocked below.
				if (unlockedinfo[index] == true && GameSettings.pInstance.pIsFullVersion == false && GameSettings.pInstance._Chapters[index]._IsAvailableOnLiteVrsn == false)
				{
					Debug.LogError("Level should not be unlocked if the level is not present in lite version");
				}
				// There are three cases. An unlocked chapter shows "Score:", its total score and
				// its stars. A locked chapter the lite version lacks shows "Unlock Game" with the
				// free-lock badge. Any other locked chapter shows "Unlock For" and its cost, for
				// example "Unlock For" with "100".
				if (unlockedinfo[index] == true)
				{
					coinsCount	=  GameSettings.pInstance.GetTotalScore(index).ToString();
					label 		= "Score:";
					starsCount	= GameSettings.pInstance.GetChapterStarsCount(index);
				}
				else if (GameSettings.pInstance.pIsFullVersion == false && GameSettings.pInstance._Chapters[index]._IsAvailableOnLiteVrsn == false)
				{
					label	= "Unlock Game";
					showBadge = true;
				}
				else
				{
					label		= "Unlock For";										
					coinsCount	= chapterInfo[index]._CoinsToUnlock.ToString();
				}
			}
			KAWidget tempWidget = kaWidget.FindChildItem("TxtChapterName");
			if (tempWidget != null)
			{
				tempWidget.SetVisibility(!isComingSoon);
				tempWidget.SetTextByID(chapterInfo[index]._ChapterName._ID, chapterInfo[index]._ChapterName._Text);
			}
			
			tempWidget = kaWidget.FindChildItem("BkgIcon");
			if (tempWidget != null)
			{
				tempWidget.SetVisibility(!isComingSoon);
				tempWidget.SetSprite(chapterInfo[index]._Icon);
			}
			
			tempWidget	= kaWidget.FindChildItem("TxtChapterScore");
			if (tempWidget != null)
			{
				tempWidget.SetVisibility(!isComingSoon);
				tempWidget.SetText(label);
			}
			
			tempWidget	= kaWidget.FindChildItem("TxtTotalScore");
			if (tempWidget != null)
			{
				tempWidget.SetVisibility(!isComingSoon);
				tempWidget.SetText(coinsCount);
			}
			
			tempWidget	= kaWidget.FindChildItem("TxtStarsCount");
			if (tempWidget != null)
			{
				// Stars appear only on unlocked chapters, so the 0 written to locked chapters
				// stays hidden.
				tempWidget.SetVisibility(!isComingSoon && unlockedinfo[index]);
				tempWidget.SetText(starsCount.ToString());
			}
			// The badge chapter swaps the plain lock icon for BkgChapterLockFree.
			if(showBadge == true)
			{
				kaWidget.FindChildItem("BkgChapterLockFree").SetVisibility(true);
				kaWidget.FindChildItem("BkgChapterLock").SetVisibility(false);
			}
			else 
			{
				kaWidget.FindChildItem("BkgChapterLockFree").SetVisibility(false);
				kaWidget.FindChildItem("BkgChapterLock").SetVisibility(!isComingSoon && !unlockedinfo[index]);
			}
			// The coin icon marks a locked chapter and the star icon marks an unlocked one;
			// neither shows on a placeholder.
			kaWidget.FindChildItem("AniGoldCoin").SetVisibility(!isComingSoon && !unlockedinfo[index]);
			kaWidget.FindChildItem("BkgStar").SetVisibility(!isComingSoon && unlockedinfo[index]);
		}
	}

	private void OnBuyCoins()
	{
		// The buy dialog is removed before the store opens for this object.
		BeaversManager.DestroyBuyDB ();
		GameSettings.pInstance.ShowStore (gameObject);

	}
	private void OnBuyDBClose()
	{
		// Showing the menu again also runs this class's override, which reopens the chapter screen
		// if the upgrade flag is still set.
		SetVisibility (true);
		BeaversManager.DestroyBuyDB ();
	}
	public override void SetVisibility (bool inVisible)
	{
		base.SetVisibility (inVisible);
		// The flag is used up on the first show, so the chapter screen is reopened only once per
		// upgrade popup.
		if (inVisible == true && mCheckForVersion == true) 
		{
			mCheckForVersion = false;
			UiTitle.pInstance.ShowChapters(inVisible, false);
		}
	}
	/// <summary>
	/// This uses the chapter stored by OnClick. The coin count was checked against the cost when
	/// the dialog opened, and here the chapter is unlocked before the coins are removed.
	/// </summary>
	public void OnUnlockChapterYes()
	{
		AnalyticAgent.LogEvent ("Chapter Unlocked", "Chapter:" + GameSettings.pInstance.pChapterSelected);
		int coinsNeeded = GameSettings.pInstance._Chapters[GameSettings.pInstance.pChapterSelected]._CoinsToUnlock;		
		GameSettings.pInstance.UnlockChapter(GameSettings.pInstance.pChapterSelected);
		GameSettings.pInstance.RemoveGoldCoins(coinsNeeded);			
		BeaversManager.DestroyBuyDB();
		UiTitle.pInstance.GoToLevelsScreen();
	}
	
	public void OnUnlockChapterNo()
	{
		BeaversManager.DestroyBuyDB();
	}
	
	/// <summary>
	/// Moves the menu from its out position to its in position over _SlideDuration.
	/// </summary>
	public void DoSlideIn()
	{
		SlideTo(_SlideOutPosition, _SlideInPosition, _SlideDuration);
	}
}
