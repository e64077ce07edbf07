/*
 * Drives the level-selection screen. Start finds its buttons by name. Clicks then page the level
 * menu left, right or to a page marker, and the arrow buttons and markers are kept in step with
 * the current page. The store and upgrade buttons act only after being held for
 * _TimeForButtonPress seconds: OnPress records the press and Update measures the hold. On Android
 * or in the editor, Escape sets a flag that the next Update turns into a back-button click. After
 * the upgrade popup, SetVisibility compares the saved full-version state with the current one and,
 * if it changed, reshows the menu through OnIAPClosed.
 */
using Glu.Plugins.AStore;
using UnityEngine;

public class UiLevels : KAUI
{
    public UiLevelsMenu _LevelsMenu;
    public KACheckBox[] _PageMarkers;

    private KAWidget mBackBtn = null;

    private KAWidget mLeftBtn = null;
    private KAWidget mRightBtn = null;
    private KAWidget mBtnStore = null;
    private KAWidget mBtnStoreWin = null;
    private KAWidget mBtnFullVersionUpgrade = null;
    private bool     mOnBackKeyPressed = false;
    /// <summary>
    /// Zero-based page index that matches the _PageMarkers index and UpdateButtonsOnScroll. It is
    /// reset to 0 whenever the menu is shown with a slide or reset, and it is moved by the arrows
    /// or by onPageChange.
    /// </summary>
    private int currentPage = 1;

    /// <summary>
    /// Snapshot of the full-version flag, taken when the upgrade popup opens. mCheckForVersion
    /// marks that the next visible SetVisibility should compare against it.
    /// </summary>
    private bool mIsFullVersion = false;
    private bool mCheckForVersion = false;

    /// <summary>
    /// Seconds the store or upgrade button must stay held before it acts. For example, 3.0 at 60
    /// frames per second is about 180 frames of holding.
    /// </summary>
    public float _TimeForButtonPress = 3.0f;
    private float mTimerForButtonPress = 0.0f;
    private bool mIsButtonPressed = false;
    private KAWidget mBtnPressed;

    protected override void Start ()
	{
		mBackBtn = FindItem ("BtnBack");
        mLeftBtn = FindItem("BtnPageLeft");
        mRightBtn = FindItem("BtnPageRight");
        mBtnStore = FindItem("BtnStore");
        mBtnStoreWin = FindItem("BtnStoreWin");
		mBtnFullVersionUpgrade = FindItem ("BtnUpgrade");
		base.Start ();
        // Subscribing here lets swipes inside the menu update currentPage, the markers and the
        // arrows, not only button clicks.
        _LevelsMenu.onPageChange += OnLevelPageChange;
	}

	protected override void Update ()
	{
		base.Update ();
        if ((Application.platform == RuntimePlatform.Android) || (Application.isEditor))
		{
            // The flag is checked before Escape is read, so the back click runs on the frame after
            // the key release. IsBackBtnEnabled also refuses while the flag is set, so repeated
            // presses do not queue up.
            if (mOnBackKeyPressed)
            {
                OnBackBtnClick();
            }
            if (Input.GetKeyUp(KeyCode.Escape) && IsBackBtnEnabled())
			{
                mOnBackKeyPressed = true;
			}
		}

		// The hold timer uses Time.deltaTime, and it resets to zero on any frame without an active
		// press.
		if (mIsButtonPressed) {
						mTimerForButtonPress += Time.deltaTime;
						if (mTimerForButtonPress >= _TimeForButtonPress && mBtnPressed != null) {
								mIsButtonPressed = false;
								mTimerForButtonPress = 0.0f;
								OnButtonPress (mBtnPressed);
						}
				} else {
						mTimerForButtonPress = 0.0f;
				}
	}

	public override void OnPress (KAWidget inWidget, bool inPressed)
	{
		base.OnPress (inWidget, inPressed);

		// mBtnPressed is recorded for every widget, but only the store and upgrade buttons start
		// the timer, and releasing either of them clears the press.
		mBtnPressed = inWidget;
		if (inWidget == mBtnStore || inWidget == mBtnFullVersionUpgrade) {
						if (inPressed) {
								mIsButtonPressed = true;
						} else {
								mIsButtonPressed = false;
								mBtnPressed = null;
						}
				}
	}


	private void OnButtonPress(KAWidget inWidget)
	{
		if (inWidget == mBtnStore) {
						GameSettings.pInstance.ShowStore (gameObject);
						ShowLevelsMenu (false, false);
				} else if (inWidget == mBtnFullVersionUpgrade) {
						mIsFullVersion = GameSettings.pInstance.pIsFullVersion;
						mCheckForVersion = true;
						KAUiUpgrade.PopUp (this);
				}
	}

