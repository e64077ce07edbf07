/*
 * Keeps one persistent MonoBehaviour that tracks parent, guest and child login state and saves
 * remember-me data, encrypted credentials and the last child played in PlayerPrefs. Each request
 * method records the calling GameObject in mMessageObject and starts an asynchronous WsWebService
 * call with one of this class's handlers as its callback. When a reply arrives, the handler stores
 * any state (parent info, token, logged-in flag) and forwards the result to that GameObject
 * through SendMessage under a fixed event name. Awake must run before others use pInstance, and
 * Start runs InitGameSettings to fill the locale, device id and product name. Child login is a
 * chain: the token is stored, then the avatar is fetched, and a missing avatar is replaced by a
 * default that is uploaded and fetched again.
 */
using System;
using System.Collections;
using System.Xml.XPath;
using System.Xml.Schema;
using Stores;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Handles all login related information
/// </summary>
public class LoginManager : MonoBehaviour
{
    /// <summary>
    /// Set from the service result when a parent or guest login completes. pIsParentLoggedIn and
    /// GetUserID treat any non-null value as logged in, so a guest login counts too.
    /// </summary>
    private ParentLoginInfo mParentInfo = null;
    /// <summary>
    /// Only the child login path below sets this to true, and only when it gets a non-empty token.
    /// Clearing it is left to callers through pIsLoggedIn.
    /// </summary>
    private bool mIsLoggedIn = false;
    /// <summary>
    /// Receives every SendMessage event. Each request method overwrites it, so if two requests
    /// overlap, the earlier request's replies go to the later caller's object.
    /// </summary>
    private GameObject mMessageObject;
	/// <summary>
	/// Int flag where 1 means remember credentials and 0 means don't. CheckRememberMeStatus creates
	/// it as 1 when it is absent.
	/// </summary>
	private const string REMEMBER_USERINFO = "REMEMBER_USERINFO"; //!< remember me info
	/// <summary>
	/// Read only by CheckUserRegisteredOnDeviceStatus, where only the value 1 counts as true. This
	/// class never writes it.
	/// </summary>
	private const string USER_REGISTERED_ON_DEVICE = "USER_REGISTERED_ON_DEVICE"; //!< remember me info
	/// <summary>
	/// Read only by CheckGuestAccountSynchedStatus, with the same rule that only 1 means true. This
	/// class never writes it.
	/// </summary>
	private const string IS_GUEST_ACCOUNT_SYNCED = "IS_GUEST_ACCOUNT_SYNCED";
    /// <summary>
    /// Holds a TripleDES-encrypted string written by SaveUserCredentials and decrypted by
    /// IsUserInfoSaved.
    /// </summary>
    private const string REM_USER_NAME = "REM_USER_NAME"; //!< user name kept for remember info
    private const string REM_PASSWORD = "REM_PASSWORD"; //!< password kept for remember info
    /// <summary>
    /// Stored as "parentEmail&gt;childId", so the last child is returned only to the same parent.
    /// </summary>
    private const string REM_CHILD_NAME = "REM_CHILD_NAME"; //!< contains the child name from last play
    /// <summary>
    /// Start resets this to false. Otherwise it changes only through pHasUserPerformedLogout.
    /// </summary>
    private bool mHasUserPerformedLogout = false;
	/// <summary>
	/// On iPhone and Android, InitGameSettings replaces it with the device language. Other
	/// platforms keep this default, which LoginGuest also sends through pLocale.
	/// </summary>
	private string mLocale = "en-US"; // languge selection string
	/// <summary>
	/// play as guest count
	/// </summary>
	public int _PlayAsGuestCount = 0;
	/// <summary>
	/// set this to true after play as guest is checked once.
	/// </summary>
	public bool _IsPlayAsGuestChecked = false;
	
	/// <summary>
	/// set this flag to true if user is unauthorized
	/// </summary>
	public bool _IsUnauthorizedUser = false;
	
	/// <summary>
	/// Assigned in Awake. If more than one LoginManager exists, the one that wakes last is the one
	/// returned.
	/// </summary>
	private static LoginManager mInstance = null;  //instance of the class
    
    /// <summary>
    /// Minimum parent age
    /// </summary>
    public int _MinParentAge = 13;
    /// <summary>
    /// Maximum number of child it can support. 
    /// The input could come from API
    /// </summary>
    public int _MaxNumChild = 6;
    /// <summary>
    /// Max number of characters in names.
    /// could come from API
    /// </summary>
    public int _MaxNameChar = 30;
    /// <summary>
    /// Max players allowed to play as Guest.
    /// </summary>
    public int _MaxPlayerCanPlayAsGuest = 3;
	/// <summary>
	/// InitGameSettings overwrites this with the result of GetUniqueId, so this initial value is
	/// visible only before Start runs.
	/// </summary>
	private string mMacAddress = "KAI_MAC_03";

