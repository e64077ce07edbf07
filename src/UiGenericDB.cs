/*
 * The older toolkit's generic dialog: the message for each of YesBtn, NoBtn, OKBtn, CloseBtn,
 * TxtDialog and BtnBuyCoins, and _ButtonClickedMessage, all sent to _MessageObject. Its one
 * subclass, UiCheckboxGenericDB, sends them on a click.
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
}
