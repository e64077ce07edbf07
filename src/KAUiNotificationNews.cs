/*
 * Shows a scrollable list of marketing messages fetched for this install. Enabling the panel
 * clears the rows and sends a request, and Update then polls the shared
 * ArrayOfMarketingMessage.pIsReady flag once per enable. When the data is ready it builds one row
 * per message and starts loading each image URL; IconsBundleLoaded puts each loaded texture into
 * the matching rows. Picking a row through the scroll menu hides this panel and spawns a
 * description popup, which reports back by message to DescriptionDlgClosed or CloseNewsScreen. On
 * Android and in the editor, releasing Escape becomes a close-button click on the next frame.
 */
using UnityEngine;

public class KAUiNotificationNews : KAUI
{
    KAWidget mBtnClose;

    public GameObject _NewsSelObj = null;

    /// <summary>
    /// Makes Update turn the fetched data into rows only once per enable; OnEnable resets it.
    /// </summary>
    private bool mNewsShown;

    private ArrayOfMarketingMessage mMarketingMessageData;
    private KAUiNotificationScroll mNewsScroll;
    private KAWidget[] mNewsItems;

    private KAWidget mLoadingGear;
    private KAWidget mNoMessagesText;

    /// <summary>
    /// Longer alerts are cut to 72 characters plus "...", so an 80-character alert shows as exactly
    /// 75 characters.
    /// </summary>
    private const int MESSAGE_LENGTH = 75;

    /// <summary>
    /// Update sets this when Escape is released and consumes it on the following Update, so the
    /// back action runs one frame after the key.
    /// </summary>
    private bool mOnBackKeyPressed = false;

    protected override void Start()
    {
        base.Start();

        mBtnClose = FindItem("BtnClose");
        mLoadingGear = FindItem("AniLoading");
        mNoMessagesText = FindItem("TxtNoMessages");

        // If the menu list holds more than one KAUiNotificationScroll, the last one found is used.
        if (_MenuList.Length > 0)
        {
            foreach (KAUIMenu menu in _MenuList)
            {
                if (menu is KAUiNotificationScroll)
                {
                    mNewsScroll = (KAUiNotificationScroll)menu;
                }
            }
        }

        // Dims the rest of the UI and keeps input on this panel until OnDisable removes the hold.
        SetExclusive(this, new Color(1, 1, 1, 0.5f));

        // Input stays blocked and the loading gear stays visible until Update sees the data is
        // ready.
        ShowLoading(true);
    }

    public void OnEnable()
    {
        if (mNewsScroll != null)
        {
            mNewsScroll.ClearItems();
        }

        ShowNoMessagesText(false);

        // Clears the shared flag before sending the request, so Update waits for this fetch
        // instead of using earlier data.
        ArrayOfMarketingMessage.pIsReady = false;
        mNewsShown = false;
        ArrayOfMarketingMessage.GetMarketingMessages(
            new MarketingMsgRequest() {
				AppInstallID = NtNotificationManager.pInstallID, 
				ByProductGroup = true 
			});
    }

    private void AddNewsItems()
    {
        mNewsScroll.ClearItems();
        // Rows are stored at the same index as their message, and IconsBundleLoaded relies on that
        // to pair textures with rows.
        mNewsItems = new KAWidget[mMarketingMessageData.MarketingMessages.Length];
        var numNews = mMarketingMessageData.MarketingMessages.Length;

        for (int i = 0; i < numNews; i++)
        {
            KAWidget newsItem = mNewsScroll.CreateWidget("news_" + i);
            mNewsItems[i] = newsItem;

            newsItem.SetVisibility(true);

            string messageAlert = mMarketingMessageData.MarketingMessages[i].MessageAlert;

            if (messageAlert.Length > MESSAGE_LENGTH)
            {
                messageAlert = messageAlert.Substring(0, 72);
                messageAlert += "...";
            }

            newsItem.FindChildItem("TxtMessage").SetText(messageAlert);
            newsItem.SetState(KAUIState.INTERACTIVE);
        }
    }

    private void UpdateNewsItems()
    {
        foreach (MarketingMessage marketingMsg in mMarketingMessageData.MarketingMessages)
        {
            if (!string.IsNullOrEmpty(marketingMsg.ImageUrl))
            {
                UtDebug.Log("NEWS image URL = " + marketingMsg.ImageUrl);
                // Each URL is loaded separately. The callback matches rows by URL, so two messages
                // with the same URL both receive the texture.
                RsResourceManager.Load(marketingMsg.ImageUrl, IconsBundleLoaded);
            }
        }
    }

