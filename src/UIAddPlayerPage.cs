/*
 * Runs a child-player picker. After a parent login it fills a drop-down with one entry per child,
 * preselects the last played child or the first one, and logs the chosen child in through
 * LoginManager. Replies come back as OnServiceEvent_ callbacks on this game object, and these
 * re-enable the page or, for an unauthorized user, press Play automatically. The add-player button
 * passes control to UiAuthorize, and after a no-child dialog OnDBClose opens UiAddChild instead.
 * OnParentLogin fills mMenu, mCurrentChildData, mParentAPIKey and mError, and the click and login
 * paths later read them.
 */
using System;
using UnityEngine;
using SpawnMembershipErrors;


public class UIAddPlayerPage : KAUI
{
	/// <summary>
	/// Attached as user data to each drop-down entry, so a selected widget leads back to that
	/// child's login record.
	/// </summary>
	public class ChildData : KAWidgetUserData
	{
		public UserLoginInfo _Info;
	}
	
	
	KAWidget mTxtChildName;

	KAWidget mBtnPlay;


	KAWidget mBtnAddPlayer;
	UiChildLogInMenu mMenu;
	ChildData mCurrentChildData;
	string mParentAPIKey;
	/// <summary>
	/// OnParentLogin sets this to NO_CHILD when no entry was added. OnDBClose and pNoChildError
	/// read it.
	/// </summary>
	ErrorType mError;	

	public bool pNoChildError
	{
		get
		{
			return (mError == ErrorType.NO_CHILD);
		}
	}


	public ChildData pCurrentChildData
	{
		get
		{
			return mCurrentChildData;
		}
		
		set 
		{
			mCurrentChildData = value;
		}
	}
	
	


	protected override void Awake()
	{
		base.Awake();
		// Registers the page so other pages can reach it through ObjRefManager, for example
		// UiAddChild when it sets pCurrentChildData.
		ObjRefManager.pInstance._UIAddPlayerPage = this;
	}


	protected override void Start()
	{
		base.Start();
		mTxtChildName = FindItem("TxtChildName");
		mBtnAddPlayer = FindItem("BtnAddNewPlayer");
		mBtnPlay = FindItem("BtnPlay");

		// The menu is taken from _MenuList only when exactly one menu is configured. OnParentLogin
		// repeats this lookup, so whichever runs first fills mMenu.
		if (mMenu == null && _MenuList.Length == 1)
		{
			mMenu = (UiChildLogInMenu)_MenuList[0];
		}

		mMenu.onItemSelected += OnChildSelected;
		// Starts hidden. OnParentLogin is the path that shows it.
		SetVisibility(false);
	}


    public void ShowChildSelectionMenu(bool visibilityFlag)
    {
        if (LoginManager.pInstance.pParentInfo != null && visibilityFlag)
        {
            OnParentLogin(LoginManager.pInstance.pParentInfo);
        }
    }


    public void ClearMenuItems()
    {
        mMenu.ClearItems();
    }

    protected override void Update()
    {
        base.Update();

        // Polled every frame, so Play is clickable only while UserInfo.pIsReady holds. Each branch
        // checks the current state, so SetState runs only when the state changes.
        if (UserInfo.pIsReady && mBtnPlay.GetState() != KAUIState.INTERACTIVE)
        {
            mBtnPlay.SetState(KAUIState.INTERACTIVE);
        }
        else if (!UserInfo.pIsReady && mBtnPlay.GetState() != KAUIState.DISABLED)
        {
            mBtnPlay.SetState(KAUIState.DISABLED);
        }
    }


