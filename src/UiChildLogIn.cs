/*
 * Drop-down child picker shown after a parent logs in. OnParentLogin fills the UiChildLogInMenu
 * with one widget per child, preselects the last played or first child, and enables Add Player
 * while the count is under LoginManager's _MaxNumChild. Picking an entry raises OnChildSelected,
 * which stores that child's data and asks LoginManager to log it in, passing this GameObject
 * alongside the OnServiceEvent_ handlers below. mError records whether the parent had no children,
 * and OnDBClose uses it to open the add-child screen. Start must run before OnParentLogin, because
 * it finds the name label and Add Player button that OnParentLogin uses.
 */
using UnityEngine;
using Jackpot;

public class UiChildLogIn : KAUI
{
	/// <summary>
	/// Payload attached to each menu widget so that a selection maps back to the child's login
	/// info.
	/// </summary>
	public class ChildData : KAWidgetUserData
	{
		public UserLoginInfo _Info;
	}

	private KAWidget mTxtChildName;
	private KAWidget mBtnAddPlayer;
	
	private UiChildLogInMenu mMenu;
	
	private ChildData mCurrentChildData;
	/// <summary>
	/// The parent's API token, captured in OnParentLogin and passed to LoginManager.LoginChild; it
	/// is null until a parent has logged in.
	/// </summary>
	private string mParentAPIKey;
	private ErrorType mError;
	
	private KAUiGenericDB mUiGenericDB;
	
	public bool pNoChildError
	{
		get { return mError == ErrorType.NO_CHILD; }
	}
	
	public ChildData pCurrentChildData
	{
		get{ return mCurrentChildData;}
		set{ mCurrentChildData = value;}
	}
	
	protected override void Awake()
	{
		base.Awake();
		// Registers itself so other screens can reach this one through ObjRefManager.
		ObjRefManager.pInstance._UiChildLogIn = this;
	}
	
	protected override void Start()
	{
		base.Start();
		mTxtChildName 			= FindItem("TxtChildName");
		mBtnAddPlayer 			= FindItem("BtnAddNewPlayer");
		
		// Requires exactly one entry in _MenuList, and that entry must be a UiChildLogInMenu,
		// because the next line dereferences mMenu.
		if (mMenu == null && _MenuList.Length == 1)
		{
			mMenu = (UiChildLogInMenu)_MenuList[0];
		}
		
		mMenu.onItemSelected += OnChildSelected;
		// Starts hidden; OnParentLogin shows it once at least one child has been found.
		SetVisibility(false);
	}
	
	public void ShowChildSelectionMenu(bool visibilityFlag)
	{
		if(LoginManager.pInstance.pParentInfo != null && visibilityFlag)
		{
			OnParentLogin(LoginManager.pInstance.pParentInfo);
		}
	}
	
	public void ClearMenuItems()
	{
		mMenu.ClearItems();
	}
	
