/*
 * Dialog with a "don't ask again" toggle. Each recognized button name sends its configured message
 * to _MessageObject, passing the toggle's checked state. Every click then also sends
 * _ButtonClickedMessage with the clicked widget.
 */
using UnityEngine;

public class KAUiCheckboxGenericDB : KAUiGenericDB {
	
	private KAToggleButton 		mDontAskAgainToogle;
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	protected override void Start ()
	{
		base.Start();
		mDontAskAgainToogle = (KAToggleButton)FindItem("BtnDontAsk");
	}
	
	public bool IsDontAskSet()
	{
		// The toggle is looked up in Start, so this requires Start to have run.
		return mDontAskAgainToogle.IsChecked();
	}
	
	public override void OnClick(KAWidget item)
	{
		
		// A branch fires only when its message name is non-empty. DontRequireReceiver avoids
		// errors when the target lacks the method.
		if(item.name == "YesBtn" && _YesMessage.Length > 0)
		{
			if(_MessageObject != null)
			{
				_MessageObject.SendMessage(_YesMessage, IsDontAskSet(), SendMessageOptions.DontRequireReceiver);
			}
		}
		else if(item.name == "NoBtn" && _NoMessage.Length > 0)
		{
			if(_MessageObject != null)
			{
				_MessageObject.SendMessage(_NoMessage, IsDontAskSet(), SendMessageOptions.DontRequireReceiver);
			}
		}
		else if(item.name == "OKBtn" && _OKMessage.Length > 0)
		{
			if(_MessageObject != null)
			{
				_MessageObject.SendMessage(_OKMessage, IsDontAskSet(), SendMessageOptions.DontRequireReceiver);
			}
		}
		else if(item.name == "CloseBtn" && _CloseMessage.Length > 0)
		{
			if(_MessageObject != null)
			{
				_MessageObject.SendMessage(_CloseMessage, IsDontAskSet(), SendMessageOptions.DontRequireReceiver);
			}
		}
		else if(item.name == "TxtDialog" && _TextMessage.Length > 0)
		{
			if(_MessageObject != null)
			{
				_MessageObject.SendMessage(_TextMessage, IsDontAskSet(), SendMessageOptions.DontRequireReceiver);
			}
		}
		else if(item.name == "BtnBuyCoins" && _BuyCoinsMessage.Length > 0)
		{
			if(_MessageObject != null)
			{
				_MessageObject.SendMessage(_BuyCoinsMessage, IsDontAskSet(), SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// Sent for every click after any specific message, including clicks on unrecognized
		// widgets.
		if(_MessageObject != null && _ButtonClickedMessage.Length > 0)
		{
			_MessageObject.SendMessage(_ButtonClickedMessage, item, SendMessageOptions.DontRequireReceiver);
		}
	}
}
