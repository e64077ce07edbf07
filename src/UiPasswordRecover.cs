/*
 * The password recovery screen, opened from the login screen: BtnSubmit asks the server to mail the
 * password to TxtEmail and shows its answer (sent, or no such email); BtnClose goes back to login.
 */
using UnityEngine;

public class UiPasswordRecover : KAUI
{
    private KAWidget mTxtEmail;

    protected override void Awake()
    {
        base.Awake();
        ObjRefManager.pInstance._UiPasswordRecover = this;
    }

    protected override void Start()
    {
        base.Start();
        mTxtEmail = FindItem("TxtEmail");
    }

    public override void OnClick(KAWidget inItem)
    {
        base.OnClick(inItem);

        if (inItem.name == "BtnSubmit")
        {
            if (ObjRefManager.pInstance._UiLogIn.CheckForConnection(ConnectivityErrorLocation.LOGIN_SCENE))
            {
                SetState(KAUIState.DISABLED);
                LoginManager.pInstance.RecoverPassword(mTxtEmail.GetText(), null, gameObject);
            }
        }
        else if (inItem.name == "BtnClose")
        {
            SetVisibility(false);
            ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true, false, true);
        }
    }

    public void OnServiceEvent_RecoverPassword_Complete(object inObject)
    {
        LocaleString message = (bool)inObject ? UiLogIn.GetStrings()._PasswodRecoverSuccess : UiLogIn.GetStrings()._PasswodRecoverFailed;
        GameSettings.pInstance.ShowOkMessageDialog(message.GetLocalizedString(), "OnDBClose", gameObject, 5);
    }

    public void OnDBClose()
    {
        GameSettings.DestroyGenericDB();
        SetState(KAUIState.INTERACTIVE);
    }
}
