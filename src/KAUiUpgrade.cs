/*
 * Drives the full-version upgrade screen as one instance that persists across scenes. Showing the
 * screen pauses the game and takes exclusive input; hiding it unpauses and re-shows the interface
 * that opened it. Buying and restoring go through KAUiIAP, which is given this object and the name
 * of the method to report back to, OnPurchaseCompleted or OnRestoreCompleted. On success either
 * flow unlocks the full version, and both then hide the screen and show an OK dialog whose button
 * calls DestroyGenericMessage. PopUp and PopUpRestore act only while the full version is locked
 * and an instance exists.
 */
using UnityEngine;

public class KAUiUpgrade : KAUI
{
	public			LocaleString	_PurchaseSuccessfullMsg	= new LocaleString("Purchase Successfull");
	public			LocaleString	_PurchaseFailedMsg		= new LocaleString("Purchase Failed");
	public			LocaleString	_RestoreSuccessfullMsg	= new LocaleString("Restore Successfull");
	public			LocaleString	_RestoreFailedMsg		= new LocaleString("Restore Failed");

	private	KAWidget		mBtnClose;
	private	KAWidget		mBtnBuy;
	private	KAWidget		mBtnRestore;
	private	KAUI			mParentInterface;
	private GameObject		mMsgObj;
	
	private static	KAUiUpgrade mInstance = null;
	private	string			_UpgradeAppStoreID = "mobuyfullversion";
	
	public static KAUiUpgrade	pInstance
	{
		get
		{
			return mInstance;
		}
	}
	
	/// <param name="isPaused">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void SetPauseStatus(bool isPaused)
	{
		// Can't use "if(isPaused == BeavertManager.pInstance.pIsPaused)" because
		// there are cases when we open the in animation and then launch the upgrade screen
		// we still need to pause the game (on the next open/close animation cycle 
		// that will get unpaused)
		
		if (BeaversManager.pInstance != null)
		{
			BeaversManager.pInstance.SetPauseStatus(isPaused);
		}
		else
		{
			// Without a BeaversManager, the pause falls back to freezing or restoring
			// Time.timeScale.
			if (isPaused == true)
				Time.timeScale = 0;
			else
				Time.timeScale = 1;
		}
	}
	
	protected override void Start()
	{		
		// A later copy destroys itself before base.Start, leaving the first instance in place.
		if (mInstance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		mInstance = this;		
		
		base.Start();
		
		mBtnClose = FindItem("BtnClose");		
		mBtnBuy = FindItem("BtnBuyNow");
		mBtnRestore = FindItem("BtnRestore");
	}
	
	public override void SetVisibility(bool Visible)
	{		
		base.SetVisibility (Visible);
		
		if (Visible)
		{
			SetPauseStatus(true);
			
			SetState(KAUIState.INTERACTIVE);
			KAUI.SetExclusive(this);
		}
		else
		{
			SetPauseStatus(false);
			
			KAUI.RemoveExclusive(this);
			
			// The parent is cleared after being re-shown so a later hide does not show it again.
			if (mParentInterface != null)
			{
				mParentInterface.SetVisibility(true);
				mParentInterface = null;
			}
		}
	}
	
	public void OnDestroy()
	{
		Debug.Log("OnDestroy");
	}

	
	protected override void Update()
	{
		base.Update();
	}

	public override void OnClick(KAWidget inWidget)
	{
		base.OnClick(inWidget);
		
		if(inWidget == mBtnBuy)
		{
		    if (UtUtilities.IsConnectedToWWW())
			{
	            SetState(KAUIState.DISABLED);
				KAUiIAP.pInstance.BuyProduct(_UpgradeAppStoreID, gameObject, "OnPurchaseCompleted");
			}
			else
			{
				// Without a connection the screen closes first, then the no-internet message is
				// shown.
				SetVisibility(false);
				
				BeaversManager.ShowGenericMessage(GameSettings.pInstance._NoInternetMsg._Text, false, gameObject);
			}
		}
		else if(inWidget == mBtnClose)
		{
			SetVisibility(false);
		}
		else if(inWidget == mBtnRestore)
		{
			PopUpRestore(mParentInterface, null);
		}
		else
		{
			Debug.LogError("Warning : why are we here?");
		}
	}
	
	public void OnPurchaseCompleted(bool bSuccess)
	{
		if (bSuccess == true)
		{
			Debug.Log("OnPurchaseSuccessful in UiUpgrade");
			
			GameSettings.pInstance.UnlockFullVersion();
			
			SetVisibility(false);
			GameSettings.pInstance.ShowOkMessageDialog(_PurchaseSuccessfullMsg._Text, "DestroyGenericMessage", gameObject, 0);
			
			// Pair data is saved here only on purchase success; the restore path does not call it.
			GameSettings.pInstance.SavePairData();
		}
		else
		{
			UtDebug.Log("OnPurchaseFailed in UiUpgrade");
			SetVisibility(false);
			GameSettings.pInstance.ShowOkMessageDialog(_PurchaseFailedMsg._Text, "DestroyGenericMessage", gameObject, 0);
		}
	}
	
	public void OnRestoreCompleted(bool bSuccess)
	{
		SetVisibility(false);
		
		if (bSuccess == true)
		{
			Debug.Log("OnRestoreCompleted in UiUpgrade");
			
			GameSettings.pInstance.UnlockFullVersion();
	
			GameSettings.pInstance.ShowOkMessageDialog(_RestoreSuccessfullMsg._Text, "DestroyGenericMessage", gameObject, 0);
		}
		else
		{
			GameSettings.pInstance.ShowOkMessageDialog(_RestoreFailedMsg._Text, "DestroyGenericMessage", gameObject, 0);
		}
	
		// mMsgObj is set by PopUpRestore and is null when restore started from this screen's
		// button; it is told the result through RestoreCompleted.
		if (mMsgObj != null)
		{
			// It could have been destroyed in case of "free gold" as a result of success -
			mMsgObj.SendMessage("RestoreCompleted", bSuccess, SendMessageOptions.DontRequireReceiver);	
		}
	}
	
	public void DestroyGenericMessage()
	{
		GameSettings.DestroyGenericDB();
	}
	
	public static void PopUp(KAUI parentInterface)
	{
		if(GameSettings.pInstance.pIsFullVersion == false && pInstance != null)
		{
			pInstance.SetVisibility(true);
			// SetVisibility(true) does not read mParentInterface, so assigning it afterwards still
			// lets the later hide re-show it.
			pInstance.mParentInterface = parentInterface;
		}
	}
	
	public static void PopUpRestore(KAUI parentInterface, GameObject msgObj)
	{
		if (GameSettings.pInstance.pIsFullVersion == false && pInstance != null)
		{	
			pInstance.mParentInterface = parentInterface;
			// These are stored before the connectivity check, so they stay set even when the
			// no-internet message is shown instead.
			pInstance.mMsgObj = msgObj;
			
		    if (UtUtilities.IsConnectedToWWW())
			{
				KAUiIAP.pInstance.RestoreTransactions(pInstance._UpgradeAppStoreID, pInstance.gameObject, "OnRestoreCompleted");
			}
			else
			{
				BeaversManager.ShowGenericMessage(GameSettings.pInstance._NoInternetMsg._Text, false, pInstance.gameObject);
			}
		}
	}
}
