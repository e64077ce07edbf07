/*
 * The older toolkit's generic dialog: a click on YesBtn, NoBtn, OKBtn, CloseBtn, TxtDialog or
 * BtnBuyCoins sends its message, when set, to _MessageObject, then _ButtonClickedMessage with the item.
 */
using UnityEngine;

public class UiGenericDB : UiInterface
{
    public GameObject _MessageObject;
    public string _YesMessage = "";
    public string _NoMessage = "";
    public string _OKMessage = "";
    public string _CloseMessage = "";
    public string _TextMessage = "";
    public string _BuyCoinsMessage = "";
    public string _ButtonClickedMessage = "";

    public override void ProcessClicked(UiItem item)
    {
        string message = "";
        switch (item.GetName())
        {
            case "YesBtn": message = _YesMessage; break;
            case "NoBtn": message = _NoMessage; break;
            case "OKBtn": message = _OKMessage; break;
            case "CloseBtn": message = _CloseMessage; break;
            case "TxtDialog": message = _TextMessage; break;
            case "BtnBuyCoins": message = _BuyCoinsMessage; break;
        }
        if (_MessageObject != null && message.Length > 0)
            _MessageObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        if (_MessageObject != null && _ButtonClickedMessage.Length > 0)
            _MessageObject.SendMessage(_ButtonClickedMessage, item, SendMessageOptions.DontRequireReceiver);
    }
}
