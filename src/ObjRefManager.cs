/*
 * Persistent, globally reachable holder for localized connection and store error texts and for
 * references to the login, registration, parent and child-selection UI panels.
 */
using UnityEngine;

public class ObjRefManager : MonoBehaviour 
{
    private static ObjRefManager mInstance = null;

    public LocaleString _NoNetworkTitleMsg = new LocaleString("Connection Error!");
    public LocaleString _NoNetworkMsg = new LocaleString("Oops! You have lost connection to the server! Please check your connection and retry again.");
    public LocaleString _StoreUnavailableMsg = new LocaleString("Store Unavailable, try later.");
	//in game menu.
	public UiChildSelection				_UiChildSelection;
    public UIRegisterLoginPanel         _UIRegisterLoginPanel;
	public UiParents                    _UiParents;
	public UIAddPlayerPage              _UIAddPlayerPage;
	public UiTitle						_UiTitle;
    public UiLogIn                      _UiLogIn;
    public UiChildLogIn                 _UiChildLogIn;
    public UiRegister                   _UiRegister;
    public UiAuthorize                  _UiAuthorize;
    public UiAddChild                   _UiAddChild;
    public UiPasswordRecover            _UiPasswordRecover;

    public static ObjRefManager  pInstance{ get{ return mInstance; } }

    void Awake()
    {
		// Every Awake replaces the static reference with itself, and DontDestroyOnLoad keeps the
		// object alive across scene loads.
		mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

}
