/*
 * Child picker built from a fixed set of button widgets. OnParentLogin writes each child's name
 * and data onto _ChildSelectButtons in order and picks the last played child; clicking a button
 * moves _HighlightObject onto it and immediately logs that child in through LoginManager. Update
 * watches UserInfo.pIsReady to re-enable the screen and Play once the child's data is ready, and
 * turns an Escape or back-key release into a Back click on the next frame. Unauthorized users skip
 * the choice: the selected child is logged in directly and Play is clicked for them when the login
 * completes. The static mCurrentChildButtonWidget and _IsChildSelectedFirstTime outlive one
 * showing, so a later ShowChildSelectionInfo(true) can reselect the previous button.
 */
using UnityEngine;

public class UiChildSelection : KAUI
{
	/// <summary>
	/// Per-button payload linking a button back to the child's login info. It is a separate type
	/// from UiChildLogIn.ChildData, although the fields match.
	/// </summary>
	public class ChildData : KAWidgetUserData
	{
		public UserLoginInfo _Info;
	}
	
	private ChildData mCurrentChildData;
	private string mParentAPIKey;
	private ErrorType mError;
	/// <summary>
	/// False until Update sees UserInfo ready after a login. Back and each new selection reset it,
	/// so the screen is re-enabled again once the data is ready.
	/// </summary>
	public bool _IsUpdatedUserInfo = false;
	/// <summary>
	/// Static, so the chosen button survives this screen being hidden; ClearButtons does not reset
	/// it.
	/// </summary>
	public static KAWidget mCurrentChildButtonWidget = null;
	private KAWidget mBtnBack;
	private KAWidget mBtnPlay;
	public KAWidget[] _ChildSelectButtons;
	public GameObject _HighlightObject;	
	/// <summary>
	/// Set by the first real button click. Until then Play stays hidden and disabled, even when a
	/// last played child is known.
	/// </summary>
	public static bool _IsChildSelectedFirstTime = false;
	private KAUiGenericDB mUiGenericDB;
	/// <summary>
	/// Set when the back key is released and consumed by the next Update, which calls
	/// OnBackBtnClick.
	/// </summary>
	private bool mOnBackKeyPressed = false;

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
		ObjRefManager.pInstance._UiChildSelection = this;
	}

	protected override void Start()
	{
		mBtnBack   = FindItem("BtnBack");
		mBtnPlay   = FindItem("BtnPlay");
		base.Start();
		mBtnBack.SetState(KAUIState.INTERACTIVE);
		mBtnPlay.SetVisibility(false);
		mBtnPlay.SetState(KAUIState.DISABLED);
	}

	/// <summary>
	/// Returns null when no button carries the name ChildItem_ plus name.
	/// </summary>
	public KAWidget GetChildSelectedButtonWidget(string name)
	{
		KAWidget kaWidgetButton = null;
		foreach(KAWidget button in _ChildSelectButtons)
		{
			if(button.name == "ChildItem_"+name)
			{
				kaWidgetButton = button;
				break;
			}
		}
		return kaWidgetButton;
	}
	
	public void ShowChildSelectionInfo (bool visibilityFlag)
	{
		if (LoginManager.pInstance.pParentInfo != null && visibilityFlag)
		{
			OnParentLogin(LoginManager.pInstance.pParentInfo);
		}
		if(!LoginManager.pInstance._IsUnauthorizedUser)
		{
			SetVisibility(visibilityFlag);			
		}
		if (visibilityFlag)
		{
			mBtnPlay.SetVisibility(true);
			string lastPlayedchild = LoginManager.pInstance.GetLastPlayedChildName();
			// Only a saved name replaces the static selection; with none, the widget from the
			// previous showing is kept.
			if(lastPlayedchild!=string.Empty)
			{
				mCurrentChildButtonWidget = GetChildSelectedButtonWidget(lastPlayedchild);
			}
			// Replays a click on the remembered button, which re-highlights it and logs that child
			// in again if a connection exists.
			if (mCurrentChildButtonWidget != null && _IsChildSelectedFirstTime)
			{
				OnClick(mCurrentChildButtonWidget);
			}
			// Example: a saved child name with no button clicked yet keeps Play hidden, because
			// _IsChildSelectedFirstTime is still false.
			if ((mCurrentChildButtonWidget == null || !_IsChildSelectedFirstTime))
			{
				mBtnPlay.SetVisibility(false);
			}
		}
		else
		{
			mBtnPlay.SetVisibility(false);
			_HighlightObject.SetActive(false);
		}
	}

	protected override void Update()
	{
		base.Update();
	
		// While UserInfo is not ready, Play is forced disabled every frame. The first ready frame
		// after _IsUpdatedUserInfo was cleared re-enables this screen and the title screen.
		if (UserInfo.pIsReady)
		{
			if (!_IsUpdatedUserInfo)
			{
				_IsUpdatedUserInfo = true;
				SetState(KAUIState.INTERACTIVE);
				ObjRefManager.pInstance._UiTitle.SetState(KAUIState.INTERACTIVE);
			}
			
			if(mBtnPlay.GetState() != KAUIState.INTERACTIVE && mCurrentChildButtonWidget != null && _IsChildSelectedFirstTime)
			{
				mBtnPlay.SetState(KAUIState.INTERACTIVE);
			}
			
		}
		else
		{
			if (mBtnPlay.GetState() != KAUIState.DISABLED)		
			{
				mBtnPlay.SetState(KAUIState.DISABLED);
			}
		}
		// Also runs in the Editor. The flag set on key release is acted on at the start of the
		// next Update, so the Back click lands one frame after the release.
		if(Application.platform == RuntimePlatform.Android || Application.isEditor)//Android back-key
		{
			if(mOnBackKeyPressed)
			{
				OnBackBtnClick();
			}
			if((Input.GetKeyUp(KeyCode.Escape))&&(IsBackBtnEnabled()))//Exit Button
			{
				mOnBackKeyPressed = true;
			}
		}
	}
	
	public void ClearButtons()
	{
		foreach (KAWidget button in _ChildSelectButtons)
		{
			// Also hides the highlight, except when the array is empty. Button names keep their
			// old ChildItem_ value.
			_HighlightObject.SetActive(false);
			button.SetText(string.Empty);
			button.SetVisibility(false);
		}
	}
	
	public void OnParentLogin(ParentLoginInfo inParentInfo)
	{
		// Unauthorized users keep this screen hidden while their child is logged in directly.
		if(!LoginManager.pInstance._IsUnauthorizedUser)
		{
			SetVisibility(true);
		}
		mError = ErrorType.NONE;
		bool found = false;
		ClearButtons();
		
		mParentAPIKey = inParentInfo.ApiToken;
		
		LoginManager.pInstance.pmParentEmailID = inParentInfo.Email;
			
		if (inParentInfo.ChildList != null)
		{
			int buttonIndex = 0;
			foreach (UserLoginInfo childInfo in inParentInfo.ChildList)
			{
				// Buttons are used in order, so the array must hold at least as many buttons as
				// the parent has children; a further child indexes past the end and throws.
				KAWidget widget = _ChildSelectButtons[buttonIndex++];
				
				widget.SetText(childInfo.UserName);
				widget.name = "ChildItem_"+childInfo.UserName;
				widget.SetVisibility(true);
				widget.SetState(KAUIState.INTERACTIVE);
				ChildData data = new ChildData();
				data._Info = childInfo;
				widget.SetUserData(data);
				if (found == false)
				{
					mCurrentChildData = data;
					found = true;
				}
			}
			// The last played child overrides the first-child default when a button with that name
			// exists.
			setSelectedItem(LoginManager.pInstance.GetLastPlayedChildName());
			
		}
		else if (inParentInfo.ChildList == null)
		{
			Debug.Log("Child list nulllllll");
		}
		// Reached for a null or empty ChildList; the dialog closes into OnDBClose, which opens the
		// add-child screen.
		if(!found)
		{
			mError = ErrorType.NO_CHILD;
			SetState(KAUIState.DISABLED);
			GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._NoChildExist.GetLocalizedString(), "OnDBClose", this.gameObject, 5);
		}
		else if(LoginManager.pInstance._IsUnauthorizedUser)
		{
			UtDebug.Log("UnauthorizedUser : directly login child");
			// If a child is already logged in, the completion handler runs with
			// ProductConfig.pToken instead of starting a new login.
			if(!LoginManager.pInstance.pIsLoggedIn)
			{
				if(mCurrentChildData != null)
				{
					LoginChild();
				}
			}
			else
			{
				OnServiceEvent_LoginChild_Complete(ProductConfig.pToken);
			}
		}
	}

	public override void OnClick(KAWidget inItem)
	{
		// Back hides this screen and returns either to the parents page or to the title's main
		// page, depending on UiParents._IsInParentsPage.
		if (inItem == mBtnBack)
		{
			ShowChildSelectionInfo(false);
			_IsUpdatedUserInfo = false;
			if(UiParents._IsInParentsPage)
			{
				ObjRefManager.pInstance._UiParents.SetVisibility(true);
			}
			else
			{
				ObjRefManager.pInstance._UiTitle.ShowMainPage(true);
			}
		}
		else if (inItem == mBtnPlay)
		{	
			// Play does nothing while there is no connection.
			if (UtUtilities.IsConnectedToWWW())
			{
				ShowChildSelectionInfo(false);
				ObjRefManager.pInstance._UiTitle.ShowPlayPage(true);
			}
		}
		else
		{
			if(UtUtilities.IsConnectedToWWW())
			{
				foreach (KAWidget button in _ChildSelectButtons)
				{
					if (button == inItem)
					{
						Vector3 pos = button.transform.position;
						// Keeps the highlight's own z, so only its x and y follow the button.
						_HighlightObject.transform.position = new Vector3(pos.x, pos.y, _HighlightObject.transform.position.z);
						_HighlightObject.SetActive(true);
						mCurrentChildButtonWidget = inItem;
						_IsChildSelectedFirstTime = true;
						SetSelectedPlayerName(inItem);
						mBtnPlay.SetVisibility(true);
						break;
					}
				}
			}
			else
			{
				// With no connection, a child click opens the no-network dialog instead; closing
				// it calls OnNoNetworkClose.
				GameObject databaseObject = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
				mUiGenericDB = databaseObject.GetComponent<KAUiGenericDB>();
				SetExclusive(mUiGenericDB, new Color(0.5f, 0.5f, 0.5f, 0.5f));
				mUiGenericDB._MessageObject = this.gameObject;
				mUiGenericDB._OKMessage = "OnNoNetworkClose";
				mUiGenericDB._CloseMessage = "OnNoNetworkClose";
				mUiGenericDB.SetButtonVisibility(false, false, true, false, false);
				mUiGenericDB.SetTextByID(ObjRefManager.pInstance._UiLogIn._Strings._NoNetworkMsg._ID, ObjRefManager.pInstance._UiLogIn._Strings._NoNetworkMsg._Text, false);
			}
		}
	}

	
	private void OnNoNetworkClose()
	{
		RemoveExclusive(mUiGenericDB);
		Destroy(mUiGenericDB.gameObject);
		// Closing the no-network dialog also leaves this screen, as if Back had been clicked.
		OnClick(mBtnBack);
	}

