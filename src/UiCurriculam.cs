/*
 * Runs the curriculum screen's buttons around UiCurriculamMenu. SetVisibility looks up the buttons
 * each time it is called. When the screen is shown, it also pays out and clears any pending
 * mastery reward. The store and upgrade buttons act only after being held for _TimeForButtonPress
 * seconds: OnPress starts the hold, Update counts the time and OnButtonPress does the action. On
 * Android or in the editor, the Escape key becomes a back click on the following frame.
 */
using UnityEngine;
using System;


public class UiCurriculam : KAUI
{
	#region exposed members
	public UiCurriculamMenu _CurriculamMenu;
	#endregion
	
	#region private members
	KAWidget mBackBtn;
	KAWidget mBtnParentsInfo;
	KAWidget mBtnChildInfo;
	KAWidget mBtnStore;
	KAWidget mBtnStoreWin;
	KAWidget mBtnFullVersionUpgrade;
	/// <summary>
	/// Set when Escape is released; the next Update uses it up by running the back click.
	/// </summary>
	bool mOnBackKeyPressed = false;
	
	/// <summary>
	/// How long, in seconds, the store or upgrade button must be held before it acts.
	/// </summary>
	public float _TimeForButtonPress	= 3.0f;
	float	mTimerForButtonPress		= 0.0f;
	bool	mIsButtonPressed			= false;
	KAWidget mBtnPressed = null;
	#endregion
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		
	}
	
	/// <summary>
	/// The widget fields stay null until this runs, and only SetVisibility calls it, so OnClick and
	/// OnPress comparisons depend on an earlier SetVisibility.
	/// </summary>
	void Initialize()
	{
		mBackBtn = FindItem("BtnBack");
		mBtnParentsInfo = FindItem("BtnParentsInfo");
		mBtnChildInfo = FindItem("BtnChildInfo");
		mBtnStore = FindItem("BtnStore");
		mBtnStoreWin = FindItem("BtnStoreWin");
		mBtnFullVersionUpgrade = FindItem("BtnUpgrade");
	}	
	
	public override void OnClick(KAWidget inWidget)
	{
		base.OnClick(inWidget); 
		
		if (inWidget == mBackBtn)
		{
			if (inWidget == mBackBtn)
			{
				UiTitle.pInstance.GoToTitleScreen();
			}
		}
		else if(inWidget == mBtnParentsInfo)
		{
			ShowChildBtn(true);
			_CurriculamMenu.ShowParentInfo(true);
		}
		else if(inWidget == mBtnChildInfo)
		{
			ShowChildBtn(false);
			_CurriculamMenu.ShowParentInfo(false);
		}
	    else if (inWidget == mBtnStoreWin)
		{

			// The store opens and the screen is hidden without the slide; OnIAPClosed shows it
			// again the same way.
			GameSettings.pInstance.ShowStore(this.gameObject);
			ShowCurriculamMenu(false,false);

		}
		
	}
	
	
	void OnIAPClosed()
	{
		
		ShowCurriculamMenu(true,false);
		
	}
	public override void SetVisibility (bool inVisible)
	{
		
		base.SetVisibility (inVisible);
		// Lookups must come before the buttons below are used.
		Initialize();
		mBtnStore.SetVisibility(inVisible);
		// The BtnStoreWin button stays hidden whether the screen is shown or not.
		mBtnStoreWin.SetVisibility(false);	
		
		////showing if full version of the game is not pepurchased
		
		if(inVisible)
		{
			if(GameSettings.pInstance.pIsFullVersion)
			{
				mBtnFullVersionUpgrade.SetVisibility(false);
			}
			else
			{
				mBtnFullVersionUpgrade.SetVisibility(true);
				
			}
			
			
			// Any value other than "0" under the user's MASTERY_POPUP key means a reward is
			// pending. "%%" becomes the gold reward and "##" becomes the stored value. With a
			// reward of 10, a stored "3" and the text "%% gold for ##", the result is "10 gold for
			// 3".
			if ( GameSettings.pInstance.pPairData.GetStringValue( GameSettings.pInstance.GetUserName()+"MASTERY_POPUP", "0" )!="0" )
			{
				
				string masteryMsg = GameSettings.pInstance._OnMasteryMsgTxt._Text.Replace ("%%", GameSettings.pInstance._OnMasteryGoldReward.ToString());
				masteryMsg = masteryMsg.Replace("##",GameSettings.pInstance.pPairData.GetStringValue(GameSettings.pInstance.GetUserName()+"MASTERY_POPUP", "0"));
				GameSettings.pInstance.ShowOkMessageDialog( masteryMsg, "OnMastery",gameObject,0 );
				GameSettings.pInstance.AddGoldCoins(  GameSettings.pInstance._OnMasteryGoldReward);
				// Resetting the key to "0" and saving means the reward is granted only once.
				GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName()+"MASTERY_POPUP", 0.ToString());
				GameSettings.pInstance.SavePairData();
				
			}
			
		}
		
		
	}


	protected override void Update() 
	{
		base.Update();
	
		if (Application.platform == RuntimePlatform.Android || Application.isEditor)
		{
			if (mOnBackKeyPressed)
			{
				// The back action runs the frame after the key is seen. IsBackBtnEnabled refuses
				// while the flag is set, so one key release gives one back click.
				OnBackBtnClick();
			}
			
			if (Input.GetKeyUp(KeyCode.Escape) && IsBackBtnEnabled())
			{
				mOnBackKeyPressed = true;
			}
		}
		// The hold time builds up only while the button is pressed and resets when it is released.
		// After the action fires, the flag is cleared, so one hold gives one action.
		if (mIsButtonPressed)
		{
			mTimerForButtonPress += Time.deltaTime;
			if (mTimerForButtonPress >= _TimeForButtonPress && mBtnPressed != null)
			{
				mIsButtonPressed = false;
				mTimerForButtonPress = 0;
				OnButtonPress(mBtnPressed);
			}
		} else
		{
			mTimerForButtonPress = 0.0f;
		}
	}


	public override void OnPress (KAWidget inWidget, bool inPressed)
	{
		base.OnPress (inWidget, inPressed);
		// Every pressed widget is recorded, but only the store and upgrade buttons start or stop
		// the hold.
		mBtnPressed = inWidget;
		if (inWidget == mBtnStore || inWidget == mBtnFullVersionUpgrade)
		{
			if (inPressed == true)
			{
				mIsButtonPressed = true;
			} else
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
			GameSettings.pInstance.ShowStore(this.gameObject);
			ShowCurriculamMenu(false,false);	
		}
		else if ( inWidget == mBtnFullVersionUpgrade)
		{
			KAUiUpgrade.PopUp( this );
		}
	}
	
	
