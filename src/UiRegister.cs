/*
 * Registration form for a parent account. The register button checks the connection and locks this
 * form and the tab panel. It then validates the email, the password (at least 6 characters) and
 * the player name before calling LoginManager.RegisterParent with this object. Success saves the
 * credentials and logs the parent in, and a duplicate email falls back to signing in with the
 * typed details. Any other failure shows a message box whose close unlocks both panels through
 * OnDBClose. A separate button shows a "why register" dialog, which holds the exclusive until it
 * is closed.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class UiRegister : KAUI
{
    private KAWidget mTxtEmail;
    private KAWidget mTxtPassword;
    private KAWidget mTxtPlayerName;

    private KAWidget mBtnWhyRegister;
    private KAUiGenericDB mUiGenericDB;

    private string mPlayerName;

    /// <summary>
    /// This limit is applied to the password edit box once, in Start.
    /// </summary>
    public int _PasswordMaxCharCount = 20;

    protected override void Awake()
    {
        base.Awake();
        ObjRefManager.pInstance._UiRegister = this;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        mTxtEmail = FindItem("TxtEmail");
        mTxtPassword = FindItem("TxtPassword");
        mTxtPlayerName = FindItem("TxtPlayerName");
        mBtnWhyRegister = FindItem("BtnWhyRegister");

        (mTxtPassword as KAEditBox)._MaxCharacterCount = _PasswordMaxCharCount;

        (mTxtPlayerName as KAEditBox)._MaxCharacterCount = LoginManager.pInstance._MaxNameChar;

        // The fields start empty. reset runs again on enable and each time the form is made
        // visible.
        reset();
    }

    /// <summary>
    /// Clears all three fields, skipping any that were not found.
    /// </summary>
    public void reset()
    {
        if (mTxtEmail != null)
        {
            (mTxtEmail as KAEditBox).SetText(string.Empty);
        }
        if (mTxtPassword != null)
        {
            (mTxtPassword as KAEditBox).SetText(string.Empty);
        }
        if (mTxtPlayerName != null)
        {
            (mTxtPlayerName as KAEditBox).SetText(string.Empty);
        }
    }

    public override void OnClick(KAWidget inItem)
    {
        base.OnClick(inItem);
        // This button is matched by widget name, while the other button is matched by reference.
        if (inItem.name == "BtnRegister")
        {
            if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
            {
                // Both panels stay locked from here on. Each failed check below leaves them locked
                // and relies on OnDBClose, which the dialog names, to unlock them.
                SetState(KAUIState.NOT_INTERACTIVE);
                ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.NOT_INTERACTIVE);

                string email = mTxtEmail.GetText();

                if (string.IsNullOrEmpty(email) || !UtUtilities.IsValidEmail(email))
                {
                    GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidEmail.GetLocalizedString(), "OnDBClose", gameObject, 5);
                    return;
                }

                string password = mTxtPassword.GetText();

                // For example, a 5-character password fails and a 6-character one passes; the
                // upper limit comes only from the edit box.
                if (string.IsNullOrEmpty(password) || password.Length < 6)
                {
                    GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidPasswordLength.GetLocalizedString(), "OnDBClose", gameObject, 5);
                    return;
                }

                // The name is trimmed first, so leading or trailing spaces pass but spaces inside
                // the name fail the check.
                mPlayerName = mTxtPlayerName.GetText().Trim();
                if (!IsValidPlayerName(mPlayerName))
                {
                    GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidPlayerName.GetLocalizedString(), "OnDBClose", gameObject, 5);
                    return;
                }

                ObjRefManager.pInstance._UiTitle._IsPlayButtonPressed = false;

                // The form stays locked until one of the OnServiceEvent_RegisterParent handlers
                // below unlocks it.
                LoginManager.pInstance.RegisterParent(LoginManager.pInstance.pProductName, email, password, mPlayerName, LoginManager.pInstance.pLocale, null, gameObject);
            }
        }
        else if (inItem == mBtnWhyRegister)
        {
            ShowWhyRegisterDialog();
        }
    }

    public void ShowWhyRegisterDialog()
    {
        // The dialog is loaded from Resources and renamed, then made exclusive while this form is
        // disabled until OnWhyRegisterDialogClose or CloseWhyR runs.
        GameObject obj = (GameObject)GameObject.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
        obj.name = "PfUiGenericDBReg";
        // Ref to UiGeneric DB.
        mUiGenericDB = obj.GetComponent<KAUiGenericDB>();
        SetExclusive(mUiGenericDB, new Color(1, 1, 1, 0.5f));

        mUiGenericDB.SetButtonVisibility(false, false, true, false, true);
        mUiGenericDB._MessageObject = gameObject;
        // Names OnWhyRegisterDialogClose on this object as the OK message.
        mUiGenericDB._OKMessage = "OnWhyRegisterDialogClose";
        mUiGenericDB.SetTextLeftAligned(UiLogIn.GetStrings()._WhyToRegister.GetLocalizedString(), false);
        mUiGenericDB.SetHeader(UiLogIn.GetStrings()._WhyRegisterHeader.GetLocalizedString());

        SetState(KAUIState.DISABLED);
    }

    public void OnWhyRegisterDialogClose()
    {
        // Releases the exclusive before destroying the dialog, and clears the field so that
        // OnParentLogIn sees no dialog.
        KAUI.RemoveExclusive(mUiGenericDB);
        if (mUiGenericDB != null)
        {
            Destroy(mUiGenericDB.gameObject);
        }
        mUiGenericDB = null;
        SetState(KAUIState.INTERACTIVE);
        ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.INTERACTIVE);
    }

    public void CloseWhyR()
    {
        // Unlocks both panels, then destroys the dialog and drops its exclusive hold.
        SetState(KAUIState.INTERACTIVE);
        ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.INTERACTIVE);
        if (mUiGenericDB != null)
        {
            Destroy(mUiGenericDB.gameObject);
        }
        RemoveExclusive(mUiGenericDB);
    }

    public void OnDBClose()
    {
        // Closes the shared message box from ShowOkMessageDialog and unlocks both panels. Every
        // validation and error dialog in this form names this method.
        GameSettings.DestroyGenericDB();
        SetState(KAUIState.INTERACTIVE);
        ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.INTERACTIVE);
    }

    public void OnEnable()
    {
        // Opening the form always clears the fields and unlocks it.
        SetState(KAUIState.INTERACTIVE);
        reset();
    }

    public void OnParentLogIn()
    {
        if (mUiGenericDB != null)
        {
            KAUI.RemoveExclusive(mUiGenericDB);
        }
        SetState(KAUIState.INTERACTIVE);
        ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.INTERACTIVE);
    }

    /// <summary>
    /// Making the form visible wipes anything typed; hiding it keeps the fields.
    /// </summary>
    public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        if (inVisible)
        {
            reset();
        }
    }

    /**
     * Event handler for the service request for registering a parent.
     */
    public void OnServiceEvent_RegisterParent_Complete(object inObject)
    {
        // A null result only unlocks both panels, with no message.
        if (inObject == null)
        {
            SetState(KAUIState.INTERACTIVE);
            ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.INTERACTIVE);
            return;
        }

        RegistrationResult result = (RegistrationResult)inObject;

        UtDebug.LogWarning("*******  RegisterParent status = " + result.Status);

        if (result.Status == MembershipUserStatus.Success)
        {
            // Device-wide flag that a registration has succeeded here.
            PlayerPrefs.SetInt("USER_REGISTERED_ON_DEVICE", 1);

            if (ObjRefManager.pInstance._UiLogIn != null)
            {
                ObjRefManager.pInstance._UiLogIn.DisableRegister();
            }
            // The credentials are read again from the edit boxes, not from the request that was
            // sent.
            LoginManager.pInstance.pUserName = mTxtEmail.GetText();
            LoginManager.pInstance.pPassword = mTxtPassword.GetText();
            LoginManager.pInstance.SaveUserCredentials();
            // Per-account flag whose key is the user name with REG_PARENT appended.
            PlayerPrefs.SetInt(LoginManager.pInstance.pUserName + "REG_PARENT", 1);
            UtDebug.Log(LoginManager.pInstance.pUserName + "REG_PARENT");
            UtDebug.Log(PlayerPrefs.GetInt(LoginManager.pInstance.pUserName + "REG_PARENT", 1));
            OnRegisterChildCompleted();
        }
        else
        {
            // Each failure shows a message box, and closing it unlocks the panels through
            // OnDBClose.
            switch (result.Status)
            {
                case MembershipUserStatus.InvalidUserName:
                    GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidUserName.GetLocalizedString(), "OnDBClose", gameObject, 5);
                    break;

                case MembershipUserStatus.InvalidPassword:
                    GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidPassword.GetLocalizedString(), "OnDBClose", gameObject, 5);
                    break;

                case MembershipUserStatus.InvalidEmail:
                    GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidEmail.GetLocalizedString(), "OnDBClose", gameObject, 5);
                    break;

                case MembershipUserStatus.DuplicateUserName:
                    GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._DuplicateUserName.GetLocalizedString(), "OnDBClose", gameObject, 5);
                    break;

                // A duplicate email is treated as the same user returning, so the typed details
                // are used to sign in instead, but only if the connection check passes.
                case MembershipUserStatus.DuplicateEmail:
                    // Reset the flag
                    UiLogIn.pShowRegistrationPage = false;
                    UiLogIn._RewardForRegistering = 0;
                    // Same user trying to Re-reegister... so Just authenticate
                    if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
                    {
                        LoginManager.pInstance.AuthenticateUser(mTxtEmail.GetText(), mTxtPassword.GetText(), null, gameObject);
                    }
                    break;

                default:
                    GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._Error.GetLocalizedString(), "OnDBClose", gameObject, 5);
                    break;
            }
        }
    }

    public void OnServiceEvent_RegisterParent_Error(object inObject)
    {
        SetState(KAUIState.INTERACTIVE);
        ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.INTERACTIVE);
    }

    /**
     * Event handler for the service request for authenticating a user.
     */
    public void OnServiceEvent_AuthenticateUser_Complete(object inObject)
    {
        // inObject is cast directly to bool.
        bool result = (bool)inObject;

        // In this form, AuthenticateUser is requested only after a DuplicateEmail result, so a
        // failed sign-in is reported as a duplicate email.
        if (result && ObjRefManager.pInstance._UiLogIn != null)
        {
            LoginManager.pInstance.pUserName = mTxtEmail.GetText();
            LoginManager.pInstance.pPassword = mTxtPassword.GetText();
            ObjRefManager.pInstance._UiLogIn.LoginParent(mTxtEmail.GetText(), mTxtPassword.GetText());
        }
        else
        {
            GameSettings.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._DuplicateEmail.GetLocalizedString(), "OnDBClose", gameObject, 5);
        }
    }

    public void OnServiceEvent_AuthenticateUser_Error(object inObject)
    {
        SetState(KAUIState.INTERACTIVE);
        ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.INTERACTIVE);
    }

    /// <summary>
    /// Accepts only ASCII letters, digits and underscores, with at least one character. For
    /// example, "Sky_Rider7" passes, while "Sky Rider" and "Sky-Rider" fail.
    /// </summary>
    private bool IsValidPlayerName(string inName)
    {
        if (string.IsNullOrEmpty(inName))
        {
            return false;
        }

        if (inName.Contains(" "))
        {
            return false;
        }

        string regString = @"^[a-zA-Z0-9_]*$";
        return System.Text.RegularExpressions.Regex.IsMatch(inName, regString);
    }

    /// <summary>
    /// Runs after a successful registration. It unlocks both panels and, if the connection check
    /// passes, logs in with the credentials just saved to LoginManager.
    /// </summary>
    private void OnRegisterChildCompleted()
    {
        SetState(KAUIState.INTERACTIVE);
        ObjRefManager.pInstance._UIRegisterLoginPanel.SetState(KAUIState.INTERACTIVE);
        // Start the login process
        if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
        {
            ObjRefManager.pInstance._UiLogIn.LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword);
        }
    }
}
