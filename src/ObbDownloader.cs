/*
 * Runs once at start: it gives the current KAUIManager object to GameSettings, starts loading the
 * Startup level, then destroys its own object.
 */
using UnityEngine;

public class ObbDownloader : UiInterface
{
    public GameObject _GenericDB;

    private string nextScene = "Startup";

    public override void Start()
    {
        base.Start();

        SetKAUIToDestroy();

        RsResourceManager.LoadLevel(nextScene);
        Destroy(gameObject);
        Debug.Log("going startup");
    }

    private void SetKAUIToDestroy()
    {
        GameSettings.pKAUIManagerObject = KAUIManager.pInstance.gameObject;
    }
}
