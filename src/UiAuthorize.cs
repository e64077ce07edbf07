/*
 * Asks the parent to re-enter a password before the add-child page opens. Submit sends
 * LoginManager's stored user name with the typed password to AuthenticateUser. A true reply
 * enables UiAddChild with the parent's API token, while false or an error re-enables this page.
 * Close returns to the child picker, login page, play page or main page, depending on UiParents
 * and the login state.
 */
using UnityEngine;


public class UiAuthorize : KAUI
{
	KAEditBox mTxtPasword;
	
	/// <summary>
	/// Applied to the password box in Start.
	/// </summary>
	public int _PasswordMaxCharCount = 20;

	
	protected override void Awake()
	{
		base.Awake();
		ObjRefManager.pInstance._UiAuthorize = this;
	}


	protected override void Start()
	{
		base.Start();
		mTxtPasword = (KAEditBox)FindItem("TxtPassword");
		mTxtPasword._MaxCharacterCount = _PasswordMaxCharCount;
	}


	public override void OnClick(KAWidget inItem)
	{
		base.OnClick( inItem );
		string itemName = inItem.name;

		if (itemName == "BtnSubmit")
		{
			if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
			{
				// Disabled before the empty check. The dialog's OnDBClose then re-enables the
				// page.
				SetState(KAUIState.DISABLED);
				if (string.IsNullOrEmpty(mTxtPasword.GetText()))
				{
					GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidPasswordLength.GetLocalizedString(), "OnDBClose", this.gameObject, 5);
					return;
				}
				LoginManager.pInstance.AuthenticateUser(LoginManager.pInstance.pUserName, mTxtPasword.GetText(), null, this.gameObject);
			}
		}
		else if (itemName == "BtnClose")
		{
			SetState(KAUIState.INTERACTIVE);
			SetVisibility(false);
			KAUI.RemoveExclusive(this);			
			// Inside the parents page, the child login page's no-child flag decides between
			// showing the login page and the child login page.
			if (UiParents._IsInParentsPage)
			{
				ObjRefManager.pInstance._UiParents.ShowButtons(true);
				if (ObjRefManager.pInstance._UiChildLogIn.pNoChildError)
				{
					ObjRefManager.pInstance._UiLogIn.SetVisibility(true);
				}
				else
				{
					ObjRefManager.pInstance._UiChildLogIn.SetVisibility(true);
				}
			}
			else if (LoginManager.pInstance.pIsLoggedIn)
			{
				ObjRefManager.pInstance._UiTitle.ShowPlayPage(true);
			}
			else
			{
				ObjRefManager.pInstance._UiTitle.ShowMainPage(true);
			}
		}
	}


	public void OnServiceEvent_AuthenticateUser_Complete(System.Object inObject)
	{
		// The reply is cast to bool. False, or a missing login page, shows the invalid-password
		// dialog and leaves the page disabled until OnDBClose runs.
		if (!(bool)inObject || ObjRefManager.pInstance._UiLogIn == null )
		{
			GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidPassword.GetLocalizedString(), "OnDBClose", this.gameObject, 5);
		}
		else if (ObjRefManager.pInstance._UiAddChild != null)
		{		
			KAUI.RemoveExclusive(this);
			SetState(KAUIState.INTERACTIVE);
			SetVisibility(false);
			ObjRefManager.pInstance._UiAddChild.Enable(LoginManager.pInstance.pParentInfo.ApiToken, false);
		}
	}

	public void OnServiceEvent_AuthenticateUser_Error(System.Object inObject)
	{
		SetState(KAUIState.INTERACTIVE);
	}

	public void OnDBClose()
	{
		GameSettings.DestroyGenericDB();
		SetState(KAUIState.INTERACTIVE);
	}


	public void OnEnable()
	{
		Reset();
	}


	public override void SetVisibility(bool inVisible)
	{
		base.SetVisibility(inVisible);
		if (inVisible)
		{
			Reset();
		}
	}


	/// <summary>
	/// Clears the password whenever the page is enabled or shown.
	/// </summary>
	void Reset()
	{
		if (mTxtPasword != null)
		{
			mTxtPasword.SetText(string.Empty);
		}
	}
}
