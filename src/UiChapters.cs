/*
 * A chapter-select screen. ChapterInfo holds each chapter's icon name and localized name and
 * description. UiChapters looks up its buttons on every visibility change, shows the upgrade
 * button only when the game is not the full version, and opens the store or the upgrade popup once
 * the store or upgrade button has been held for _TimeForButtonPress seconds. On Android or in the
 * editor, Escape triggers the back button through a flag. After the upgrade popup, the menu's
 * mCheckForVersion makes the next visible SetVisibility repopulate and show the chapter list.
 */
using UnityEngine; 

[System.Serializable]
public class ChapterInfo  
{
	public string _Icon; 
	public LocaleString _Name; 
	public LocaleString _ChapterDescription;
}
 
public class UiChapters : KAUI
{		
	public UiChaptersMenu _ChaptersMenu; 
	public ChapterInfo[] _ChaptersInfo;
	KAWidget mBackBtn; 
	KAWidget mBtnStore;
	KAWidget mBtnStoreWin; 
	KAWidget mBtnFullVersionUpgrade;
	bool mOnBackKeyPressed; 
	bool mIsFullVersion;
	float mTimerForButtonPress;
	public float _TimeForButtonPress = 3.0f;
	bool mIsButtonPressed;
	KAWidget mBtnPressed;
  	   
    protected override void Start() 
	{
		base.Start();
	}  
	
	void Initialize()
	{ 
		if (mBackBtn == null)
		{
			mBackBtn = FindItem("BtnBack");
		}  
		
		if (mBtnStore == null)
		{
			mBtnStore = FindItem("BtnStore");
		}  
		
		if (mBtnStoreWin == null)
		{
			mBtnStoreWin = FindItem("BtnStoreWin");
		}  
		
		if (mBtnFullVersionUpgrade == null)
		{
			mBtnFullVersionUpgrade = FindItem("BtnUpgrade");
		}  
		mIsFullVersion = GameSettings.pInstance.pIsFullVersion;
	}
 
    protected override void Update()
    {      
        base.Update(); 
		if(Application.platform == RuntimePlatform.Android || Application.isEditor)
		{		
			// A flag set by Escape is used on the next frame. IsBackBtnEnabled refuses while the
			// flag is pending, so each press gives one back action.
			if (mOnBackKeyPressed)
			{
				OnBackBtnClick();
			} 
			
			if (Input.GetKeyUp(KeyCode.Escape) && IsBackBtnEnabled())
			{
				mOnBackKeyPressed = true;
			} 
		}
		
		// The button works by holding: with the default of 3 seconds, the timer grows each frame
		// while the button is held and fires OnButtonPress once at 3 seconds. Releasing the button
		// clears the flag, which resets the timer.
		if (mIsButtonPressed)
		{
			mTimerForButtonPress += Time.deltaTime;
			if (mTimerForButtonPress >= _TimeForButtonPress && mBtnPressed != null)
			{
				mIsButtonPressed = false;
				mTimerForButtonPress = 0f;
				OnButtonPress(mBtnPressed);
			} 
		}  
		else
		{
			mTimerForButtonPress = 0f;
		}
    }
	
	public override void OnPress (KAWidget inWidget, bool inPressed)
	{
		base.OnPress (inWidget, inPressed);
		// Every pressed widget is recorded, but only store and upgrade presses start the hold
		// timer.
		mBtnPressed = inWidget;
		if (inWidget == mBtnStore || inWidget == mBtnFullVersionUpgrade)
		{
			if (inPressed)
			{
				mIsButtonPressed = true;  
			}
			else
			{
				mIsButtonPressed = false;
				mBtnPressed = null;
			}
		}
	}
	
	void OnButtonPress(KAWidget inWidget)
	{
		if (inWidget == mBtnStore)
		{
			GameSettings.pInstance.ShowStore(gameObject);
			ShowChapterMenu(false, false);
		}
		else if(inWidget == mBtnFullVersionUpgrade)
		{
			mIsFullVersion = GameSettings.pInstance.pIsFullVersion;
			// This makes the next SetVisibility(true) refresh the chapter list, so it picks up any
			// version change made in the popup.
			_ChaptersMenu.mCheckForVersion = true;
			KAUiUpgrade.PopUp(this);
		}
	} 

	public override void OnClick(KAWidget inWidget)
	{ 
		base.OnClick(inWidget);  
		if (inWidget == mBackBtn)
		{ 
			UiTitle.pInstance.GoToCurriculamScreen();
		}
		else if (inWidget == mBtnStoreWin)
		{ 
			GameSettings.pInstance.ShowStore(gameObject);
			ShowChapterMenu(false, false);
		}
		else if(inWidget == mBtnFullVersionUpgrade)
		{
		}
	}
	
	void OnIAPClosed()
	{
		_ChaptersMenu.PopulateChaptersItem();
		_ChaptersMenu.SetVisibility(true);
	}

	public override void SetVisibility(bool inVisible)
	{
		base.SetVisibility(inVisible);  
		// Lookups already found are kept, so later calls only refresh mIsFullVersion; the button
		// references below depend on this call.
		Initialize();
		if (mBtnStore != null)
			mBtnStore.SetVisibility(inVisible); 
		
		mBtnStoreWin.SetVisibility(false);
		if(inVisible){
			if (GameSettings.pInstance.pIsFullVersion)
			{
				mBtnFullVersionUpgrade.SetVisibility(false);
			}
			else
			{
				mBtnFullVersionUpgrade.SetVisibility(true);
			}
			if (_ChaptersMenu.mCheckForVersion)
			{
				_ChaptersMenu.mCheckForVersion = false;
				mIsFullVersion = GameSettings.pInstance.pIsFullVersion;
				OnIAPClosed();
			}
		}
	}		
	
	public void ShowChapterMenu(bool inShow, bool withSlideEffect = true)
	{
		// Only showing with the slide effect refreshes and slides in the menu; hiding, or showing
		// without the slide, just toggles visibility.
		if (inShow && withSlideEffect)
			{
			_ChaptersMenu.PopulateChaptersItem();
			_ChaptersMenu.DoSlideIn(); 
		} 
		SetVisibility(inShow);
		_ChaptersMenu.SetVisibility(inShow);
	}
	 
	bool IsBackBtnEnabled()
	{  
		// Every condition must hold: no level loading, the object active and enabled, this UI
		// visible and interactive, the back button visible and interactive, no global exclusive
		// UI, and no back press already pending.
		if (!Application.isLoadingLevel && gameObject.activeSelf && enabled  
			    && GetVisibility() && GetState() == KAUIState.INTERACTIVE 
				&& mBackBtn.GetState() == KAUIState.INTERACTIVE
				&& mBackBtn.GetVisibility()
				&& _GlobalExclusiveUI == null && !mOnBackKeyPressed) 
		{
			return true;
		}
		return false;
	}
	 
	void OnBackBtnClick()
	{
		mOnBackKeyPressed = false;
		OnClick(mBackBtn);
	}
}