    public void IconsBundleLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            if (mMarketingMessageData != null && mMarketingMessageData.MarketingMessages != null)
            {
                var numPopups = mMarketingMessageData.MarketingMessages.Length;

                // Checks every message instead of stopping at the first match, so every row that
                // uses this URL is filled.
                for (int i = 0; i < numPopups; i++)
                {
                    // grab the bundle
                    Texture texture = (Texture)inFile;

                    if (mNewsItems[i] != null && mMarketingMessageData.MarketingMessages[i].ImageUrl == inURL)
                    {
                        mNewsItems[i].FindChildItem("IconMessage").SetTexture(texture);
                    }
                }
            }
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            Debug.LogError("Failed to load Marketing Message Image");
        }
    }

    public void OnDisable()
    {
        // Releases the exclusive hold taken in Start.
        RemoveExclusive(this);
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);

        if (inWidget == mBtnClose)
        {
            CloseNewsScreen();
        }
    }

    protected override void Update()
    {
        base.Update();

        // Runs once after the request completes. Null data or zero messages shows the no-messages
        // text instead of rows.
        if (ArrayOfMarketingMessage.pIsReady && !mNewsShown)
        {
            mMarketingMessageData = ArrayOfMarketingMessage.pMarketingMessageData;
            ShowLoading(false);

            if (mMarketingMessageData == null)
            {
                UtDebug.LogWarning("mMarketingMessageData = NULL");
            }
            else
            {
                UtDebug.LogWarning("mMarketingMessageData count = " + mMarketingMessageData.MarketingMessages.Length);
            }

            if (mMarketingMessageData != null && mMarketingMessageData.MarketingMessages.Length > 0)
            {
                AddNewsItems();
                UpdateNewsItems();
            }
            else
            {
                ShowNoMessagesText(true);
            }

            mNewsShown = true;
        }

        // The flag set below is acted on at the start of the next Update, one frame after the
        // release.
        if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            if (mOnBackKeyPressed)
            {
                OnBackBtnClick();
            }

            if (Input.GetKeyUp(KeyCode.Escape) && IsBackBtnEnabled())
            {
                mOnBackKeyPressed = true;
            }
        }
    }

    public void SeletedNewsItem()
    {
        // This index goes straight into MarketingMessages, so rows and messages must stay in the
        // same order.
        int curNews = mNewsScroll.GetSelectedItemIndex();
        UtDebug.Log("cur news = " + curNews);

        // Stays hidden while the popup is open; DescriptionDlgClosed shows it again.
        SetVisibility(false);

        GameObject newsSelInstance = Instantiate(_NewsSelObj) as GameObject;
        KAUiNotificationDescription descriptDlg = newsSelInstance.GetComponent<KAUiNotificationDescription>();
        SetExclusive(descriptDlg, new Color(1, 1, 1, 0.5f));
        // Lets the popup send DescriptionDlgClosed or CloseNewsScreen back to this object.
        descriptDlg._MessageObject = this.gameObject;

        descriptDlg.FindItem("TxtDescription").SetText(mMarketingMessageData.MarketingMessages[curNews].MessageText);
    }

    /// <summary>
    /// Only the popup calls this, by name through SendMessage.
    /// </summary>
    private void DescriptionDlgClosed()
    {
        SetVisibility(true);
    }

    private void CloseNewsScreen()
    {
        // Disabling first stops Update from running again before Destroy takes effect at the end
        // of the frame.
        enabled = false;

        // Destroys the whole root hierarchy that holds this panel, not just this object.
        Destroy(transform.root.gameObject);
    }

    private void ShowLoading(bool show)
    {
        if (show)
        {
            SetState(KAUIState.NOT_INTERACTIVE);
        }
        else
        {
            SetState(KAUIState.INTERACTIVE);
        }

        if (mLoadingGear != null)
        {
            mLoadingGear.SetVisibility(show);
        }
    }

    private void ShowNoMessagesText(bool show)
    {
        UtDebug.Log("ShowNoMessagesText " + show);
        if (mNoMessagesText != null)
        {
            mNoMessagesText.SetVisibility(show);
        }
    }

    private bool IsBackBtnEnabled()
    {
        // The back key counts only when no level is loading, when this panel and its close button
        // are visible and interactive, when no other UI holds the global exclusive, and when no
        // press is already pending.
        if (!Application.isLoadingLevel &&
             gameObject.activeSelf &&
             enabled &&
             GetVisibility() &&
             GetState() == KAUIState.INTERACTIVE &&
             mBtnClose.GetState() == KAUIState.INTERACTIVE &&
             mBtnClose.GetVisibility())
        {
            if (KAUI._GlobalExclusiveUI == null || KAUI._GlobalExclusiveUI == this)
            {
                if (!mOnBackKeyPressed)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private void OnBackBtnClick()
    {
        // Cleared before the click so each pending press fires only once.
        mOnBackKeyPressed = false;
        OnClick(mBtnClose);
    }
}
