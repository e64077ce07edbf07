/*
 * Tab panel that switches between the register and login screens, both reached through
 * ObjRefManager. ShowPanel moves this panel under the chosen screen, checks that screen's tab, and
 * sets the visibility of itself and both screens; register wins if both flags are true. The close
 * button hides everything, logs the player out, and returns to the parents page or the title main
 * page. The guest button records guest play and opens the play page.
 */
using UnityEngine;

public class UIRegisterLoginPanel : KAUI
{
    private KAToggleButton mBtnLoginTab;
    private KAToggleButton mBtnRegisterTab;
    private KAWidget mBtnClose;

    private KAWidget mBtnPlayasGuest;

    protected override void Awake()
    {
        base.Awake();
        // Registers itself in Awake, so other screens can reach it before any Start runs.
        ObjRefManager.pInstance._UIRegisterLoginPanel = this;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        mBtnLoginTab = (KAToggleButton)FindItem("BtnLoginTab");
        mBtnRegisterTab = (KAToggleButton)FindItem("BtnRegisterTab");
        mBtnClose = FindItem("BtnClose");
        mBtnPlayasGuest = FindItem("BtnPlayasGuest");
    }

    /// <summary>
    /// Shows the panel.
    /// </summary>
    /// <param name='visibilityFlagBasePanel'>
    /// Visibility flag base panel.
    /// </param>
    /// <param name='visibilityFlagRegisterPanel'>
    /// Visibility flag register panel.
    /// </param>
    /// <param name='visibilityFlagLoginPanel'>
    /// Visibility flag login panel.
    /// </param>
    public void ShowPanel
        (bool visibilityFlagBasePanel = true,
         bool visibilityFlagRegisterPanel = true,
         bool visibilityFlagLoginPanel = false)
    {
        // With the default arguments (true, true, false), the register screen is shown with this
        // panel under it.
        if (visibilityFlagRegisterPanel)
        {
            // After reparenting, the panel moves and hides with the chosen screen.
            transform.parent = ObjRefManager.pInstance._UiRegister.transform;
            ObjRefManager.pInstance._UiLogIn.SetVisibility(false);

            // Sets the check only when it is off, so a tab that is already checked is left alone.
            if (!mBtnRegisterTab.IsChecked())
            {
                mBtnRegisterTab.SetChecked(true);
            }
        }
        else if (visibilityFlagLoginPanel)
        {
            ObjRefManager.pInstance._UiTitle._IsPlayButtonPressed = true;
            transform.parent = ObjRefManager.pInstance._UiLogIn.transform;
            ObjRefManager.pInstance._UiRegister.SetVisibility(false);

            if (!mBtnLoginTab.IsChecked())
            {
                mBtnLoginTab.SetChecked(true);
            }
        }
        else
        {
            // When neither screen is chosen, the panel is detached from both.
            transform.parent = null;
        }

        // Offline, the guest button is always shown. Online, it shows only when no parent is
        // logged in and the base panel is visible.
        if (UtUtilities.IsConnectedToWWW())
        {
            if (!LoginManager.pInstance.pIsParentLoggedIn)
            {
                mBtnPlayasGuest.SetVisibility(visibilityFlagBasePanel);
            }
            else
            {
                mBtnPlayasGuest.SetVisibility(false);
            }
        }
        else
        {
            mBtnPlayasGuest.SetVisibility(true);
        }

        // These run after the branch above, so each screen's final visibility comes from its own
        // flag.
        SetVisibility(visibilityFlagBasePanel);
        ObjRefManager.pInstance._UiRegister.SetVisibility(visibilityFlagRegisterPanel);
        ObjRefManager.pInstance._UiLogIn.SetVisibility(visibilityFlagLoginPanel);
    }

    private void LogOutPlayer()
    {
        // Clears the login flags, the selected child widget, the login form, UserInfo and the
        // cached parent info, then reloads pair data through GameSettings.
        LoginManager.pInstance.pIsLoggedIn = false;
        LoginManager.pInstance._IsUnauthorizedUser = false;

        UiChildSelection.mCurrentChildButtonWidget = null;

        ObjRefManager.pInstance._UiLogIn.ResetLoginInformation();

        UiChildSelection._IsChildSelectedFirstTime = false;

        if (UserInfo.pInstance != null)
        {
            UserInfo.Destroy();
        }

        // Clear the cached parent information
        LoginManager.pInstance.pParentInfo = null;
        PairData.Load(GameSettings.pInstance._PairDataID, new PairDataEventHandler(GameSettings.pInstance.PairDataLoaded));
    }

    public override void OnClick(KAWidget item)
    {
        base.OnClick(item);

        if (item == mBtnLoginTab)
        {
            // _IsPlayButtonPressed is true for the login tab and false for the register tab, and
            // it is set before ShowPanel runs.
            ObjRefManager.pInstance._UiTitle._IsPlayButtonPressed = true;
            ShowPanel(true, false, true);
        }

        else if (item == mBtnRegisterTab)
        {
            ObjRefManager.pInstance._UiTitle._IsPlayButtonPressed = false;
            ShowPanel(true, true, false);
        }

        else if (item == mBtnClose)
        {
            ShowPanel(false, false, false);
            transform.parent = null;
            LogOutPlayer();
            // Returns to wherever the panel was opened from: the parents page if that flag is set,
            // otherwise the title main page.
            if (UiParents._IsInParentsPage)
            {
                ObjRefManager.pInstance._UiParents.SetVisibility(true);
            }
            else
            {
                ObjRefManager.pInstance._UiTitle.ShowMainPage(true);
            }
        }

        else if (item == mBtnPlayasGuest)
        {
            // The guest choice is recorded on LoginManager, and the parents page is left, before
            // the play page opens.
            LoginManager.pInstance._IsPlayAsGuestChecked = true;
            LoginManager.pInstance._PlayAsGuestCount = 1;
            if (UiParents._IsInParentsPage)
            {
                UiParents._IsInParentsPage = false;
                ObjRefManager.pInstance._UiParents.SetVisibility(false);
            }
            ShowPanel(false, false, false);
            ObjRefManager.pInstance._UiTitle.ShowPlayPage(true);
        }
    }

    public void ClickPlayAsGuestBtn()
    {
        // Lets other code take the guest path as if the button had been clicked.
        OnClick(mBtnPlayasGuest);
    }
}
