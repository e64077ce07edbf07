/*
 * Adds a "don't ask again" toggle to the generic dialog. Clicking the toggle flips its state, and
 * each button message sent to _MessageObject carries the toggle's state as a bool.
 */
using UnityEngine;

public class UiCheckboxGenericDB : UiGenericDB{

	UiToggleButton mDontAskAgainToogle;
	
	public override void Awake ()
	{
		base.Awake ();
		mDontAskAgainToogle = (UiToggleButton)FindItem("BtnDontAsk");
	}
	
	public bool IsDontAskSet()
	{
		// The toggle counts as set when it is not in its up state.
		return !mDontAskAgainToogle.IsUp();
	}
	
	public override void ProcessClicked (UiItem item)
	{
		// Clicking the toggle flips its state; the click still goes on to the generic message at
		// the end.
		if (item == mDontAskAgainToogle) {
			mDontAskAgainToogle.SetStateUp(!mDontAskAgainToogle.IsUp ());
		}
		
		// At most one button message goes out per click. It is sent only when its name is
		// non-empty and a target exists, and RequireReceiver reports an error if the target has no
		// matching method.
		if (item.GetName () == "YesBtn" && _YesMessage.Length > 0) {
			if (_MessageObject != null) {
				_MessageObject.SendMessage (_YesMessage, IsDontAskSet(), SendMessageOptions.RequireReceiver);
			}
		} else if (item.GetName () == "NoBtn" && _NoMessage.Length > 0) {
			if (_MessageObject != null) {
				_MessageObject.SendMessage (_NoMessage, IsDontAskSet(), SendMessageOptions.RequireReceiver);
			}
		} else if (item.GetName () == "OKBtn" && _OKMessage.Length > 0) {
			if (_MessageObject != null) {
				_MessageObject.SendMessage (_OKMessage, IsDontAskSet(), SendMessageOptions.RequireReceiver);
			}
		} else if (item.GetName () == "CloseBtn"  && _CloseMessage.Length > 0) {
			if (_MessageObject != null) {
				_MessageObject.SendMessage (_CloseMessage, IsDontAskSet(), SendMessageOptions.RequireReceiver);
			}
		} else if (item.GetName () == "TxtDialog" && _TextMessage.Length > 0) {
			if (_MessageObject != null) {
				_MessageObject.SendMessage (_TextMessage, IsDontAskSet(), SendMessageOptions.RequireReceiver);
			}
		}
		else if (item.GetName () == "BtnBuyCoins"  && _BuyCoinsMessage.Length > 0) {
			if (_MessageObject != null) {
				_MessageObject.SendMessage (_BuyCoinsMessage, IsDontAskSet(), SendMessageOptions.RequireReceiver);
			}
		}

		// After any button-specific message, every clicked item, the toggle included, is also
		// passed as the argument of _ButtonClickedMessage.
		if (_MessageObject != null && _ButtonClickedMessage.Length > 0) {
			_MessageObject.SendMessage (_ButtonClickedMessage, item, SendMessageOptions.RequireReceiver);
		}
	}
}
