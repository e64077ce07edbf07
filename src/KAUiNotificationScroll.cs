/*
 * Scroll menu for the news rows. On a click it marks the clicked row as selected, then asks the
 * news panel found under the same root to open that row's description.
 */
using UnityEngine;

public class KAUiNotificationScroll : KAUIMenu
{
    private KAUiNotificationNews mUiNotificationNews;

    protected override void Start()
    {
        base.Start();
        GameObject root = transform.root.gameObject;
        mUiNotificationNews = root.GetComponentInChildren(typeof(KAUiNotificationNews)) as KAUiNotificationNews;
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        UtDebug.Log("item = " + inWidget.name);

        SetSelectedItem(inWidget);

        mUiNotificationNews.SeletedNewsItem();
    }
}
