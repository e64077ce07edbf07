/*
 * The generic dialog (Resources/PfUiGenericDB): a text (TxtDialog), a header (TxtHeader) and the
 * buttons YesBtn, NoBtn, OKBtn, CloseBtn and BtnBuyCoins. A click on a button (or the text) sends
 * its message, when set, to _MessageObject, then _ButtonClickedMessage with the widget. Callers
 * open it with Instantiate, make it exclusive and destroy it in their message handler.
 */
using UnityEngine;

public class KAUiGenericDB : KAUI
{
    public GameObject _MessageObject;
    public string _YesMessage = "";
    public string _NoMessage = "";
    public string _OKMessage = "";
    public string _CloseMessage = "";
    public string _TextMessage = "";
    public string _BuyCoinsMessage = "";
    public string _ButtonClickedMessage = "";

    public override void OnClick(KAWidget item)
    {
        base.OnClick(item);
        string message = "";
        switch (item.name)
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

    private void SetItemVisibility(string inName, bool inVisible)
    {
        KAWidget widget = FindItem(inName);
        if (widget != null)
            widget.SetVisibility(inVisible);
    }

    public void SetButtonVisibility(bool inYes, bool inNo, bool inOK, bool inClose, bool inBuyCoins)
    {
        SetItemVisibility("YesBtn", inYes);
        SetItemVisibility("NoBtn", inNo);
        SetItemVisibility("OKBtn", inOK);
        SetItemVisibility("CloseBtn", inClose);
        SetItemVisibility("BtnBuyCoins", inBuyCoins);
    }

    public void SetHeader(string inText)
    {
        KAWidget widget = FindItem("TxtHeader");
        if (widget != null)
            widget.SetText(inText);
    }

    // The callers give the text ready to show (inLocalize false); text by id goes through SetTextByID.
    public void SetText(string inText, bool inLocalize)
    {
        KAWidget widget = FindItem("TxtDialog");
        if (widget != null)
            widget.SetText(inText);
    }

    public void SetTextByID(int inID, string inText, bool inLocalize)
    {
        SetText(StringTable.GetStringData(inID, inText), inLocalize);
    }

    // Alignment is layout, which the stand-in engine does not draw.
    public void SetTextLeftAligned(string inText, bool inLocalize)
    {
        SetText(inText, inLocalize);
    }

    // The priority orders dialogs in drawing; exclusivity (KAUI.SetExclusive) decides input.
    public void SetPriority(int inPriority)
    {
    }
}
