/*
 * Runs the parents' options panel: music and sound toggles, credits, a privacy policy link and a
 * restore button. Start looks up the widgets and shows the stored audio settings. Toggle clicks
 * write straight to GameSettings and mark the settings dirty, and they are saved only when Close
 * is clicked, which also hands visibility back to the parents' panel. Credits and the offline
 * dialog hide this panel, and EndScroll or OnConnectionErrorOk shows it again. On Android and in
 * the editor, Escape becomes a Close click one frame later.
 */
using UnityEngine;

public class UiOptions : KAUI
{
	private KAWidget mBtnClose;
	private KAWidget mBtnCredits;
	private KAWidget BtnFaceBook;
	private KAToggleButton mBtnMusic;
	/// <summary>
	/// Instantiated fresh on each Credits click; this panel is hidden meanwhile and EndScroll makes
	/// it visible again.
	/// </summary>
	public GameObject _Credits;
	
	private KAWidget mBtnPrivacyPolicy;
	private KAToggleButton mBtnSound;
	
	public LocaleString _NoNetworkMsg = new LocaleString("Oops, you have lost internet connection! Please check your connection and try again.");
	
	private KAWidget mBtnRestore;
	/// <summary>
	/// Set by either audio toggle and read only on Close, so an untouched panel closes without
	/// saving.
	/// </summary>
	private bool mSettingsChanged = false;
	private KAUiGenericDB mUiGenericDB = null;	
	/// <summary>
	/// Latch set on an Escape key-up and consumed on the next Update, so the back action runs at
	/// most once per key press.
	/// </summary>
	private bool mOnBackKeyPressed = false;
	
	protected override void Start()
	{
		mBtnClose = FindItem("BtnClose");
		mBtnCredits = FindItem("BtnCredits");
		mBtnMusic = (KAToggleButton)FindItem("BtnMusic");
		mBtnPrivacyPolicy = FindItem("BtnPrivacyPolicy");
		mBtnSound = (KAToggleButton)FindItem("BtnSound");
		mBtnRestore = FindItem("BtnRestore");		
		// Restore starts hidden; the SetVisibility override keeps it hidden, and only
		// RestoreCompleted(false) shows it.
		mBtnRestore.SetVisibility(false);
		
		// Moves the privacy policy button 60 units along y.
		Vector3 position = mBtnPrivacyPolicy.GetPosition();
		position.y += 60f;
		mBtnPrivacyPolicy.SetPosition(position);
		
		base.Start();
		
		DisplaySoundSettings();
	}
	
	public override void SetVisibility(bool inVisible)
	{
		base.SetVisibility(inVisible);
		// Whenever the panel is shown or hidden, Restore is re-hidden.
		mBtnRestore.SetVisibility(false);
	}	
	
	private void DisplaySoundSettings()
	{
		if (mBtnMusic != null) {
			// A checked toggle means "off", so the check state is the inverse of the setting;
			// music on gives an unchecked button.
			mBtnMusic.SetChecked(!GameSettings.pInstance.pIsMusicOn);
		}
		
		if (mBtnSound != null) {
			mBtnSound.SetChecked(!GameSettings.pInstance.pIsSFXOn);
		}
	}
	