	public void OnParentLogin(ParentLoginInfo inParentInfo)
	{


        // Unauthorized users never see the picker, because the end of this method logs their first
        // child in directly.
        if (!LoginManager.pInstance._IsUnauthorizedUser)
        {
            SetVisibility(true);
        }
		


		if (mMenu == null && _MenuList.Length == 1)
		{
			mMenu = (UiChildLogInMenu)_MenuList[0];
		}
		// Reset on every call, since this method runs again from
		// OnServiceEvent_LoginChild_Complete when the menu is empty.
		mError = ErrorType.NONE;
		bool found = false;
		mMenu.ClearItems();
		// Kept for LoginChild, which sends it with the chosen child's UserID.
		mParentAPIKey = inParentInfo.ApiToken;
	    LoginManager.pInstance.pmParentEmailID = inParentInfo.Email;
		mTxtChildName.SetText(string.Empty);
		
		if (inParentInfo.ChildList != null)
		{
			foreach (var item in inParentInfo.ChildList)
			{
				KAWidget w = mMenu.CreateWidget("TemplateName");
				w.SetText(item.UserName);
			    UtDebug.LogWarning(" Name: " + item.UserName + " email: " + item.Email + " userID: " + item.UserID);
				// setSelectedItem finds an entry again through this ChildItem_ plus user-name key.
				w.name = "ChildItem_" + item.UserName;
				w.SetVisibility(true);
				w.SetState(KAUIState.INTERACTIVE);
				ChildData ud = new ChildData();
				ud._Info = item;
				w.SetUserData(ud);
				// The first child in the list becomes the default selection and label.
				if (!found)
				{
					mCurrentChildData = ud;
					mTxtChildName.SetText(item.UserName);
					found = true;
				}
			}

			String lastPlayedChildName = LoginManager.pInstance.GetLastPlayedChildName();
			// If no last-played name is saved, the first child's name is passed; otherwise the
			// saved name is passed. For example, with children Ann and Bo and a saved name Bo, Bo
			// is selected. With nothing saved, Ann is selected. A saved name that matches no entry
			// leaves Ann selected from the loop above.
			setSelectedItem(String.IsNullOrEmpty(lastPlayedChildName) && found ? inParentInfo.ChildList[0].UserName : lastPlayedChildName);


            if (LoginManager.pInstance._IsUnauthorizedUser)
            {
                mBtnAddPlayer.SetState(KAUIState.DISABLED);
            }
            else
            {
                // With _MaxNumChild 3, two entries keep the button interactive and three disable
                // it.
                mBtnAddPlayer.SetState(mMenu.GetNumItems() < LoginManager.pInstance._MaxNumChild ? KAUIState.INTERACTIVE : KAUIState.DISABLED);
            }
		}
        else if(inParentInfo.ChildList ==null)
        {
            Debug.Log("Child list nulllllll");
        }


        
        // Reached when the list is null or empty. The page is disabled, and the dialog's close
        // callback OnDBClose sends the parent to the add-child page.
        if (!found)
        {
            mError = ErrorType.NO_CHILD;
            SetState(KAUIState.DISABLED);
            GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._NoChildExist.GetLocalizedString(), "OnDBClose", base.gameObject, 5);
        }
        else if (LoginManager.pInstance._IsUnauthorizedUser)
        {
            UtDebug.Log("UnauthorizedUser : directly Login Child");
            // An unauthorized user skips the picker and the first child is logged in at once.
            if (mCurrentChildData != null)
            {
                LoginChild();
            }
        }

    }




	public override void OnClick(KAWidget inItem)
	{
		base.OnClick( inItem );
		string itemName = inItem.name;

		if (itemName == "TxtChildName" || itemName == "BtnChildDrop")
		{
			mMenu.UpdateState(!mMenu.GetVisibility());
		}
		else if (itemName == "BtnPlay")
		{
			SetVisibility(false);
			ObjRefManager.pInstance._UiTitle.ShowPlayPage(true);
		}		
		else if (itemName == "BtnAddNewPlayer")
		{
			ObjRefManager.pInstance._UiParents.ShowButtons(false);
			// The limit is checked again on click. Below the limit, the authorize page must
			// confirm the parent's password before UiAddChild opens, and it is shown as exclusive
			// over a half-transparent grey overlay.
			if (mMenu.GetNumItems() >= LoginManager.pInstance._MaxNumChild)
			{
				GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._NumChildError.GetLocalizedString(), "OnDBClose", this.gameObject, 5);
			}
            else if (((ObjRefManager.pInstance._UiAuthorize != null)))
			{			
				SetVisibility(false);
				ObjRefManager.pInstance._UiAuthorize.SetVisibility(true);
				KAUI.SetExclusive(ObjRefManager.pInstance._UiAuthorize, new Color(0.5f,0.5f,0.5f,0.5f));
			}
		}
		else if (itemName == "BtnClose")
		{
			SetVisibility(false);
			ObjRefManager.pInstance._UiTitle.ShowMainPage(true);
		}
	}


	/// <summary>
	/// Named as the callback of every OK dialog this page opens. It destroys the dialog and
	/// re-enables this page and the parents' buttons.
	/// </summary>
	public void OnDBClose()
	{
		GameSettings.DestroyGenericDB();
		SetState(KAUIState.INTERACTIVE);
		ObjRefManager.pInstance._UiParents.ShowButtons(true);

		// Runs only after the no-child dialog. It clears any exclusive UI, hides the picker and
		// opens UiAddChild with inNewUser false, so UiAddChild copies the parent's existing child
		// names.
		if (mError == ErrorType.NO_CHILD && ObjRefManager.pInstance._UiAddChild != null)
		{
			KAUI.SetExclusive(null, null);
		    SetVisibility(false);
            ObjRefManager.pInstance._UiAddChild.Enable(LoginManager.pInstance.pParentInfo.ApiToken, false);           	
		}
	}


	/// <summary>
	/// Does nothing when no entry has that name, so the previous selection and label stay.
	/// </summary>
	public void setSelectedItem(string s)
	{
		KAWidget w = mMenu.FindItem("ChildItem_" + s);
		if (w != null)
		{
			mMenu.SetSelectedItem(w);
			mTxtChildName.SetText(w.GetText());
			mCurrentChildData = (ChildData)w.GetUserData();
		}
	}


	/// <summary>
	/// Returns false with no side effects when the connection check fails or no child is selected.
	/// Otherwise the page stays disabled until an OnServiceEvent_LoginChild_ callback re-enables
	/// it. The child's UserID fills two argument positions.
	/// </summary>
	bool LoginChild()
	{
		if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE) && mCurrentChildData != null)
		{
			SetState(KAUIState.DISABLED);
			LoginManager.pInstance.SaveCurrentChildName(mCurrentChildData._Info.UserName);
            LoginManager.pInstance.LoginChild(mParentAPIKey, mCurrentChildData._Info.UserID, LoginManager.pInstance.pLocale,mCurrentChildData._Info.UserID, this.gameObject);
			return true;
		}
		return false;
	}


	public void SetSelectedPlayerName(KAWidget inItem)
	{
		mTxtChildName.SetText( inItem.GetText() );
		mCurrentChildData = (ChildData)inItem.GetUserData();
		// User info is cleared before a different child logs in.
		ObjRefManager.pInstance._UiParents._IsUpdatedUserInfo = false;
        if (UserInfo.pInstance != null) UserInfo.pInstance.InitUserInfo();

		// LoginChild has already disabled this page. The parents page is disabled as well, and
		// OnServiceEvent_LoginChild_Error re-enables both.
		if (LoginChild())
		{
			SetState(KAUIState.DISABLED);
			ObjRefManager.pInstance._UiParents.SetState(KAUIState.DISABLED);
		}
	}


	public override void SetVisibility(bool inVisible)
	{
		base.SetVisibility(inVisible);
		// mMenu is null before Start. Otherwise the drop-down is closed whenever the page is shown
		// or hidden.
		if (mMenu != null)
		{
			mMenu.UpdateState(false);
		}
	}

	public void OnChildSelected(KAWidget inWidget, KAUIDropDown inDropDown)
    {
        // Only selections from the child drop-down start a login.
        if (inDropDown is UiChildLogInMenu)
        {
            SetSelectedPlayerName(inWidget);
        }
    }

	public void OnServiceEvent_LoginChild_Complete(string childToken)
	{
		// An empty token only re-enables the page, with no navigation.
		if (!string.IsNullOrEmpty(childToken))
		{
			if (LoginManager.pInstance._IsUnauthorizedUser)
			{
				UtDebug.Log("UnauthorizedUser : Child Login Completed");
				ObjRefManager.pInstance._UiParents.ShowButtons(true);
				SetState(KAUIState.INTERACTIVE);
				// For an unauthorized user, pressing Play is simulated here: the page hides and
				// the play page opens.
				OnClick(FindItem("BtnPlay"));
			}
			else
			{
				// The menu is rebuilt when it has no entries.
				if (LoginManager.pInstance.pParentInfo != null && mMenu.GetItemCount() == 0)
				{
					OnParentLogin(LoginManager.pInstance.pParentInfo);
				}
				
				SetVisibility(true);
				ObjRefManager.pInstance._UiParents.ShowButtons(true);
				SetState(KAUIState.INTERACTIVE);				
			}


		}
		else
		{
			SetState(KAUIState.INTERACTIVE);
		}
	}

	public void OnServiceEvent_LoginChild_Error()
    {		
		GameSettings.pInstance.ShowLoadingGears(false);
		SetState(KAUIState.INTERACTIVE);
		ObjRefManager.pInstance._UiParents.SetState(KAUIState.INTERACTIVE);
	}

	public void OnServiceEvent_GetAvatarByUserID_Complete(System.Object inObject)
    {
        // A null reply leaves the page unchanged.
        if (inObject != null)
        {
			SetVisibility(true);
			SetState(KAUIState.INTERACTIVE);
			ObjRefManager.pInstance._UiLogIn.SetVisibility(false);
            AvatarData data = (AvatarData)inObject;

            UserInfo.pDisplayName = data.DisplayName; 
            UserInfo.pDisplayNameID = (int)data.Id;
        }
    }
	
	public void OnServiceEvent_GetAvatarByUserID_Error()
    {
    }
		
	public void OnServiceEvent_SetAvatar_Complete()
    {
    }
}
