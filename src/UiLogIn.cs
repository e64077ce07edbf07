/*
 * The parent's login screen (under the register/login tabs of UIRegisterLoginPanel). BtnLogin logs
 * the parent in with TxtEmail and TxtPassword; the other account screens log in through LoginParent
 * and read their messages from its _Strings. With BtnRememberMe checked, a login keeps the
 * credentials (encrypted) for the next start, which fills them in again, so the title's Play can log
 * in by itself through the login button. A login goes on to the child screens: the parents' page
 * lists the children in UiChildLogIn, Play in UiChildSelection, and a registration in
 * UIAddPlayerPage. ResetLoginInformation (log out) ends the server session and clears the
 * credentials; BtnForgotPassword opens UiPasswordRecover.
 */
using UnityEngine;

public class UiLogIn : KAUI
{
    public static int _RewardForRegistering = 0;
    public static bool pShowRegistrationPage { get; set; }

    public LoginStrings _Strings = new LoginStrings();

    private KAWidget mTxtEmail;
    private KAWidget mTxtPassword;
    private KAToggleButton mBtnRememberMe;
    private KAWidget mBtnLogin;
    private KAWidget mBtnForgotPassword;

    public static LoginStrings GetStrings()
    {
        return ObjRefManager.pInstance._UiLogIn._Strings;
    }

    protected override void Awake()
    {
        base.Awake();
        ObjRefManager.pInstance._UiLogIn = this;
    }

    protected override void Start()
    {
        base.Start();
        mTxtEmail = FindItem("TxtEmail");
        mTxtPassword = FindItem("TxtPassword");
        mBtnRememberMe = (KAToggleButton)FindItem("BtnRememberMe");
        mBtnLogin = FindItem("BtnLogin");
        mBtnForgotPassword = FindItem("BtnForgotPassword");

        mBtnRememberMe.SetChecked(LoginManager.pInstance.CheckRememberMeStatus());
        if (LoginManager.pInstance.IsUserInfoSaved())
        {
            mTxtEmail.SetText(LoginManager.pInstance.pUserName);
            mTxtPassword.SetText(LoginManager.pInstance.pPassword);
        }
    }

    public KAWidget GetLoginButton()
    {
        return mBtnLogin;
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);

        if (inWidget == mBtnLogin)
        {
            if (CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
            {
                LoginParent(mTxtEmail.GetText(), mTxtPassword.GetText());
            }
        }
        else if (inWidget == mBtnForgotPassword)
        {
            ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(false, false, false);
            ObjRefManager.pInstance._UiPasswordRecover.SetVisibility(true);
        }
    }

    // Online it answers true; offline it shows the no-network message and answers false.
    public bool CheckForConnection(ConnectivityErrorLocation inLocation)
    {
        if (UtUtilities.IsConnectedToWWW())
        {
            return true;
        }
        GameSettings.pInstance.ShowOkMessageDialog(_Strings._NoNetworkMsg.GetLocalizedString(), "OnDBClose", gameObject, 5);
        return false;
    }

    public void DisableRegister()
    {
        pShowRegistrationPage = false;
    }

    public void LoginParent(string inUserName, string inPassword)
    {
        SetState(KAUIState.NOT_INTERACTIVE);
        LoginManager.pInstance.pUserName = inUserName;
        LoginManager.pInstance.pPassword = inPassword;
        LoginManager.pInstance.LoginParent(inUserName, inPassword, string.Empty, LoginManager.pInstance.pLocale, null, gameObject);
    }

    public void ResetLoginInformation()
    {
        if (LoginManager.pInstance.pIsParentLoggedIn)
        {
            LoginManager.pInstance.LogOffParent(gameObject);
        }
        LoginManager.pInstance.DeleteUserCredentials();
        mTxtEmail.SetText(string.Empty);
        mTxtPassword.SetText(string.Empty);
    }

    public void OnServiceEvent_LoginParent_Complete(object inObject)
    {
        SetState(KAUIState.INTERACTIVE);
        LoginManager.pInstance.pHasUserPerformedLogout = false;
        LoginManager.pInstance.SetRememberMeInfo(mBtnRememberMe.IsChecked() ? 1 : 0);
        if (mBtnRememberMe.IsChecked())
        {
            LoginManager.pInstance.SaveUserCredentials();
        }
        else
        {
            LoginManager.pInstance.DeleteUserCredentials();
        }
        ObjRefManager.pInstance._UiRegister.OnParentLogIn();
        ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(false, false, false);

        if (UiParents._IsInParentsPage)
        {
            ObjRefManager.pInstance._UiChildLogIn.ShowChildSelectionMenu(true);
            ObjRefManager.pInstance._UiParents.ShowButtons(true);
        }
        else if (ObjRefManager.pInstance._UiTitle._IsPlayButtonPressed)
        {
            ObjRefManager.pInstance._UiTitle.ShowChildSelectionPage(true);
        }
        else
        {
            ObjRefManager.pInstance._UIAddPlayerPage.ShowChildSelectionMenu(true);
        }
    }

    public void OnServiceEvent_LoginParent_Error(object inObject)
    {
        GameSettings.pInstance.ShowLoadingGears(false);
        GameSettings.pInstance.ShowOkMessageDialog(_Strings._ParentLoginFailed.GetLocalizedString(), "OnDBClose", gameObject, 5);
    }

    public void OnServiceEvent_LogoffParent_Error(object inObject)
    {
        GameSettings.pInstance.ShowLoadingGears(false);
    }

    public void OnDBClose()
    {
        GameSettings.DestroyGenericDB();
        SetState(KAUIState.INTERACTIVE);
    }
}