	protected override void Update()
	{
		base.Update();
		if ( (Application.platform == RuntimePlatform.Android) 
			|| Application.isEditor ) 
		{	
			// A press latched on an earlier frame is handled before new input is polled, so the
			// Close click runs one Update after the key-up.
			if (mOnBackKeyPressed) {
				OnBackBtnClick();	
			}
			
			// IsBackBtnEnabled also requires the latch to be clear, which stops a second Escape
			// from queuing another close.
			if ( Input.GetKeyUp(KeyCode.Escape) && IsBackBtnEnabled()) {
				mOnBackKeyPressed = true;	
			}
		}		
	}

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        if (inWidget == mBtnClose)
        {
            if (mSettingsChanged)
            {
                GameSettings.pInstance.SavePairData();
            }
            SetVisibility(false);
            // Closing always returns to the parents' panel registered in ObjRefManager.
            ObjRefManager.pInstance._UiParents.SetVisibility(true);
        }
        else if (inWidget == mBtnCredits)
        {
            if (_Credits != null)
            {
			    GameObject credits = (GameObject)Instantiate(_Credits);
			    KAUiCreditsScroll script = credits.GetComponent<KAUiCreditsScroll>();
                if (script != null)
                {
                    script._MessageObject = this.gameObject;
                }
				
				SetVisibility(false);
            }
        }
        else if (inWidget == mBtnMusic)
        {
            AnalyticAgent.LogEvent("Parents - Options - Music");
            // The inversion matches DisplaySoundSettings: a checked toggle stores false.
            GameSettings.pInstance.pIsMusicOn = !mBtnMusic.IsChecked();
            mSettingsChanged = true;
        }
        else if (inWidget == mBtnSound)
        {
            AnalyticAgent.LogEvent("Parents - Options - Sound");
            GameSettings.pInstance.pIsSFXOn = !mBtnSound.IsChecked();
            mSettingsChanged = true;
        }
        else if (inWidget == mBtnPrivacyPolicy)
        {
            // Offline users get a one-button dialog instead of the browser, and this panel hides
            // behind it.
            if (UtUtilities.IsConnectedToWWW())
            {
                Application.OpenURL("http://www.kidsgames.example/customercare/privacy-policy");
            }
            else
            {
                GameObject UiGenericDB = (GameObject)Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
                mUiGenericDB = UiGenericDB.GetComponent<KAUiGenericDB>();
                mUiGenericDB._MessageObject = this.gameObject;
                mUiGenericDB._OKMessage = "OnConnectionErrorOk";
                // Only the third button shows; its press sends OnConnectionErrorOk to this panel.
                mUiGenericDB.SetButtonVisibility(false,false,true,false,false);
				mUiGenericDB.SetText(_NoNetworkMsg.GetLocalizedString(), false);
                
                // The dialog becomes the exclusive UI with a half-transparent white tint until
                // OnConnectionErrorOk releases it.
                KAUI.SetExclusive(mUiGenericDB, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                SetVisibility(false);
            }
        }
		else if (inWidget == mBtnRestore)
		{
			KAUiUpgrade.PopUpRestore(null, gameObject);
		}
    }

    public void RestoreCompleted(bool bSuccess)
	{
		// Restore reappears only after a failed restore; a success keeps it hidden.
		mBtnRestore.SetVisibility(!bSuccess);
	}
	
	public void EndScroll() {
		SetVisibility(true);
	}
	
    void OnConnectionErrorOk()
    {
        // Releases the exclusive lock, destroys the dialog, clears the reference and then shows
        // the panel again.
        KAUI.RemoveExclusive(mUiGenericDB);        
        if (mUiGenericDB != null)
        {
            Destroy(mUiGenericDB.gameObject);
        }
        mUiGenericDB = null;
		
        SetVisibility(true);
    }
	
	/// <summary>
	/// Back is allowed only when no level is loading, the panel is active, enabled, visible and
	/// interactive, Close is visible and interactive, no other UI holds exclusivity, and no press
	/// is already latched.
	/// </summary>
	private bool IsBackBtnEnabled() {
		return !Application.isLoadingLevel && gameObject.activeSelf && 
			enabled && GetVisibility() && 
			GetState() == KAUIState.INTERACTIVE && 
			mBtnClose.GetState() == KAUIState.INTERACTIVE && mBtnClose.GetVisibility() &&
			(KAUI._GlobalExclusiveUI == null || KAUI._GlobalExclusiveUI == this) && !mOnBackKeyPressed;
	}
	
	/// <summary>
	/// The latch is cleared first, so the back key then follows exactly the same path as tapping
	/// Close.
	/// </summary>
	private void OnBackBtnClick()	{
		mOnBackKeyPressed = false;
		OnClick(mBtnClose);
	}
}