    /// <summary>
    /// InitGameSettings builds mProductName from only one of these per-store names, with " Free"
    /// appended, whatever platform is running.
    /// </summary>
    public string mProductNameiOS = "Mad Penguins iOS";
    public string mProductNameAmazon = "Mad Penguins Amazon";
    public string mProductNameNOOK = "Mad Penguins NOOK";
    public string mProductNameNabi = "Mad Penguins Nabi";
    public string mProductNameGoogle = "Mad Penguins Google";
    /// <summary>
    /// Replaced in InitGameSettings, so pProductName returns the combined name from Start onward.
    /// </summary>
    public string mProductName = "Mad Penguins";

    /// <summary>
    /// Filled either by IsUserInfoSaved from prefs or by callers through pUserName.
    /// SaveUserCredentials encrypts this value together with mPassword.
    /// </summary>
    string mUserName = string.Empty;
    string mPassword = string.Empty;
    /// <summary>
    /// Copy of the user name last loaded by IsUserInfoSaved or saved by SaveUserCredentials.
    /// </summary>
    string mStoredUserName = string.Empty;
    /// <summary>
    /// Set by SaveCurrentChildName whenever a child is recorded as the last played.
    /// </summary>
    string mChildID = string.Empty;
    /// <summary>
    /// GetLastPlayedChildName compares this with the prefix stored in REM_CHILD_NAME, so it must be
    /// set before that call returns anything.
    /// </summary>
    string mParentEmailID = string.Empty;

    /// <summary>
    /// True whenever mParentInfo is non-null, which includes a completed guest login. Apart from
    /// the pParentInfo setter, nothing here sets it back to null.
    /// </summary>
    public bool pIsParentLoggedIn
    {
        get
        {
            if(mParentInfo == null) {
                return false;
            }
            return true;
        }
    }

    public bool pHasUserPerformedLogout
    {
        get { return mHasUserPerformedLogout; }
        set{ mHasUserPerformedLogout = value; }
    }
    /// <summary>
    /// parent email
    /// </summary>
    public string pmParentEmailID
    {
        get { return mParentEmailID;}
        set{ mParentEmailID = value;}
    }    
    /// <summary>
    /// child user id
    /// </summary>
    public string pChildID
    {
        get { return mChildID; }
        set { mChildID = value; }
    }
    /// <summary>
    ///Property to check if logged in 
    /// </summary>
    public bool pIsLoggedIn
    {
        get { return mIsLoggedIn;}
        set{ mIsLoggedIn = value;}
    }

    public string pProductName
    {
        get { return mProductName; }
    }

    public string pMacAddress
    {
        get { return mMacAddress; }
    }

    public string pStoredUserName
    {
        get { return mStoredUserName; }
        set { mStoredUserName = value; }
    }

    /// <summary>
    /// Null until some LoginManager's Awake runs. Scripts that read it in their own Awake may see
    /// null, depending on the order in which objects wake.
    /// </summary>
    public static LoginManager pInstance
    {
        get { return mInstance; }
    }
    /// <summary>
    /// For the username
    /// </summary>
    public string pUserName
    {
        get { return mUserName;}
        set { mUserName = value; }
    }
    /// <summary>
    /// for the password
    /// </summary>
    public string pPassword
    {
        get { return mPassword;}
        set { mPassword = value; }
    }
    /// <summary>
    ///  parent info
    /// </summary>
    public ParentLoginInfo pParentInfo
    {
        get { return mParentInfo; }
        set { mParentInfo = value; }
    }