/// <summary>
/// The menu is refilled and slid in only when it is shown with the slide. Hiding, or showing
/// without the slide, just toggles visibility.
/// </summary>
public void ShowCurriculamMenu(bool inShow , bool withSlideEffect = true)
	{
		if (inShow && withSlideEffect)
		{
			_CurriculamMenu.PopulateCurriculamItems();
			_CurriculamMenu.DoSlideIn();
		}
		SetVisibility(inShow);
		_CurriculamMenu.SetVisibility(inShow);
	}
    
	bool IsBackBtnEnabled()
	{
		// Back is allowed only when no level is loading, this screen and its back button are
		// active, visible and interactive, no exclusive UI is open, and no back key is already
		// pending.
		if (!Application.isLoadingLevel &&
			this.gameObject.activeSelf && 
			this.enabled && 
			GetVisibility() && 
			GetState() == KAUIState.INTERACTIVE && 
			mBackBtn.GetState() == KAUIState.INTERACTIVE && 
			mBackBtn.GetVisibility() && 
			_GlobalExclusiveUI == null && 
			!mOnBackKeyPressed)
		{
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Shows the button that switches to the other side and hides the button for the side now
	/// showing.
	/// </summary>
	public void ShowChildBtn(bool isChildInfo)
	{
		mBtnChildInfo.SetVisibility(isChildInfo);
		mBtnParentsInfo.SetVisibility(!isChildInfo);
	}	

	void OnBackBtnClick()
	{
		mOnBackKeyPressed = false;
		// The back key is routed through OnClick, so it acts exactly like tapping the back button.
		OnClick(mBackBtn);
	}
	public void OnMastery()
	{
		GameSettings.DestroyGenericDB();

	}
}
