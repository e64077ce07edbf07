/*
 * Sells the speed power-up for coins and restores the launcher board afterwards.
 * EnableExtraSpeedPowerup either opens a yes/no dialog or, when the player chose not to be asked,
 * buys at once. Buying charges coins, saves the board's scale and computes the enlarged target
 * scale. The don't-ask choices live in GameSettings pair data and are read back in Start. One
 * instance is kept in a static field and survives scene loads.
 */
using UnityEngine;

public class PowerupManager : MonoBehaviour
{
	
	public int 		_ExtraSpeedPowerupCoins 	= 3;
	public int 		_ExtraDamagePowerupCoins 	= 1;
	public SoundInfo _SFXScaleBeaver;
	public LocaleString _SpeedPowerupText;
	public LocaleString _DamagePowerupText;
	public LocaleString _NoCoinsText;
	
	public GameObject _PrtDamagePU;

	public float		_BeaverScale 				= 0.5f;
	public float		_BeaverScaleDuration 		= 0.5f;
	/// <summary>
	/// Update animates the board scale only while this is true.
	/// </summary>
	private bool		mScaleBeaver 				= false;
	
	public float		_PowerupSpeed				= 0.1f;
	
	private float 		mElapsedTime 				= 0.0f;
	private Vector3 	mStartScale;
	private Vector3 	mEndScale;
	private bool 		mIsSpeedIncreased 			= false;
	private Vector3 	mBeaverObjectScale;
	
	private static PowerupManager mInstance;
	
	private bool		mDontAskSpeedPowerup 		= false;
	private bool 		mDontAskDamagePowerup 		= false;
	
	// Property part
	public bool pIsSpeedIncreased
	{
		get { return mIsSpeedIncreased; }
		set { mIsSpeedIncreased = value; }
	}

	public Vector3 pBeaverObjectScale
	{
		get { return mBeaverObjectScale; }
		set { mBeaverObjectScale = value; }
	}
	
	public bool pDontAskSpeedPowerup
	{
		get { return mDontAskSpeedPowerup; }
		set 
		{ 
			mDontAskSpeedPowerup = value; 
			// Stored as the bool's string form, which is read back as a bool in Start.
			GameSettings.pInstance.pPairData.SetValue("DONT_ASK_SPEED_PU", mDontAskSpeedPowerup.ToString());
		}
	}
	
	public bool pDontAskDamagePowerup
	{
		get { return mDontAskDamagePowerup; }
		set 
		{ 
			mDontAskDamagePowerup = value;
			GameSettings.pInstance.pPairData.SetValue("DONT_ASK_DAMAGE_PU", mDontAskDamagePowerup.ToString());
		}
	}
	
	public static PowerupManager pInstance
	{
		get { return mInstance; }	
	}
	
	void Awake()
	{
		mInstance = this;
        DontDestroyOnLoad(gameObject);
        GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
	}
	
	void Start()
	{
		// Assigning through the setters writes the loaded values straight back to pair data.
		pDontAskSpeedPowerup = GameSettings.pInstance.pPairData.GetBoolValue("DONT_ASK_SPEED_PU", false);
		pDontAskDamagePowerup = GameSettings.pInstance.pPairData.GetBoolValue("DONT_ASK_DAMAGE_PU", false);
	}

	void Update ()
	{
		if( mScaleBeaver )
		{
			mElapsedTime += Time.deltaTime;
			// Fraction of _BeaverScaleDuration elapsed; once it reaches 1, the board is set
			// exactly to mEndScale and scaling stops.
			float t = mElapsedTime/_BeaverScaleDuration;
			
			if( t < 1.0f )
			{
				BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale = Vector3.Slerp(mStartScale,mEndScale,t); 
			}
			else
			{
				mElapsedTime = 0.0f;
				mScaleBeaver = false;
				BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale = mEndScale;
			}
		}
	}
	
	public void ResetBeaverScale()
	{
		// The two scales differ only after a purchase with a non-zero _BeaverScale, so this does
		// nothing before the first buy.
		if( mStartScale != mEndScale )
		{
			BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale = mBeaverObjectScale;
			BeaversManager.pInstance.pHUD.SetSpeedPowerupState(KAUIState.DISABLED);
			mIsSpeedIncreased = false;
		}
	}
	
	public void EnableExtraSpeedPowerup(bool isEnabled)
	{
		if( isEnabled )
		{
			if( !pDontAskSpeedPowerup )
			{
				BeaversManager.pInstance.pHUD.ShowHUD(false);						
				// The two strings name this object's BuySpeedPowerupYes and BuySpeedPowerupNo
				// handlers for the dialog's answers.
				BeaversManager.ShowCheckboxGenericDB(_SpeedPowerupText.GetLocalizedString(), "BuySpeedPowerupYes", "BuySpeedPowerupNo", this.gameObject);
			} 
			else 
			{
                BuySpeedPowerupYes(true);
			}
		}
		else
		{
			if ( mIsSpeedIncreased && BeaversManager.pInstance.pCurrLauncher._BoardGO != null )
			{
				BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale = mBeaverObjectScale;
				mIsSpeedIncreased = false;
			}
		}
	}
	
	public void BuySpeedPowerupYes(bool isDontAskSet)
	{
		// The don't-ask flag can only be switched on here; once it is set, later answers leave it
		// unchanged.
		if( !pDontAskSpeedPowerup )
		{
			pDontAskSpeedPowerup = isDontAskSet;
		}
		
		DestroyGenericDB();	
		// Buying is skipped when there is no board or the boost is already active, so coins are
		// charged once per boost.
		if( (BeaversManager.pInstance.pCurrLauncher._BoardGO != null) && (!mIsSpeedIncreased) )
		{
			GameSettings.pInstance.RemoveGoldCoins( _ExtraSpeedPowerupCoins );
			
			mIsSpeedIncreased = true;
			mBeaverObjectScale = BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale;
			mStartScale = BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale;
			// The target is the scale plus _BeaverScale times itself: a scale of (1,1,1) with 0.5
			// gives (1.5,1.5,1.5).
			mEndScale = BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale + (BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale * _BeaverScale);
			mScaleBeaver = true;
			BeaversSoundManager.pInstance.PlayScaleAmmo();
			BeaversManager.pInstance.pCurrLauncher.EnableSpeedBoastAnim(true);
			
			SnChannel.Play( _SFXScaleBeaver._Clip, _SFXScaleBeaver._Pool, _SFXScaleBeaver._Priority, false );
			BeaversManager.pInstance.pHUD.SetSpeedPowerupState(KAUIState.DISABLED);						
			BeaversManager.pInstance.pHUD.ShowHUD(true);
			
			//send GA event
			AnalyticAgent.LogEvent("Buy Powerup", "id:XSpeed");
		}
	}
	
	public void BuySpeedPowerupNo(bool isDontAskSet)
	{
		if( !pDontAskSpeedPowerup )
		{
			pDontAskSpeedPowerup = isDontAskSet;
		}
						
		// Declining disables the speed button just as buying does, and brings the HUD back.
		BeaversManager.pInstance.pHUD.SetSpeedPowerupState(KAUIState.DISABLED);						
		BeaversManager.pInstance.pHUD.ShowHUD(true);
		DestroyGenericDB();
	}
	
	public void DestroyGenericDB()
	{
		BeaversManager.DestroyGenericDB();
		// Besides removing the dialog, this clears exclusive UI input, resets the camera's mouse
		// state and unpauses the game.
		UiInterface.SetExclusive(null, null);
		CameraMovement.pInstance.ResetMouseBtn();
		BeaversManager.pInstance.SetPauseStatus(false);
	}
}
