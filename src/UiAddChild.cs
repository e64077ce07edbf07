/*
 * Collects a new child's user name, gender and optional birth date, then registers the child for
 * the parent whose API key Enable receives. Year, month and day drop-downs call UpdateDate, which
 * passes the chosen parts to a DateMenu and copies its selected day back into the day label. After
 * a successful registration the parent is logged in again. That reply logs the new child in when
 * it is the parent's only child, and otherwise returns to the login page through
 * LoginManager.OnChildLoginDone. mChildLst mirrors the parent's child names and drives the
 * duplicate check, the limit check and how closing behaves.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using SpawnMembershipErrors;
using UnityEngine;


public class UiAddChild : KAUI
{
	/// <summary>
	/// Set by Enable and sent with RegisterChild.
	/// </summary>
	string mApiKey = string.Empty;

	KAWidget mTxtChildName;
	KAWidget mTxtDay;
	KAWidget mTxtMonth;
	KAWidget mTxtYear;
	
	KAToggleButton mBtnGirl;
	KAToggleButton mBtnBoy;
	UiYearMenu mYearMenu;
	UiMonthMenu mMonthMenu;
	UiDateMenu mDateMenu;
	DateMenu mDOBMenu;
	
	/// <summary>
	/// Null until Enable creates a fresh list. After that it holds the existing names plus each
	/// child registered here.
	/// </summary>
	List<string> mChildLst;
	/// <summary>
	/// True only after a successful registration. Together with a one-name mChildLst, it makes the
	/// parent-login reply log that child in.
	/// </summary>
	bool mIsChildAdded = false;

			

	protected override void Awake()
	{
		base.Awake();
		ObjRefManager.pInstance._UiAddChild = this;
	}   


	protected override void Start()
	{
		base.Start();
		mTxtChildName = FindItem("TxtChildName");
		(mTxtChildName as KAEditBox)._MaxCharacterCount = LoginManager.pInstance._MaxNameChar;
		mTxtDay = FindItem("TxtDay");
		mTxtMonth = FindItem("TxtMonth");
		mTxtYear = FindItem("TxtYear");

		mBtnGirl = FindItem("BtnGirl") as KAToggleButton;
		mBtnBoy = FindItem("BtnBoy") as KAToggleButton;
		mBtnGirl.SetChecked(false);
		mBtnBoy.SetChecked(false);

		// Menus are matched by type. A type that is missing leaves its field null.
		if (_MenuList.Length > 0)
		{
			foreach (KAUIMenu uiMenu in _MenuList)
			{
				if (uiMenu is UiYearMenu)
				{
					mYearMenu = (UiYearMenu)uiMenu;
				}
				else if (uiMenu is UiMonthMenu)
				{
					mMonthMenu = (UiMonthMenu)uiMenu;
				}
				else if (uiMenu is UiDateMenu)
				{
					mDateMenu = (UiDateMenu)uiMenu;
				}
			}
			mDOBMenu = new DateMenu(this, mYearMenu, mMonthMenu, mDateMenu, "TemplateName", "TemplateName", "TemplateName", mYearMenu._NumOfYears);
		}
		mYearMenu.onItemSelected += OnYearSelected;
		mMonthMenu.onItemSelected += OnMonthSelected;
		mDateMenu.onItemSelected += OnDateSelected;

		mYearMenu.SetVisibility(false);
		mMonthMenu.SetVisibility(false);
		mDateMenu.SetVisibility(false);

		// Labels start at each menu's default text. UpdateDate and BtnAddPlayer treat a label
		// equal to the localized default as a part not chosen yet.
		mTxtDay.SetTextByID(mDateMenu._DefaultText._ID, mDateMenu._DefaultText._Text);
		mTxtMonth.SetTextByID(mMonthMenu._DefaultText._ID, mMonthMenu._DefaultText._Text);
		mTxtYear.SetTextByID(mYearMenu._DefaultText._ID, mYearMenu._DefaultText._Text);
	}



	public void OnYearSelected(KAWidget inWidget, KAUIDropDown inDropDown)
	{
		if (inDropDown is UiYearMenu)
		{
			UpdateDate();
		}
	}



	public void OnMonthSelected(KAWidget inWidget, KAUIDropDown inDropDown)
	{
		if (inDropDown is UiMonthMenu)
		{
			UpdateDate();
		}
	}



	public void OnDateSelected(KAWidget inWidget, KAUIDropDown inDropDown)
	{
		if (inDropDown is UiDateMenu)
		{
			UpdateDate();
		}
	}


	/// <summary>
	/// Clears the form every time the component is enabled.
	/// </summary>
	public void OnEnable()
	{
		Reset();
	}


	/// <summary>
	/// Called by UIAddPlayerPage and UiAuthorize with inNewUser false, which copies the parent's
	/// current child names. With true the list stays empty, so closing logs the parent off.
	/// </summary>
	public void Enable(string inApiKey, bool inNewUser)
	{
		// Removes any global exclusive UI so this page can receive input.
		KAUI.RemoveExclusive(KAUI._GlobalExclusiveUI);
		SetVisibility(true);
		mApiKey = inApiKey;
		SetState(KAUIState.INTERACTIVE);

		mChildLst = new List<string>();

		if (!inNewUser && LoginManager.pInstance.pParentInfo != null && LoginManager.pInstance.pParentInfo.ChildList != null)
		{
			foreach (var item in LoginManager.pInstance.pParentInfo.ChildList)
			{
				mChildLst.Add(item.UserName);
			}
		}
	}


	public void UpdateDate()
	{		
		// Runs only once both year and month are chosen. An unset day counts as 1, so choosing
		// only a year and a month passes day 1 to OnDateChange, and the day label then shows the
		// day menu's selected item.
		if (!(mTxtYear.GetText().Equals(mYearMenu._DefaultText.GetLocalizedString())) && !(mTxtMonth.GetText().Equals(mMonthMenu._DefaultText.GetLocalizedString())))
		{
			int selectedYear = int.Parse(mYearMenu.GetSelectedItem().GetText());
			int currentMonth = mMonthMenu.GetCurrentMonth();
			int selectedDate = (mTxtDay.GetText().Equals(mDateMenu._DefaultText.GetLocalizedString())) ? 1 : int.Parse(mTxtDay.GetText());
		
			mDOBMenu.OnDateChange(selectedYear, currentMonth, selectedDate);

			mTxtDay.SetText(mDateMenu.GetSelectedItem().GetText());
		}
	}



	public override void OnClick(KAWidget inItem)
	{
		base.OnClick( inItem );
		string itemName = inItem.name;

		if (itemName == "BtnClose")
		{			
			ShowDOBMenu(false);
			// With a connection, a parent with no children is logged off and sent to the
			// register/login panel. A parent with children is logged in again, and
			// OnServiceEvent_LoginParent_Complete handles the reply. Without a connection the
			// panel opens directly.
			if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
			{
				SetState(KAUIState.DISABLED);
				SetVisibility(false);
				mIsChildAdded = false;
				if (mChildLst.Count == 0)
				{
					LoginManager.pInstance.LogOffParent(this.gameObject);
					ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true, false, true);
				}
				else
				{
                    LoginManager.pInstance.LoginParent( LoginManager.pInstance.pUserName,LoginManager.pInstance.pPassword,string.Empty,LoginManager.pInstance.pLocale,null,this.gameObject );
				}
			}
			else
			{
				SetState(KAUIState.DISABLED);
				SetVisibility(false);
				mIsChildAdded = false;
				ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true, false, true);
			}
			// The registration reward and the registration-page flag are cleared on every close,
			// whichever branch ran.
			UiLogIn._RewardForRegistering = 0;
			UiLogIn.pShowRegistrationPage = false;
		}
		else if (inItem == mBtnGirl)
		{
			ShowDOBMenu(false);
			mBtnGirl.SetChecked(true);
			mBtnBoy.SetChecked(false);
		}
		else if (inItem == mBtnBoy)
		{
			ShowDOBMenu(false);
			mBtnGirl.SetChecked(false);
			mBtnBoy.SetChecked(true);
		}
		else if (itemName == "BtnAddPlayer")
		{
			if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
			{
				ShowDOBMenu(false);
				// The page stays disabled for the whole request. Each early return relies on its
				// dialog's OnDBClose to re-enable it.
				SetState(KAUIState.DISABLED);
				string username = mTxtChildName.GetText().Trim();
				string avatar = string.Empty;

				// The avatar stays empty when neither toggle is checked.
				if (mBtnGirl.IsChecked())
				{
					avatar = "Girl";
				}
				else if (mBtnBoy.IsChecked())
				{
					avatar = "Boy";
				}
					
				// Trimmed names must be non-empty and pass IsValidName.
				if (string.IsNullOrEmpty(username) || !IsValidName(username))
				{
					GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidUserName.GetLocalizedString(), "OnDBClose", base.gameObject, 5);
					return;
				}
				else if (mChildLst.Contains(username, System.StringComparer.OrdinalIgnoreCase))
				{
					string str = UiLogIn.GetStrings()._ChildNameExist.GetLocalizedString();
					str = str.Replace("{name}", username);
					GameSettings.pInstance.ShowOkMessageDialog(str, "OnDBClose", base.gameObject, 5);
					return;
				}
				int birthDay = 0;
				int birthMonth = 0;
				int birthYear = 0;

				// If any of the three parts is unset, the date comes from DateTime.MinValue, which
				// gives day 1, month 1, year 1.
				if (mTxtYear.GetText().Equals(mYearMenu._DefaultText.GetLocalizedString()) || mTxtMonth.GetText().Equals(mMonthMenu._DefaultText.GetLocalizedString()) || mTxtDay.GetText().Equals(mDateMenu._DefaultText.GetLocalizedString()))
				{
					System.DateTime dt = DateTime.MinValue;
					birthDay = int.Parse(dt.ToString("dd"));
					birthMonth = int.Parse(dt.ToString("MM"));
					birthYear = int.Parse(dt.ToString("yyyy"));
				}
				else
				{
					birthDay = int.Parse(mTxtDay.GetText());
					// The month number comes from the month menu, while day and year are parsed
					// from the label text.
					birthMonth = mMonthMenu.GetCurrentMonth();
					birthYear = int.Parse(mTxtYear.GetText());
				}
				// Checked after validation. With _MaxNumChild 3 and three names already in
				// mChildLst, the limit dialog is shown and no request is sent.
				if (mChildLst.Count >= LoginManager.pInstance._MaxNumChild)
				{
					GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._NumChildError.GetLocalizedString(), "OnDBClose", base.gameObject, 5);
				}
				else
				{
					LoginManager.pInstance.RegisterChild(LoginManager.pInstance.pProductName, mApiKey, username, birthDay, birthMonth, birthYear, avatar, null, base.gameObject);
				}
			}
		}
		else if (itemName == "BtnYearDrop")
		{					
			ShowDropdown(mYearMenu.GetVisibility() ? null : mYearMenu);
		}
		else if (itemName == "BtnDayDrop")
		{			
			ShowDropdown(mDateMenu.GetVisibility() ? null : mDateMenu);
		}
		else if (itemName == "BtnMonthDrop")
		{			
			ShowDropdown(mMonthMenu.GetVisibility() ? null : mMonthMenu);
		}
		else
		{
			ShowDOBMenu(false);
		}
	}


	public void OnServiceEvent_RegisterChild_Complete(System.Object inObject)
	{
		UnityEngine.Debug.Log("))))))))))))))))))");
		if (inObject != null)
		{
			// The reply list holds the membership status at index 0 and the service type at index
			// 1.
			System.Collections.ArrayList objLst = (System.Collections.ArrayList) inObject;
			
			MembershipUserStatus status = (MembershipUserStatus) (objLst[0]);
			if (status == MembershipUserStatus.Success)
			{
				// Read from the name field, which still holds the submitted name, so later
				// duplicate checks and the one-child test in OnServiceEvent_LoginParent_Complete
				// include it.
				mChildLst.Add(mTxtChildName.GetText().Trim());
				mIsChildAdded = true;
				// A registration that upgraded the account records a PlayerPrefs flag that the
				// guest account is synced.
				if ((WsServiceType)(objLst[1]) == WsServiceType.UPDATE_ACCOUNT_TO_COPPA)
				{
					PlayerPrefs.SetInt("IS_GUEST_ACCOUNT_SYNCED", 1);
				}
				if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
				{
                    // The parent is logged in again to fetch the updated child list. The reply
                    // arrives in OnServiceEvent_LoginParent_Complete.
                    LoginManager.pInstance.LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword, string.Empty, LoginManager.pInstance.pLocale, null, this.gameObject);
				}
			}
			else if (status == MembershipUserStatus.Membership_NoGuestUserPresent && (WsServiceType)(objLst[1]) == WsServiceType.UPDATE_ACCOUNT_TO_COPPA)
			{
				SetState(KAUIState.INTERACTIVE);
				GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._NoGuestUserPresent.GetLocalizedString(), "OnDBClose", this.gameObject, 5);
			}
			else
			{
				SetState(KAUIState.INTERACTIVE);				
				// Other statuses only re-enable the form. Of these, only Transaction_Failed shows
				// a message.
				if (status == MembershipUserStatus.Transaction_Failed)
				{
					GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._ProviderError.GetLocalizedString(), "OnDBClose", this.gameObject, 5);
				}
			}
		}
		else
		{
			SetState(KAUIState.INTERACTIVE);
			UnityEngine.Debug.LogError("WEB SERVICE CALL Child Registration reture empty!!!");
		}
	}


	public void OnServiceEvent_RegisterChild_Error(System.Object inObject)
	{
		UnityEngine.Debug.LogError( "REGISTER FAILED" );
		SetState(KAUIState.INTERACTIVE);
	}


	public void OnServiceEvent_LoginParent_Complete(System.Object inObject)
	{
		if (inObject != null)
		{
			System.Collections.ArrayList objLst = (System.Collections.ArrayList) inObject;
			// One name with mIsChildAdded set means the child just registered is the parent's only
			// child. That child (ChildList[0]) is logged in straight away, and the reply goes to
			// whichever picker page UiParents._IsInParentsPage selects. The other picker is
			// hidden.
			if (mChildLst.Count == 1 && mIsChildAdded)
			{
				LoginManager.pInstance.pParentInfo = (ParentLoginInfo) objLst[3];
				if (LoginManager.pInstance.pParentInfo != null && LoginManager.pInstance.pParentInfo.LoginStatus == MembershipUserStatus.Success)
				{
					SetVisibility(false);
					GameObject messageObject = null;					
					if (!UiParents._IsInParentsPage)
					{
						ObjRefManager.pInstance._UIAddPlayerPage.pCurrentChildData = new UIAddPlayerPage.ChildData();
						ObjRefManager.pInstance._UIAddPlayerPage.pCurrentChildData._Info = LoginManager.pInstance.pParentInfo.ChildList[0];
						messageObject = ObjRefManager.pInstance._UIAddPlayerPage.gameObject;
						ObjRefManager.pInstance._UiChildLogIn.SetVisibility(false);
					}
					else
					{
						ObjRefManager.pInstance._UiChildLogIn.pCurrentChildData = new UiChildLogIn.ChildData();
						ObjRefManager.pInstance._UiChildLogIn.pCurrentChildData._Info = LoginManager.pInstance.pParentInfo.ChildList[0];
						messageObject = ObjRefManager.pInstance._UiChildLogIn.gameObject;
						ObjRefManager.pInstance._UIAddPlayerPage.SetVisibility(false);
					}
					LoginManager.pInstance.LoginChild(LoginManager.pInstance.pParentInfo.ApiToken, LoginManager.pInstance.pParentInfo.ChildList[0].UserID, LoginManager.pInstance.pLocale, LoginManager.pInstance.pParentInfo.ChildList[0].UserID, messageObject);
					return;
				}
			}
			
			// In every other case the reply list is forwarded to OnChildLoginDone with the login
			// page as receiver.
			ShowDOBMenu(false);
			SetVisibility(false);
			ObjRefManager.pInstance._UiLogIn.SetVisibility(true);
			LoginManager.pInstance.OnChildLoginDone((WsServiceType) (objLst[0]), (WsServiceEvent) (objLst[1]), (float) (objLst[2]), (objLst[3]), objLst[4], ObjRefManager.pInstance._UiLogIn.gameObject);
			// The most recently added name is preselected on the child login page.
			if (mChildLst != null && mChildLst.Count > 0)
			{
				ObjRefManager.pInstance._UiChildLogIn.setSelectedItem(mChildLst.Last());
			}
		}
	}


	public void OnServiceEvent_LoginParent_Error(System.Object inObject)
	{
		if (inObject != null)
		{
			// Errors take the same route back to the login page as the fallback in the complete
			// handler.
			System.Collections.ArrayList objLst = (System.Collections.ArrayList) inObject;
			ShowDOBMenu(false);
			SetVisibility(false);
			ObjRefManager.pInstance._UiLogIn.SetVisibility(true);
			LoginManager.pInstance.OnChildLoginDone((WsServiceType) (objLst[0]), (WsServiceEvent) (objLst[1]), (float) (objLst[2]), (objLst[3]), objLst[4], ObjRefManager.pInstance._UiLogIn.gameObject);
		}
	}


	public void OnServiceEvent_LogoffParent_Complete(System.Object inObject)
	{
		SetVisibility(false);
		ObjRefManager.pInstance._UiLogIn.SetVisibility(true);
	}


	public void OnServiceEvent_LogoffParent_Error(System.Object inObject)
	{
		SetVisibility(false);
		ObjRefManager.pInstance._UiLogIn.SetVisibility(true);
	}




	public void OnDBClose()
	{
		GameSettings.DestroyGenericDB();
		SetState(KAUIState.INTERACTIVE);
	}


	/// <summary>
	/// Showing the page closes the drop-downs and clears the form. Hiding it leaves the fields as
	/// they are.
	/// </summary>
	public override void SetVisibility(bool inVisible)
	{
		base.SetVisibility(inVisible);
		if (inVisible)
		{
			ShowDOBMenu(false);
			Reset();
		}
	}


	public void ShowDOBMenu(bool show)
	{
		if (mDateMenu != null)
		{
			mDateMenu.UpdateState(show);
		}
		if (mMonthMenu != null)
		{
			mMonthMenu.UpdateState(show);
		}
		if (mYearMenu != null)
		{
			mYearMenu.UpdateState(show);
		}
	}


	private void Reset()
	{
		if (mDateMenu != null)
		{
			mTxtDay.SetTextByID(mDateMenu._DefaultText._ID, mDateMenu._DefaultText._Text);
		}
		if (mMonthMenu != null)
		{
			mTxtMonth.SetTextByID(mMonthMenu._DefaultText._ID, mMonthMenu._DefaultText._Text);
		}
		if (mYearMenu != null)
		{
			mTxtYear.SetTextByID(mYearMenu._DefaultText._ID, mYearMenu._DefaultText._Text);
		}
		if (mTxtChildName != null)
		{
			mTxtChildName.SetText(string.Empty);
		}
		if (mBtnBoy != null)
		{
			mBtnBoy.SetChecked(false);
		}
		if (mBtnGirl != null)
		{
			mBtnGirl.SetChecked(false);
		}
	}


	private bool IsValidName(string inName)
	{
		if (string.IsNullOrEmpty(inName))
		{
			return false;
		}
		// Only ASCII letters, digits and underscores are allowed. "Sam_2" passes, while "Sam 2" or
		// "Zoë" fails. The pattern accepts an empty string, which is already refused above.
		string regStr = @"^[a-zA-Z0-9_]*$";
		return System.Text.RegularExpressions.Regex.IsMatch(inName, regStr);
	}


	/// <summary>
	/// Opens only the given menu and closes the other two. Passing null closes all three, which is
	/// how a second click on an open drop-down closes it.
	/// </summary>
	void ShowDropdown(KAUIDropDown menu)
	{
		mYearMenu.UpdateState(mYearMenu == menu);
		mMonthMenu.UpdateState(mMonthMenu == menu);
		mDateMenu.UpdateState(mDateMenu == menu);
	}
}
