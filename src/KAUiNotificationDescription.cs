/*
 * Popup that shows one news message. Its close button tells _MessageObject to close the whole news
 * screen, and its OK button reports DescriptionDlgClosed so the list can return. Both paths
 * release this popup's exclusive hold and then destroy it.
 */
using UnityEngine;

public class KAUiNotificationDescription : KAUI
{
    KAWidget mBtnClose;
    KAWidget mBtnOK;

    /// <summary>
    /// The news list sets this to its own object when it spawns the popup. If it is null, closing
    /// only destroys the popup.
    /// </summary>
    public GameObject _MessageObject;

    protected override void Start()
    {
        base.Start();

        mBtnClose = FindItem("BtnClose");
        mBtnOK = FindItem("BtnOK");
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);

        if (inWidget == mBtnClose)
        {
            CloseNewsScreen();
        }
        else if (inWidget == mBtnOK)
        {
            CloseDescriptionDlg();
        }
    }

    public void CloseDescriptionDlg()
    {
        RemoveExclusive(this);

        if (_MessageObject != null)
        {
            _MessageObject.SendMessage("DescriptionDlgClosed", SendMessageOptions.DontRequireReceiver);
        }

        Destroy(gameObject);
    }

    public void CloseNewsScreen()
    {
        RemoveExclusive(this);

        if (_MessageObject != null)
        {
            _MessageObject.SendMessage("CloseNewsScreen", SendMessageOptions.DontRequireReceiver);
        }

        Destroy(gameObject);
    }
}