//Service Events
	public void OnServiceEvent_LoginChild_Complete(string childToken)
	{
		if(!string.IsNullOrEmpty(childToken))
		{
			if(LoginManager.pInstance._IsUnauthorizedUser)
			{
				UtDebug.Log("UnauthorizedUser : Child Login completed");
				// For unauthorized users a completed login hides the register panel and clicks
				// Play, which hides this screen and opens the title's play page.
				ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(false, false, false);
				SetState(KAUIState.INTERACTIVE);
				OnClick(FindItem("BtnPlay"));
				GameSettings.pInstance.ShowLoadingGears(false);
			}
			else
			{
				SetVisibility(true);
				if (LoginManager.pInstance.pParentInfo != null)
				{
					// ChildList must be non-null here. The buttons are rebuilt only when the
					// parent has zero children.
					if (LoginManager.pInstance.pParentInfo.ChildList.Length == 0)
					{
						OnParentLogin(LoginManager.pInstance.pParentInfo);
					}
				}
			}
		}
		else
		{
			SetState(KAUIState.INTERACTIVE);
			Debug.LogError("WEB SERVICE CALL LoginChild reture NULL!!!");
		}
	}

	public void OnServiceEvent_LoginChild_Error()
	{
		UtDebug.LogError("WEB SERVICE CALL LoginChild FAILED!!!");
		GameSettings.pInstance.ShowLoadingGears(false);
		// Unauthorized users get the register/login panel back; others get this screen and the
		// title screen re-enabled.
		if(LoginManager.pInstance._IsUnauthorizedUser)
		{
			UtDebug.LogError("UnauthorizedUser : LoginChild FAILED!");
			ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true ,false ,true);
			SetState(KAUIState.INTERACTIVE);
		}
		else
		{
			SetState(KAUIState.INTERACTIVE);
			ObjRefManager.pInstance._UiTitle.SetState(KAUIState.INTERACTIVE);
		}
	}

	public void OnServiceEvent_GetAvatarByUserID_Complete(object inObject=null)
	{
		if (inObject != null)
		{
			SetState(KAUIState.INTERACTIVE);
			ObjRefManager.pInstance._UiLogIn.SetVisibility(false);
			UiCursorManager.SetCursor("Loading", false);

			AvatarData avatarData = (AvatarData)inObject;
			
			UserInfo.pDisplayName = avatarData.DisplayName;
			UserInfo.pDisplayNameID = avatarData.Id.Value;
		}
	}

	public void OnServiceEvent_GetAvatarByUserID_Error()
	{
		Debug.LogError("GET_AVATAR_BY_USER_ID return null!!");
	}

	public void OnServiceEvent_SetAvatar_Complete()
	{
	}
	
	public void OnDBClose()
	{
		GameSettings.DestroyGenericDB();
		
		SetState(KAUIState.INTERACTIVE);
		
		// Unlike UiChildLogIn, nothing further is restored when the error is not NO_CHILD.
		if (mError == ErrorType.NO_CHILD)
		{
			if (ObjRefManager.pInstance._UiAddChild != null)
			{
				SetExclusive(null, null);
				SetVisibility(false);
				ObjRefManager.pInstance._UiAddChild.Enable(LoginManager.pInstance.pParentInfo.ApiToken, false);
			}
		}
	}
	
	public void setSelectedItem(string s)
	{
		// Leaves mCurrentChildData unchanged when no button matches.
		foreach(KAWidget w in _ChildSelectButtons)
		{
			if (w.name == "ChildItem_"+s)
			{
				mCurrentChildData = (ChildData)w.GetUserData();
				break;
			}
		}
	}
	
	private bool LoginChild()
	{
		if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE) && mCurrentChildData != null)
		{
			// BUSY is the state that remains until a login callback, or Update once UserInfo is
			// ready, sets INTERACTIVE.
			SetState(KAUIState.DISABLED);
			SetState(KAUIState.BUSY);
			LoginManager.pInstance.SaveCurrentChildName(mCurrentChildData._Info.UserName);
			LoginManager.pInstance.LoginChild(mParentAPIKey, mCurrentChildData._Info.UserID, LoginManager.pInstance.pLocale, mCurrentChildData._Info.UserID, gameObject);
			return true;
		}
		return false;
	}
	public void SetSelectedPlayerName(KAWidget inItem)
	{
		mCurrentChildData = (ChildData)inItem.GetUserData();
		_IsUpdatedUserInfo = false;
		if (UserInfo.pInstance != null)
		{
			UserInfo.pInstance.InitUserInfo();
		}
		GameSettings.pInstance.ShowLoadingGears(true);
		if (LoginChild())
		{
			SetState(KAUIState.DISABLED);
			ObjRefManager.pInstance._UiTitle.SetState(KAUIState.DISABLED);
		}
	}

	public override void SetVisibility(bool inVisible)
	{
		base.SetVisibility(inVisible);
		// Play shows only when a button has been chosen and the screen is being shown; showing
		// also re-enables the screen.
		if ( mCurrentChildButtonWidget != null && inVisible == true)
		{
			mBtnPlay.SetVisibility(true);
			SetState(KAUIState.INTERACTIVE);
		}
		else
		{
			mBtnPlay.SetVisibility(false);
		}
	}
	
	private bool IsBackBtnEnabled()
	{
		// The back key counts only while no level is loading, the object and component are active,
		// the screen is visible and interactive, no UI holds global exclusivity, and no back press
		// is pending.
		if (!Application.isLoadingLevel && gameObject.activeSelf && enabled && GetVisibility() && GetState() == KAUIState.INTERACTIVE && KAUI._GlobalExclusiveUI == null && !mOnBackKeyPressed)
		{
			return true;
		}
		return false;
	}
	
	private void OnBackBtnClick()
	{
		mOnBackKeyPressed = false;
		OnClick(mBtnBack);
	}
}

public class UiDateMenu : KAUIDropDown
{
	public LocaleString  _DefaultText = new LocaleString("Date");
}