    /// <summary>
    /// Registers the singleton during Awake, so it is already set when any other script's Start
    /// runs.
    /// </summary>
    void Awake()
    {
        mInstance = this;  
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this object across scene loads. Because InitGameSettings runs here,
    /// the locale, device id and product name hold their field defaults until Start.
    /// </summary>
    void Start()
    {
        pHasUserPerformedLogout = false;
        DontDestroyOnLoad(gameObject);
        InitGameSettings();
    }

	public string pLocale
	{
		get { return mLocale; }
	}
    /// <summary>
    /// this method initialized properties coming from Parent ( Flex )
    /// </summary>
	public void InitGameSettings()
	{
         UnityEngine.TouchScreenKeyboard.hideInput = false;  
         Application.targetFrameRate = 60;

         // ProductConfig.Init is called before GetUniqueId below, which reads
         // ProductConfig.pApiKey and pSecret.
         ProductConfig.Init();
         ProductData.Destroy();
         LocaleData.Destroy();
         AvAvatar.Destroy();

		 // Only mobile platforms ask the device for its language. The editor and desktop builds
		 // keep the field default.
		 if(Application.platform == RuntimePlatform.IPhonePlayer || 
		 Application.platform == RuntimePlatform.Android)
		 {
			mLocale = UtUtilities.GetLocaleLanguage();
		 }
		 // Replaces mMacAddress with the encrypted id that pMacAddress exposes.
		 mMacAddress = GetUniqueId();
		 UtDebug.Log("Locale string : " + mLocale);

        // Sets the token status back to VALID on every call, whatever its earlier value.
        if (WsWebService.pTokenStatus != ApiTokenStatus.VALID)
            WsWebService.pTokenStatus = ApiTokenStatus.VALID;

        // The relaunch flag is consumed here: it is cleared the first time it is seen set.
        if (WsWebService.pIsGameRelaunching)
        {
            WsWebService.pIsGameRelaunching = false;
        }
        else
        {
        }

        // The same field is chosen on every platform, so pProductName always equals that field's
        // value plus " Free".
        mProductName = mProductNameGoogle;
        mProductName = mProductName + " Free";
	}
    /// <summary>
    /// Returns the UserInfo id only when a parent or guest login has stored mParentInfo and a
    /// UserInfo instance exists. In every other case it returns the literal "Guest".
    /// </summary>
    public string GetUserID()
    {
        if (mParentInfo != null && UserInfo.pInstance != null)
        {
            return UserInfo.pInstance.UserID;
        }
        return "Guest";
    }
  
    /// <summary>
    /// this method checks for remember me info
    /// </summary>
    /// <returns></returns>
	public bool CheckRememberMeStatus()
	{
		// The first call on a device writes 1, saves it and returns true, so remember-me is on by
		// default. A stored 1 gives true, a stored 0 gives false, and any other stored value also
		// gives false because result starts false.
		bool result = false;
		if(!PlayerPrefs.HasKey(REMEMBER_USERINFO))
		{
			PlayerPrefs.SetInt(REMEMBER_USERINFO,1);
			PlayerPrefs.Save();
			result = true;
		}
		else if(PlayerPrefs.GetInt(REMEMBER_USERINFO)==1)
		{
			result = true;
		}
		else if(PlayerPrefs.GetInt(REMEMBER_USERINFO)==0)
		{
			result = false;
		}
		
		return result; 
	}

	/// <summary>
	/// Gets the unique identifier.
	/// </summary>
	/// <returns>The unique identifier.</returns>
	string GetUniqueId()
	{
		// Appends the device id from UtUtilities to the API key and encrypts the result with the
		// product secret. The same device and keys therefore produce the same id on each launch.
		return TripleDES.EncryptUnicode(ProductConfig.pApiKey+UtUtilities.GetUniqueID(), ProductConfig.pSecret);
	}
	
	
	/// <summary>
	/// A missing key counts as not registered. Only a stored 1 gives true, and 0 or any other
	/// number gives false.
	/// </summary>
	public bool CheckUserRegisteredOnDeviceStatus(){
		bool result = false;
		if(PlayerPrefs.HasKey(USER_REGISTERED_ON_DEVICE)){
		
			if(PlayerPrefs.GetInt(USER_REGISTERED_ON_DEVICE) ==1){
				result = true;
			}
		}
		
		return result; 
	}

	/// <summary>
	/// Same rule as the registration check: a missing key or any value other than 1 returns false.
	/// </summary>
	public bool CheckGuestAccountSynchedStatus(){
		bool result = false;
		
		if(PlayerPrefs.HasKey(IS_GUEST_ACCOUNT_SYNCED)){
			
			if(PlayerPrefs.GetInt(IS_GUEST_ACCOUNT_SYNCED) ==1){
				result = true;
			}
		}
		
		return result; 
	}
		/// <summary>
		/// Determines whether this instance is user info saved.
		/// </summary>
		/// <returns><c>true</c> if this instance is user info saved; otherwise, <c>false</c>.</returns>
		 public bool IsUserInfoSaved()
        {
            // Reports whether saved credentials could be loaded, and loads them as a side effect:
            // decrypting fills mUserName, mPassword and pStoredUserName.
            bool userInfoFound = false;
            // The user-name key alone decides whether to try loading. The password is read with
            // GetString, which returns an empty string when its key is missing.
            if(PlayerPrefs.HasKey(REM_USER_NAME))
            {
                try
                {
                    // Set to true before decrypting, so the catch block below is what turns a
                    // failed decrypt into false.
                    userInfoFound = true;
                    mUserName = TripleDES.DecryptUnicode(PlayerPrefs.GetString(REM_USER_NAME), ProductConfig.pSecret);
                    mPassword = TripleDES.DecryptUnicode(PlayerPrefs.GetString(REM_PASSWORD), ProductConfig.pSecret);
                    // Writes through pInstance rather than this object. The two are the same only
                    // when this object is the registered singleton.
                    pInstance.pStoredUserName = mUserName;
                }catch(Exception e)
                {
                    Debug.Log("exception = " + e);
                    // If decrypting fails, both keys are removed, so later calls return false
                    // without trying again.
                    PlayerPrefs.DeleteKey(REM_USER_NAME);
                    PlayerPrefs.DeleteKey(REM_PASSWORD);
                    userInfoFound = false;
                }
            }
            return userInfoFound;
        }

        /// <summary>
        /// Logs the off parent.
        /// </summary>
        /// <param name="messageObject">Message object.</param>
        public void LogOffParent(GameObject messageObject)
        {
            // The reply arrives in UiLoginServiceLoginEventHandler as LOGOFF_PARENT. That handler
            // hides the loading gears only on COMPLETE.
            mMessageObject = messageObject;
            WsWebService.LogOffParent(new WsServiceEventHandler(UiLoginServiceLoginEventHandler), null);
            GameSettings.pInstance.ShowLoadingGears(true);
        }

        /// <summary>
        /// login for parent
        /// </summary>
        /// <param name="username">username of the parent</param>
        /// <param name="password">password for the parent</param>
        /// <param name="childUserID"> userId for child to login after login is done for the parent.</param>
        /// <param name="locale"> which language to be displayed</param>
        /// <param name="inUserData">user data to be passed to the listener.</param>
        /// <param name="messageObject">gameobject which receives the login complete event.</param>
        public void LoginParent(string username, string password, string childUserID, string locale, object inUserData, GameObject messageObject)
        {
            mMessageObject = messageObject;
            // The last argument is null, so inUserData never reaches the handler. The data list
            // sent to mMessageObject carries null in its last slot.
            WsWebService.LoginParent(username, password, childUserID, locale, new WsServiceEventHandler(UiLoginServiceLoginEventHandler), null);
            GameSettings.pInstance.ShowLoadingGears(true);
        }

        public void LoginGuest(string appName, string playerName, GameObject messageObject)
        {
            mMessageObject = messageObject;
            // Sends pLocale, not a caller value. No loading gears are shown, and the LOGIN_GUEST
            // branch doesn't touch them either.
            WsWebService.LoginGuest(appName, playerName, pLocale, new WsServiceEventHandler(UiLoginServiceLoginEventHandler), null);
        }

        /// <summary>
        /// login for child
        /// </summary>
        public void OnChildLoginDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData, GameObject messageObject)
        {
            mMessageObject = messageObject;
            // Sends the reply to the parent, guest and logoff handler, not to the child handler.
            // Only those three service types are acted on, and any other type is dropped.
            UiLoginServiceLoginEventHandler(inType, inEvent, inProgress, inObject, inUserData);
        }
        public void OnUiChildLoginDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData, GameObject messageObject)
        {
            mMessageObject = messageObject;
            // Sends the reply to the child handler, which also covers the user-info, avatar and
            // set-avatar replies.
            UIChildLoginServiceEventHandler(inType, inEvent, inProgress, inObject, inUserData);
        }
		/// <summary>
		/// Deletes the user credentials.
		/// </summary>
		/// <param name="isDelete">removes the credentials stored in prefs.</param>
        public void DeleteUserCredentials(bool isDelete=false)
        {
            // With true, the keys are removed, including the remember flag, so the next
            // CheckRememberMeStatus recreates that flag as 1. With false, both strings are blanked
            // but the key stays, so IsUserInfoSaved still tries to decrypt them.
            if(isDelete)
            {
                PlayerPrefs.DeleteKey(REM_USER_NAME);
                PlayerPrefs.DeleteKey(REM_PASSWORD);
				PlayerPrefs.DeleteKey(REMEMBER_USERINFO);
                PlayerPrefs.Save();
            }else if(PlayerPrefs.HasKey(REM_USER_NAME))
            {
                PlayerPrefs.SetString(REM_USER_NAME, string.Empty);
                PlayerPrefs.SetString(REM_PASSWORD, string.Empty);
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Saves the remember me info.
        /// </summary>
        /// <param name="needToRemember">need to remember status info 1 or 0 </param>
        public void SetRememberMeInfo(int needToRemember)
        {
			// Not saved to disk here. The value is written at the next PlayerPrefs.Save in this
			// class or when Unity saves prefs on quit.
			PlayerPrefs.SetInt(REMEMBER_USERINFO,needToRemember);
        }
        /// <summary>
        /// Gets the remember me info.
        /// </summary>
        public int GetRememberMeInfo()
        {
            // PlayerPrefs.GetInt returns 0 when the key is missing, which means not remembered.
            // CheckRememberMeStatus instead treats a missing key as remembered.
            return PlayerPrefs.GetInt(REMEMBER_USERINFO);
        }
        /// <summary>
        /// Saves the user credentials.
        /// </summary>
        public void SaveUserCredentials()
        {
            // Encrypts both fields with ProductConfig.pSecret, the same secret IsUserInfoSaved
            // uses to decrypt them. A secret that changes between runs makes that decrypt fail,
            // and the keys are then deleted.
            mStoredUserName = mUserName;
            PlayerPrefs.SetString(REM_USER_NAME, TripleDES.EncryptUnicode(mUserName, ProductConfig.pSecret));
            PlayerPrefs.SetString(REM_PASSWORD, TripleDES.EncryptUnicode(mPassword, ProductConfig.pSecret));
            PlayerPrefs.Save();
        }
		
    /// <summary>
    /// Sends to Browser open this link.
    /// </summary>
    /// <param name="urlLink">Url link.</param>
    public void OpenURL(string urlLink)
    {
		Application.OpenURL(urlLink);
    }

	/// <summary>
	/// saves the child name in the prefs key REM_CHILD_NAME
	/// </summary>
	/// <param name="userID">User ID for the child</param>
	public void SaveCurrentChildName(string userID)
	{
		mChildID = userID;
		// For example, mParentEmailID "P" and userID "42" store "P>42". If the parent email hasn't
		// been set yet, the stored prefix is empty.
		string email_userid = mParentEmailID + ">" + userID;
        PlayerPrefs.SetString(REM_CHILD_NAME, email_userid);
        PlayerPrefs.Save();
	}

	/// <summary>
	/// get the last child name played.
	/// </summary>
	/// <returns>The last played child name.</returns>
	public string GetLastPlayedChildName()
	{
		string kid_info = string.Empty;
		if(PlayerPrefs.HasKey(REM_CHILD_NAME))
		{
			kid_info = PlayerPrefs.GetString(REM_CHILD_NAME);
		}

		// "P>42" splits into ["P", "42"], and "42" is returned only when "P" equals the current
		// mParentEmailID. A missing key gives "", which splits into one element and returns empty.
		// An id containing '>' yields more than two parts and also returns empty.
		string[] kid_email = kid_info.Split('>');
		if(kid_email.Length == 2 && kid_email[0] == mParentEmailID)
		{
			return kid_email[1];
		}
		return string.Empty;
	}
    /// <summary>
    /// login for child method
    /// </summary>
    public void LoginChild(string parentToken, string childUserID, string locale, object inUserData, GameObject messageObject)
    {
        mMessageObject = messageObject;
        // inUserData comes back in the handler's COMPLETE branch and is cast to string as the
        // child's user id. It must therefore be a string or null; any other type throws there.
        WsWebService.LoginChild(parentToken, childUserID, locale, new WsServiceEventHandler(UIChildLoginServiceEventHandler), inUserData);
        GameSettings.pInstance.ShowLoadingGears(true);
    }

    /// <summary>
    /// set the virtual curency for game
    /// </summary>
    /// <param name="amount">amount to set</param>
    public void SetGameCurrency(int amount, object inUserData, GameObject messageObject)
    {
        mMessageObject = messageObject;
        // inUserData is not passed on. The reply reaches SetGameCurrencyServiceEventHandler under
        // SET_CURRENCIES.
        WsWebService.SetGameCurrency(amount, new WsServiceEventHandler(SetGameCurrencyServiceEventHandler), null);
    }
    /// <summary>
    /// recover the password
    /// </summary>
    /// <param name="email">email id of parent</param>
    public void RecoverPassword(string email, object inUserData, GameObject messageObject)
    {
        mMessageObject = messageObject;
		// The reply reaches RecoverPasswordServiceEventHandler, which sends the same Complete
		// event name whether the call succeeded or failed.
		WsWebService.RecoverPassword(email, new WsServiceEventHandler(RecoverPasswordServiceEventHandler), null);
    }

    /// <summary>
    /// registers a new child
    /// </summary>
    public void RegisterChild(string appName, string parentApiToken, string childName, int day, int month, int year, string gender, object inUserData, GameObject messageObject)
    {
        mMessageObject = messageObject;
        // The handler accepts either CHILD_REGISTER or ADD_CHILD as the reply type and passes the
        // type on, so receivers can tell them apart.
        WsWebService.RegisterChild(appName, parentApiToken, childName, day, month, year, gender, new WsServiceEventHandler(UIAddChildOnRegisterDone), null);
        GameSettings.pInstance.ShowLoadingGears(true);
    }

	/// <summary>
	/// Used to authenticate the user date using api call 
	/// </summary>
	public void AuthenticateUser(string username, string password, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		// The reply reaches UIRegisterServiceLoginEventHandler under AUTHENTICATE_USER.
		WsWebService.AuthenticateUser(username, password, new WsServiceEventHandler(UIRegisterServiceLoginEventHandler), null);
        GameSettings.pInstance.ShowLoadingGears(true);
	}

	/// <summary>
	/// Register the parent
	/// </summary>
	/// <param name="messageObject">Message object.</param>
	public void RegisterParent(string appName, string email, string password, string childName, string culture, object inUserData, GameObject messageObject)
    {
        mMessageObject = messageObject;
        // The reply reaches OnRegisterDone under REGISTER_PARENT.
        WsWebService.RegisterParent(appName, email, password, childName, culture,new WsServiceEventHandler(OnRegisterDone), null);
        GameSettings.pInstance.ShowLoadingGears(true);
    }

        /// <summary>
        /// handler for the login done 
        /// </summary>
        public void UiLoginServiceLoginEventHandler( WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
        {
            // Receivers read this list by position: type, event, progress, result, user data.
            // Changing the order breaks every receiver of the parent, guest and logoff events.
            ArrayList data = new ArrayList();
            data.Add(inType);
            data.Add(inEvent);
            data.Add(inProgress);
            data.Add(inObject);
            data.Add(inUserData);

            if (inType == WsServiceType.LOGIN_PARENT)
            {

                switch (inEvent)
                {
                    case WsServiceEvent.COMPLETE:
                        {
                            GameSettings.pInstance.ShowLoadingGears(false);
                            // The parent info is stored only when a receiver is set. If
                            // mMessageObject is null, the result is dropped and pIsParentLoggedIn
                            // stays as it was.
                            if (mMessageObject != null)
                            {
                                // The service result must be a ParentLoginInfo or null. Any other
                                // object throws InvalidCastException here.
                                mParentInfo = (ParentLoginInfo)inObject;
                                if (mMessageObject != null)
                                    mMessageObject.SendMessage("OnServiceEvent_LoginParent_Complete", data, SendMessageOptions.DontRequireReceiver);
                            }
                            break;
                        }
                    case WsServiceEvent.ERROR:
                        {
                            if (mMessageObject != null)
                                mMessageObject.SendMessage("OnServiceEvent_LoginParent_Error", data, SendMessageOptions.DontRequireReceiver);
                            break;
                        }
                }
            }
            else if (inType == WsServiceType.LOGIN_GUEST)
            {
                switch (inEvent)
                {
                    case WsServiceEvent.COMPLETE:
                        {
                            {
                                // Unlike the parent branch, the guest result is stored whether or
                                // not a receiver is set.
                                mParentInfo = (ParentLoginInfo)inObject;
                                if (mMessageObject != null)
                                    mMessageObject.SendMessage("OnServiceEvent_LoginGuest_Complete", data, SendMessageOptions.DontRequireReceiver);
                            }
                            break;
                        }
                    case WsServiceEvent.ERROR:
                        {
                            if (mMessageObject != null)
                                mMessageObject.SendMessage("OnServiceEvent_LoginGuest_Error", data, SendMessageOptions.DontRequireReceiver);
                            break;
                        }
                }
            }
            else if (inType == WsServiceType.LOGOFF_PARENT)
            {
                switch (inEvent)
                {
                    case WsServiceEvent.COMPLETE:
                        {
                            GameSettings.pInstance.ShowLoadingGears(false);
                            if (mMessageObject != null)
                                mMessageObject.SendMessage("OnServiceEvent_LogoffParent_Complete", data, SendMessageOptions.DontRequireReceiver);
                            // On COMPLETE, the GUI is turned back on only when the logoff result
                            // is non-null. The ERROR branch below turns it on unconditionally.
                            if (inObject != null)
                            {
                                GUI.enabled = true;
                            }
                            break;
                        }
                    case WsServiceEvent.ERROR:
                        {
                            if (mMessageObject != null)
                                mMessageObject.SendMessage("OnServiceEvent_LogoffParent_Error", data, SendMessageOptions.DontRequireReceiver);
                            GUI.enabled = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// handler for the child login and avatar set done here
        /// </summary>
        public void UIChildLoginServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
        {
            if (inType == WsServiceType.LOGIN_CHILD)
            {
				
				switch (inEvent)
				{
					case WsServiceEvent.COMPLETE:
						{   
							// This cast is where the string rule on LoginChild's inUserData comes
							// from. The same user id is passed on to the avatar request below.
							string childUserID = (string)inUserData;
							// A null result still sends the Complete event, with an empty string
							// as its payload. Receivers must therefore treat an empty token as a
							// failed login.
							if(inObject != null){
								string token = (string) inObject;
								// An empty token skips all setup, including hiding the gears and
								// setting mIsLoggedIn, but still sends Complete with that empty
								// string.
								if( token != string.Empty)
								{
									// keep a global internal token for our own use.
									ProductConfig.pToken = token;
									// send this token to web service class.
									WsWebService.SetToken(token);
									// get the child user profile.
									WsWebService.GetUserInfoByApiToken(new WsServiceEventHandler(UserInfo.WsGetEventHandler), null);
									// The token is set before these two requests so that both use
									// it. The user-info reply goes to UserInfo.WsGetEventHandler,
									// while the avatar reply comes back into this method carrying
									// childUserID as user data.
									WsWebService.GetAvatarByUserID(childUserID, new WsServiceEventHandler(UIChildLoginServiceEventHandler), childUserID);
									
									// Inventory setup starts as soon as the avatar request is
									// sent, without waiting for it to return.
									CommonInventoryData.Init();
									
									GameSettings.pInstance.ShowLoadingGears(false);
									mIsLoggedIn = true;
								}
								
								if (mMessageObject != null) mMessageObject.SendMessage("OnServiceEvent_LoginChild_Complete", token, SendMessageOptions.DontRequireReceiver);
							}
							else{
								if (mMessageObject != null) mMessageObject.SendMessage("OnServiceEvent_LoginChild_Complete", string.Empty, SendMessageOptions.DontRequireReceiver);
							}
							
							break;
						}
					case WsServiceEvent.ERROR:
						{
							if (mMessageObject != null) mMessageObject.SendMessage("OnServiceEvent_LoginChild_Error", null, SendMessageOptions.DontRequireReceiver);
							break;
						}
              }
          }
          else if (inType == WsServiceType.GET_USER_INFO)
          {
            // User-info and session-info replies reach this method but change nothing, since user
            // info is handled by UserInfo's own handler.
            switch (inEvent)
            {
                  case WsServiceEvent.COMPLETE:
                      {
                          // avatar is taken cared of in the first place.
                          break;
                      }
                  case WsServiceEvent.ERROR:
                      {
                          break;
                      }
            }
          }
          else if (inType == WsServiceType.GET_SESSION_INFO)
          {
              switch (inEvent)
              {
                  case WsServiceEvent.COMPLETE:
                      {
                          break;
                      }
                  case WsServiceEvent.ERROR:
                      {
                          break;
                      }
              }
          }
          else if (inType == WsServiceType.GET_AVATAR_BY_USER_ID)
          {
              switch (inEvent)
              {
                  case WsServiceEvent.COMPLETE:
                      {
                          //completed ,either empty or has some info to avatar.
                          if (inObject != null)
                          {
                              if (mMessageObject != null)
                                  mMessageObject.SendMessage("OnServiceEvent_GetAvatarByUserID_Complete", inObject, SendMessageOptions.DontRequireReceiver);
                          }
                          else
                          {
                              //empty avatar here.
                              AvatarData avatarInfo = AvatarData.CreateDefault();
                              // With no avatar on the server, a default one is uploaded and the
                              // user id is passed along. The SET_AVATAR branch then uses that id
                              // to fetch the avatar again.
                              WsWebService.SetAvatarData(avatarInfo, new WsServiceEventHandler(UIChildLoginServiceEventHandler), inUserData);
                          }
                          break;
                      }
                  case WsServiceEvent.ERROR:
                      {
                          if (mMessageObject != null)
                              mMessageObject.SendMessage("OnServiceEvent_GetAvatarByUserID_Error", null, SendMessageOptions.DontRequireReceiver);
                          break;
                      }
              }
          }
        else if (inType == WsServiceType.SET_AVATAR)
        {
          // Only COMPLETE is handled for SET_AVATAR. An upload error sends no event to the
          // receiver.
          if (inEvent == WsServiceEvent.COMPLETE)
          {

                string userId = (string)inUserData;
                  if (mMessageObject != null)
                      mMessageObject.SendMessage("OnServiceEvent_SetAvatar_Complete", null, SendMessageOptions.DontRequireReceiver);
                  Debug.LogError(userId == null + "\t " + userId);
                  // The second fetch passes null as user data. If it again returns no avatar, the
                  // default is uploaded with a null id, and the chain stops here after one
                  // Complete event.
                  if (userId != null)
                  {
					WsWebService.GetAvatarByUserID(userId, new WsServiceEventHandler(UIChildLoginServiceEventHandler), null);
                  }
          }
        }
    }

    /// <summary>
    /// Register done handle it here.
    /// </summary>
    public void OnRegisterDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        // COMPLETE and ERROR both send the same RegisterParent_Complete event name. A null payload
        // marks either a failure or an empty result, and only COMPLETE hides the gears.
        if (inType == WsServiceType.REGISTER_PARENT)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    {
                        GameSettings.pInstance.ShowLoadingGears(false);
                        if (inObject != null)
                        {
                            if (mMessageObject != null)
                                mMessageObject.SendMessage("OnServiceEvent_RegisterParent_Complete", inObject, SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            if (mMessageObject != null)
                                mMessageObject.SendMessage("OnServiceEvent_RegisterParent_Complete", null, SendMessageOptions.DontRequireReceiver);
                        }
                        break;
                    }
                case WsServiceEvent.ERROR:
                    {
                        if (mMessageObject != null)
                            mMessageObject.SendMessage("OnServiceEvent_RegisterParent_Complete", null, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Called when Login User Done.. This authenticate the user details using api
    /// </summary>
    public void UIRegisterServiceLoginEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if (inType == WsServiceType.AUTHENTICATE_USER)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    {
                        GameSettings.pInstance.ShowLoadingGears(false);
                        // A COMPLETE reply with a null result sends no event at all. The ERROR
                        // branch forwards whatever result object came back.
                        if (inObject != null)
                        {
                            if (mMessageObject != null)
                                mMessageObject.SendMessage("OnServiceEvent_AuthenticateUser_Complete", inObject, SendMessageOptions.DontRequireReceiver);
                        }
                        break;
                    }
                case WsServiceEvent.ERROR:
                    {
                        if (mMessageObject != null)
                            mMessageObject.SendMessage("OnServiceEvent_AuthenticateUser_Error", inObject, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// callback when the register child registration is complete.
    /// </summary>
    public void UIAddChildOnRegisterDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if (inType == WsServiceType.CHILD_REGISTER || inType == WsServiceType.ADD_CHILD)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    {
                        GameSettings.pInstance.ShowLoadingGears(false);
                        {
                            if (mMessageObject != null)
                            {
                                // The list order is result first, then service type. Receivers use
                                // the type to tell a new registration from an added child.
                                ArrayList resultData = new ArrayList();
                                resultData.Add(inObject);
                                resultData.Add(inType);
                                if (mMessageObject != null)
                                    mMessageObject.SendMessage("OnServiceEvent_RegisterChild_Complete", resultData, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        break;
                    }
                case WsServiceEvent.ERROR:
                    {
                        if (mMessageObject != null)
                            mMessageObject.SendMessage("OnServiceEvent_RegisterChild_Error", null, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
            }
        }
    }
    /// <summary>
    /// callback when recover password is complete
    /// </summary>
    public void RecoverPasswordServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if (inType == WsServiceType.RECOVER_PASSWORD)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    {
                        if (mMessageObject != null)
                            mMessageObject.SendMessage("OnServiceEvent_RecoverPassword_Complete", inObject ?? false, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
                case WsServiceEvent.ERROR:
                    {
                        if (mMessageObject != null)
                            mMessageObject.SendMessage("OnServiceEvent_RecoverPassword_Complete", false, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Private, so it is reached only as the callback that SetGameCurrency passes. No loading gears
    /// are shown or hidden for this request.
    /// </summary>
    void SetGameCurrencyServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if (inType == WsServiceType.SET_CURRENCIES)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    {
                        if (mMessageObject != null)
                            mMessageObject.SendMessage("OnServiceEvent_SetGameCurrency_Complete", inObject, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
                case WsServiceEvent.ERROR:
                    {
                        if (mMessageObject != null)
                            mMessageObject.SendMessage("OnServiceEvent_SetGameCurrency_Error", inObject, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
            }
        }
    }
}