	public override void OnClick (KAWidget inWidget)
	{
		base.OnClick (inWidget);

		if (inWidget == mBackBtn) {
						UiTitle.pInstance.GoToChapterScreen ();
				} else if (inWidget == mBtnStoreWin) {
						GameSettings.pInstance.ShowStore (gameObject);
						ShowLevelsMenu (false, false);
				} else if (inWidget == mLeftBtn) {
						// currentPage is changed before it is passed, so GoToPage receives the new
						// value. There is no bounds check here: the arrows are hidden at the first
						// and last page by UpdateButtonsOnScroll.
						_LevelsMenu.GoToPage (currentPage -= 1);
						UpdateButtonsOnScroll (currentPage);
				} else if (inWidget == mRightBtn) {
						_LevelsMenu.GoToPage (currentPage += 1);
						UpdateButtonsOnScroll (currentPage);
				} else if (inWidget != mBtnFullVersionUpgrade) {
						for (int i = 0; i < _PageMarkers.Length; ++i) {
								if (inWidget == _PageMarkers [i]) {
										_LevelsMenu.GoToPage (i);
								}
						}
				}
	}
	
	private void OnIAPClosed() 
	{		
		ShowLevelsMenu (true, false);
    }
	
	public override void SetVisibility(bool inVisible)
	{
        base.SetVisibility (inVisible);
        mBtnStore.SetVisibility(inVisible);
        // BtnStoreWin is hidden on every visibility change, whether the screen is shown or hidden.
        mBtnStoreWin.SetVisibility(false);
   
        if (inVisible) {
            // this is done because when atleast one level is cleared the button disappears while
            // swiping in the level screen, this resolves that issue.
            if (GameSettings.pInstance.pIsFullVersion) {
                mBtnFullVersionUpgrade.SetVisibility(false);
            } else {
                mBtnFullVersionUpgrade.SetVisibility(true);
            }

            // This is true only after OnButtonPress opened the upgrade popup. mIsFullVersion is
            // updated first because OnIAPClosed calls back into SetVisibility, and with equal
            // values that nested call does not reach here again.
            if (mCheckForVersion && mIsFullVersion != GameSettings.pInstance.pIsFullVersion)
			{

				mIsFullVersion = GameSettings.pInstance.pIsFullVersion;
				OnIAPClosed();
			}
            
            mCheckForVersion = false;
        }
    }	
	
	/// <summary>
	/// With withSlideEffect true, the menu is repopulated, slid in and reset to page 0. Callers
	/// returning from the store or the popup pass false, which only changes visibility.
	/// </summary>
	public void ShowLevelsMenu(bool inShow, bool withSlideEffect = true)
	{
		if(inShow && withSlideEffect)
		{
			ChangeScrollArrowTheme();
			_LevelsMenu.PopulateLevelItems();
			_LevelsMenu.DoSlideIn();

            // The page markers are shown only when there are at least two pages.
            bool showMarkers = _LevelsMenu.GetPageCount() > 1;
            if (showMarkers)
            {
                _PageMarkers[0].SetChecked(true);
            }
            foreach (KACheckBox marker in _PageMarkers)
            {
                marker.SetVisibility(showMarkers);
            }
            currentPage = 0;
            UpdateButtonsOnScroll(currentPage);
		}
		SetVisibility(inShow);
		_LevelsMenu.SetVisibility (inShow);
        if (_LevelsMenu._ResetItemsOnVisibility && inShow)
        {
            currentPage = 0;
            UpdateButtonsOnScroll(currentPage);
        }
	}

	private void ChangeScrollArrowTheme()
	{
        ChaptersInfo info = GameSettings.pInstance.GetSelectedChapterInfo();
        Color newColor = info._LevelArrowBtnColor;

        mLeftBtn.pBackground.color = newColor;
        mRightBtn.pBackground.color = newColor;
	}
	
    private void UpdateButtonsOnScroll(int currPage)
	{
        int pages = _LevelsMenu.GetPageCount();
        if (mLeftBtn != null)
        {
            // With 3 pages, page 0 hides the left arrow and shows the right one, and page 2 does
            // the reverse. With a single page, both arrows are hidden.
            mLeftBtn.SetVisibility(currPage > 0 ? true : false);
        }
        if (mRightBtn != null)
        {
            mRightBtn.SetVisibility(currPage < pages - 1 ? true : false);
        }
	}

    void OnLevelPageChange(int inPageNumber)
    {
        currentPage = inPageNumber;
        // inPageNumber indexes _PageMarkers directly, so there must be a marker for every page the
        // menu reports.
        _PageMarkers[inPageNumber].SetChecked(true);
        UpdateButtonsOnScroll(inPageNumber);
    }
	
	private bool IsBackBtnEnabled()
	{
		// The back key counts only when the screen and its back button are visible and
		// interactive, no level is loading, no exclusive UI is open, and no back press is already
		// pending.
		if(Application.isLoadingLevel == false 
			&& gameObject.activeSelf 
			&& enabled 
			&& GetVisibility() 
			&& GetState() == KAUIState.INTERACTIVE
			&& mBackBtn.GetState() == KAUIState.INTERACTIVE
			&& mBackBtn.GetVisibility()
			&& KAUI._GlobalExclusiveUI == null
            && mOnBackKeyPressed == false)
		{
			return true;
		}
		
		return false;
	}
	
	private void OnBackBtnClick()
	{
        mOnBackKeyPressed = false;
		// The flag is cleared first, and the click goes through OnClick so that the key and the
		// on-screen button take the same path.
		OnClick(mBackBtn);
	}
}
