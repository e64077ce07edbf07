/*
 * Persistent help popup that pages through a queue of help instructions. Callers fill the queue
 * through AddToAmmoHelpInstr, AddSwapAmmoInstr or PopulateHelpInstructions. Update shows the popup
 * while the queue is non-empty, the game is not paused and ammo is ready. Next and previous
 * buttons move mInstrCounter, and ChangeInstr refreshes the image, text and buttons. Closing hides
 * the widgets and clears the queue and counter. On Android and in the editor, Escape acts as the
 * close button, deferred one frame through mOnBackKeyPressed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HelpInstruction
{
	/// <summary>
	/// One help page: a texture, plus an ID and a string that ChangeInstr both pass to SetTextByID.
	/// </summary>
	public Texture2D	_HelpTexture;
	public string		_HelpText;
	public int		_HelpTextId;
	public string		_MacHelpText;
	public int		_MacHelpTextId;
}

[System.Serializable]
public class AmmoInstruction
{
	public AmmoType		_AmmoType;
	public HelpInstruction	_Instruction;
}

[System.Serializable]
public class PowerupInstruction
{
	public PowerupType	_PowerupType;
	public HelpInstruction	_Instruction;
}

public class KAUiABHelp : KAUI {
	/// <summary>
	/// Assigned in Start, so pInstance is null before that runs.
	/// </summary>
	private static KAUiABHelp mInstance = null;
	
	public AmmoInstruction[]	_AmmoInstructions;
	public PowerupInstruction[]	_PowerupInstructions;
	public HelpInstruction		_SwapAmmoInstruction;
	public HelpInstruction 		_ZoosterInstruction;
	/// <summary>
	/// Number of ammo help pages shown before the swap-ammo page is queued, once.
	/// </summary>
	public int 					_SwapAmmoPopUpCondition = 2;
    public float 				_DisplayDelay = 1.0f;
	
	private KAWidget						mHelpBkg;
	private KAWidget						mHelpImages;
	private KAWidget						mHelpInstruction;
	private KAWidget 						mNextHelpBtn;
	private KAWidget						mPrevInstrBtn;
	private KAWidget						mCloseHelpBtn;
	private bool							mIsAutoPopUp;
	private int								mInstrCounter;
	/// <summary>
	/// ChangeInstr indexes this list with mInstrCounter, so the counter must stay within its count.
	/// </summary>
	private List<HelpInstruction>			mHelpTexList = new List<HelpInstruction>();
	private bool							mOnBackKeyPressed;
    
    public bool pIsAutoPopUp 
    {
        get { return mIsAutoPopUp; }
    }
	
	public static KAUiABHelp pInstance	
	{
		get {return mInstance;}
	}
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		
		// Survives scene loads and is registered with GameSettings.
		DontDestroyOnLoad(gameObject);
		GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
		
		mHelpBkg = FindItem("BkgHelp");
		mHelpImages = FindItem("AniHelpImages");
		mHelpInstruction = FindItem("TxtHelp");
		mNextHelpBtn = FindItem("NextInstructionBtn");
		mPrevInstrBtn = FindItem("PrevInstructionBtn");
		mCloseHelpBtn = FindItem("CloseHelpBtn");
		
		mInstance = this;
	}
	
	public override void OnClick (KAWidget item)
	{
		base.OnClick(item);
		if(item == mNextHelpBtn)
		{
			mInstrCounter ++;
			ChangeInstr();
		}
		else if(item == mPrevInstrBtn)
		{
			mInstrCounter --;
			ChangeInstr();
		}
		else if(item == mCloseHelpBtn)
		{
			SetHelpInstrVisibility(false);
			// The flag is cleared only after hiding, so that call still restores the HUD and
			// unpauses the game.
			mIsAutoPopUp = false;
			BeaversManager.pInstance.pShowingHelpInstructions = false;
		}
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();
		// Runs every frame while entries remain, re-showing the popup and rewriting its widgets.
		if(mHelpTexList.Count > 0 && !BeaversManager.pInstance.pIsGamePaused
			&& BeaversManager.pInstance.pIsAmmosReady)
		{
			mIsAutoPopUp = true;
			SetHelpInstrVisibility(true);
		}
		
		if(Application.platform == RuntimePlatform.Android || Application.isEditor)
		{
			if(mOnBackKeyPressed)
			{
				OnBackBtnClick();
			}
			
			if (Input.GetKeyUp(KeyCode.Escape) && IsBackBtnEnabled())
			{
				// Handled on the next frame by OnBackBtnClick; IsBackBtnEnabled refuses while this
				// flag is set.
				mOnBackKeyPressed = true;
			}
		}
	}
	
	public void SetHelpInstrVisibility(bool enableItems)
	{
		// An automatic popup pauses the game and hides the HUD; otherwise the pause menu is hidden
		// while help is shown.
		if(mIsAutoPopUp)
		{
			BeaversManager.pInstance.pHUD.SetVisibility(!enableItems);
			BeaversManager.pInstance.SetPauseStatus(enableItems);
		}
		else
		{
			BeaversManager.pInstance.pHUD.ShowPauseMenu(!enableItems);
		}
		
		SetVisibility(enableItems);
		mHelpBkg.SetVisibility(enableItems);
		mHelpImages.SetVisibility(enableItems);
		// Shown only when there is more than one page; ChangeInstr then adjusts it by position.
		mNextHelpBtn.SetVisibility(enableItems && mHelpTexList.Count > 1);
		if(enableItems)
		{
			ChangeInstr();
		}
		else
		{
			mInstrCounter = 0;
			mHelpTexList.Clear();
		}
	}
	
	public void ChangeInstr()
	{
		// Requires at least one entry and a counter within range.
		HelpInstruction instr = mHelpTexList[mInstrCounter];
		if(instr != null)
		{
			mHelpImages.SetTexture(instr._HelpTexture, false);
			mHelpInstruction.SetTextByID(instr._HelpTextId, instr._HelpText);
		}
		
		// For example, with 3 pages and the counter at 2, Next hides and Prev shows.
		mNextHelpBtn.SetVisibility(mInstrCounter < mHelpTexList.Count - 1);
		mPrevInstrBtn.SetVisibility(mInstrCounter > 0);
	}
	
	public void AddToTexList(HelpInstruction instr)
	{
		mHelpTexList.Add(instr);
	}
	
	public void AddToAmmoHelpInstr(AmmoType ammoType)
	{
		HelpInstruction helpInstr = null;
		// If several entries share the type, the last match wins.
		foreach(AmmoInstruction instrObj in _AmmoInstructions)
		{
			if(instrObj._AmmoType == ammoType)
			{
				helpInstr = instrObj._Instruction;
			}
		}
		
		if(helpInstr != null)
		{
			AddToTexList(helpInstr);
			int swapAmmoPopTimes = 0;
			swapAmmoPopTimes = GameSettings.pInstance.pPairData.GetIntValue(
				"SwapAmmoPopUpStatus", swapAmmoPopTimes);
			// With the condition at 2, a stored 0 becomes 1, and a stored 1 becomes 2 and queues
			// the swap page. From 2 onward this block is skipped.
			if(swapAmmoPopTimes >= 0 && swapAmmoPopTimes < _SwapAmmoPopUpCondition)
			{
				GameSettings.pInstance.pPairData.SetValue(
					"SwapAmmoPopUpStatus",(++swapAmmoPopTimes).ToString());
				if(swapAmmoPopTimes == _SwapAmmoPopUpCondition)
				{
					AddSwapAmmoInstr();
				}
			}
		}
	}
	
	public void AddPowerupHelpInstrToAmmoHelpInstr()
	{
		HelpInstruction helpInstr = null;
		// Queues every powerup page, whatever its type.
		foreach(PowerupInstruction instrObj in _PowerupInstructions)
		{
			helpInstr = instrObj._Instruction;
			AddToTexList(helpInstr);
		}
	}
	
	public void PopulateHelpInstructions()
	{
		// Builds the full list: zooster page first, then ammo pages whose "<type>PopUpStatus"
		// equals 1, the swap page if its count reached the condition, and then powerups.
		mHelpTexList.Add(_ZoosterInstruction);
		foreach(AmmoInstruction instrObj in _AmmoInstructions)
		{
			if(GameSettings.pInstance.pPairData.GetIntValue(
						instrObj._AmmoType.ToString() + "PopUpStatus", 0) == 1)
			{
				mHelpTexList.Add(instrObj._Instruction);
			}
		}
		
		if(GameSettings.pInstance.pPairData.GetIntValue(
						"SwapAmmoPopUpStatus", 0) == _SwapAmmoPopUpCondition)
		{
			mHelpTexList.Add(_SwapAmmoInstruction);
		}
		
		AddPowerupHelpInstrToAmmoHelpInstr();
	}
	
	public void AddSwapAmmoInstr()
	{
		mHelpTexList.Add(_SwapAmmoInstruction);
	}
	
	bool IsBackBtnEnabled()
	{
		if (!Application.isLoadingLevel && gameObject.activeSelf 
			&& enabled && GetVisibility() && GetState() == KAUIState.INTERACTIVE
			&& mCloseHelpBtn.GetState() == KAUIState.INTERACTIVE
			&& mCloseHelpBtn.GetVisibility())
		{
			// Back works only when no exclusive UI is set, or this one is.
			if (KAUI._GlobalExclusiveUI == null || KAUI._GlobalExclusiveUI == this) 
			{
				if(!mOnBackKeyPressed)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	void OnBackBtnClick()
	{
		mOnBackKeyPressed = false;
		// Routing through OnClick makes Escape follow the same close path as the button.
		OnClick(mCloseHelpBtn);
	}
}