	public void OnParentLogin(ParentLoginInfo inParentInfo)
	{
		if (mMenu == null && _MenuList.Length == 1)
		{
			mMenu = (UiChildLogInMenu)_MenuList[0];
		}
		mError = ErrorType.NONE;
		bool found = false;
		// Rebuilds the list from scratch on each call, so repeated logins do not stack duplicate
		// entries.
		mMenu.ClearItems();
		
		mParentAPIKey = inParentInfo.ApiToken;
		
		LoginManager.pInstance.pmParentEmailID = inParentInfo.Email;
		mTxtChildName.SetText(string.Empty);
		
		if (inParentInfo.ChildList != null)
		{
			foreach (UserLoginInfo childInfo in inParentInfo.ChildList)
			{
				KAWidget widget = mMenu.CreateWidget("TemplateName");
				
				widget.SetText(childInfo.UserName);
				UtDebug.LogWarning(" Name: "+childInfo.UserName+" email: "+childInfo.Email+" userID: "+childInfo.UserID);
				// ChildItem_ plus the user name is the key that setSelectedItem searches for. Two
				// children with the same user name produce two widgets with one name, and the
				// lookup returns only one of them.
				widget.name = "ChildItem_"+childInfo.UserName;
				widget.SetVisibility(true);
				widget.SetState(KAUIState.INTERACTIVE);
				ChildData data = new ChildData();
				data._Info = childInfo;
				widget.SetUserData(data);
				
				// Defaults the selection to the first child. With children A and B, the label
				// shows A until setSelectedItem below picks the saved name.
				if (found == false)
				{
					mCurrentChildData = data;
					mTxtChildName.SetText(childInfo.UserName);
					found = true;
				}
			}
			
			// Unauthorized users keep the first child selected. Others get the last played child,
			// falling back to the first child's name when no name was saved.
			if(!LoginManager.pInstance._IsUnauthorizedUser)
			{
				string userName = LoginManager.pInstance.GetLastPlayedChildName();	
				if(userName == string.Empty && found)
				{
					userName = inParentInfo.ChildList[0].UserName;
				}
				setSelectedItem(userName);
			}
			
			if ( LoginManager.pInstance._IsUnauthorizedUser )
			{
				mBtnAddPlayer.SetState(KAUIState.DISABLED);
			}
			else
			{
				// Example: with _MaxNumChild 4, three children leave the button interactive and
				// four disable it.
				mBtnAddPlayer.SetState(mMenu.GetNumItems() < LoginManager.pInstance._MaxNumChild ? KAUIState.INTERACTIVE : KAUIState.DISABLED);
			}
		}
		else if (inParentInfo.ChildList == null)
		{
			Debug.Log("Child list nulllllll");
		}
		
		
		// Covers both a null and an empty ChildList: the panel is disabled and the no-child dialog
		// closes into OnDBClose, which opens the add-child screen.
		if(!found)
		{
			mError = ErrorType.NO_CHILD;
			SetState(KAUIState.DISABLED);
			GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._NoChildExist.GetLocalizedString(), "OnDBClose", this.gameObject, 5);
		}
		else
		{
			SetVisibility(true);
		}
	}
	
	private void OnNoNetworkClose()
	{
		RemoveExclusive(mUiGenericDB);
		Destroy(mUiGenericDB.gameObject);
	}
	
	public override void OnClick(KAWidget inItem)
	{
		string itemName = inItem.name;
		// Connectivity is checked before any item is handled, so with no connection every click
		// only opens the no-network dialog; its OK and close both call OnNoNetworkClose to remove
		// it.
		if(!UtUtilities.IsConnectedToWWW())
		{
			GameObject databaseObject = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
			mUiGenericDB = databaseObject.GetComponent<KAUiGenericDB>();
			SetExclusive(mUiGenericDB, new Color(0.5f, 0.5f, 0.5f, 0.5f));
			mUiGenericDB._MessageObject = this.gameObject;
			mUiGenericDB._OKMessage = "OnNoNetworkClose";
			mUiGenericDB._CloseMessage = "OnNoNetworkClose";
			mUiGenericDB.SetButtonVisibility(false, false, true, false, false);
			mUiGenericDB.SetTextByID(ObjRefManager.pInstance._UiLogIn._Strings._NoNetworkMsg._ID, ObjRefManager.pInstance._UiLogIn._Strings._NoNetworkMsg._Text, false);
		} 
		else if (itemName == "TxtChildName" || itemName == "BtnChildDrop")
		{
			mMenu.UpdateState(!mMenu.GetVisibility());
		}
		else if (itemName == "BtnAddNewPlayer")
		{
			ObjRefManager.pInstance._UiParents.ShowButtons(false);

			// At the limit, shows _NumChildError. Because mError is not NO_CHILD, OnDBClose then
			// restores the parent buttons hidden just above.
			if(mMenu.GetNumItems() >= LoginManager.pInstance._MaxNumChild)
			{
				GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._NumChildError.GetLocalizedString(), "OnDBClose", this.gameObject, 5);
			}
			else if (ObjRefManager.pInstance._UiAuthorize != null)
			{
				SetVisibility(false);
				ObjRefManager.pInstance._UiAuthorize.SetVisibility(true);
				KAUI.SetExclusive(ObjRefManager.pInstance._UiAuthorize, new Color(0.5f, 0.5f, 0.5f, 0.5f));
			}
		}
	}
	
	public void OnDBClose()
	{
		GameSettings.DestroyGenericDB();
		
		SetState(KAUIState.INTERACTIVE);
		
		// NO_CHILD is set only by OnParentLogin when no child was found.
		if (mError == ErrorType.NO_CHILD)
		{
			if (ObjRefManager.pInstance._UiAddChild != null)
			{
				SetExclusive(null, null);
				SetVisibility(false);
				// Reads the token from LoginManager's parent info, so that info must still be set
				// when the dialog closes.
				ObjRefManager.pInstance._UiAddChild.Enable(LoginManager.pInstance.pParentInfo.ApiToken, false);
			}
		}
		else
		{
			ObjRefManager.pInstance._UiParents.ShowButtons(true);
		}
	}
	
	public void setSelectedItem(string s)
	{
		// Does nothing when no widget carries that name, such as for an empty saved name, leaving
		// the earlier selection in place.
		KAWidget w = mMenu.FindItem("ChildItem_"+s);
		if (w != null)
		{
			mMenu.SetSelectedItem(w);
			mTxtChildName.SetText(w.GetText());
			mCurrentChildData = (ChildData)w.GetUserData();
		}
	}
	
	/// <summary>
	/// Returns false and changes nothing when the connection check fails or no child is selected.
	/// Otherwise it disables this panel, saves the child's name as last played, and starts the
	/// login, passing the child's UserID in two argument positions along with messageObject.
	/// </summary>
	public bool LoginChild(GameObject messageObject)
	{
		if(ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE) && mCurrentChildData != null)
		{
			SetState(KAUIState.DISABLED);
			LoginManager.pInstance.SaveCurrentChildName(mCurrentChildData._Info.UserName);
			LoginManager.pInstance.LoginChild(mParentAPIKey, mCurrentChildData._Info.UserID, LoginManager.pInstance.pLocale , mCurrentChildData._Info.UserID ,messageObject);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void SetSelectedPlayerName(KAWidget inItem)
	{
		mTxtChildName.SetText(inItem.GetText());
		
		mCurrentChildData = (ChildData)inItem.GetUserData();
		
		// Clears UiParents' _IsUpdatedUserInfo and reinitializes UserInfo before the new child's
		// login starts.
		ObjRefManager.pInstance._UiParents._IsUpdatedUserInfo = false;
		if (UserInfo.pInstance != null)
		{
			UserInfo.pInstance.InitUserInfo();
		}
		if (LoginChild(gameObject))
		{
			// Once a login has started, both this panel and the parent screen stay disabled.
			// OnServiceEvent_LoginChild_Error re-enables both, and the completion handler
			// re-enables this panel.
			SetState(KAUIState.DISABLED);
			ObjRefManager.pInstance._UiParents.SetState(KAUIState.DISABLED);
		}
	}

	public override void SetVisibility(bool inVisible)
	{
		base.SetVisibility(inVisible);
		if (mMenu != null)
		{
			// Collapses the drop-down whenever visibility changes, so it never reappears already
			// expanded.
			mMenu.UpdateState(false);
		}
	}

	public void SetAddPlayerButtonVisibility(bool isVisible)
	{
		// The button shows only while a parent is logged in, whatever isVisible says.
		mBtnAddPlayer.SetVisibility(isVisible && LoginManager.pInstance.pParentInfo != null);
	}
	
	//Callbacks
	public void OnChildSelected(KAWidget inWidget, KAUIDropDown inDropDown)
	{
		// Ignores selection events from any other drop-down type.
		if (inDropDown is UiChildLogInMenu)
		{
			SetSelectedPlayerName(inWidget);
		}
	}
	
		//Service Events
	public void OnServiceEvent_LoginChild_Complete(string childToken)
	{
		UtDebug.Log("UiChildLogin ........ LoginChild_Complete");
		// A null or empty token counts as failure: the panel is only re-enabled.
		if(!string.IsNullOrEmpty(childToken))
		{
			LoginManager.pInstance.pIsLoggedIn = true;
			
			if (LoginManager.pInstance.pParentInfo != null)
			{
				if (mMenu!=null)
				{
					// Rebuilds the menu from the parent info only when the menu holds no items.
					if (mMenu.GetItemCount() == 0)
					{
						OnParentLogin(LoginManager.pInstance.pParentInfo);
					}
				}
			}				
			SetVisibility(true);
			ObjRefManager.pInstance._UiParents.ShowButtons(true);
			SetState(KAUIState.INTERACTIVE);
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

	public void OnServiceEvent_GetAvatarByUserID_Complete(object inObject=null)
	{
		if (inObject != null)
		{
			SetState(KAUIState.INTERACTIVE);
			ObjRefManager.pInstance._UiLogIn.SetVisibility(false);
			
			AvatarData avatarData = (AvatarData)inObject;
			
			UserInfo.pDisplayName = avatarData.DisplayName;
			UserInfo.pDisplayNameID = avatarData.Id.Value;
		}
	}
	
	public void OnServiceEvent_GetAvatarByUserID_Error()
	{
	}
	
	public void OnServiceEvent_SetAvatar_Complete()
	{
	}
}
	/// <summary>
	/// Drop-down whose background sprite is resized to fit its entries every time its visibility
	/// changes.
	/// </summary>
	public class UiChildLogInMenu : KAUIDropDown
	{
		private float mMenuBkgHeightOffsetY = 4f;

		public override void SetVisibility(bool inVisible)
		{
			base.SetVisibility(inVisible);
			SetMenuBkgScale();
		}

		public void SetMenuBkgScale()
		{
			if(_DefaultGrid != null && _BackgroundObject != null)
			{
				// Counts every child transform under the grid, whether or not that widget is
				// currently shown.
				int cellCount = _DefaultGrid.transform.GetChildCount();
				UISlicedSprite bgSprite = _BackgroundObject.gameObject.GetComponentInChildren<UISlicedSprite>();
				if(bgSprite != null)
				{
					Vector3 scale = bgSprite.transform.localScale;
					// Example: cellHeight 40 and three cells give (40 + 4) * 3 = 132. The x and z
					// of the scale are kept.
					scale.y = (_DefaultGrid.cellHeight + mMenuBkgHeightOffsetY) * cellCount;
						
					if(_BackgroundObject != null)
					{
						bgSprite.transform.localScale = scale;
					}
				}
			}
		}
	}
