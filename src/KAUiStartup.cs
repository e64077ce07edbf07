/*
 * Startup screen that waits for store data and game settings before it loads the first level.
 * Awake discards a leftover UI manager object and Start begins store data setup. Update then polls
 * each frame until the store data is ready, settings allow the title scene, pair data exists and
 * any product-version check has finished. LoadFirstScene then initializes purchases and loads
 * _FirstTimeUserStartLevel.
 */
using System;
using InAppPurchase;
using UnityEngine;

public class KAUiStartup : KAUI
{
    public string _StartLevel;
    public string _FirstTimeUserStartLevel;
    
	/// <summary>
	/// Once set, Update returns at once, so the level load starts only once.
	/// </summary>
	private bool mLoadingFirstScene = false;
	private bool mLoadFirstScene = false;
	
	protected override void Awake()
    {
        base.Awake();
        // delete the persistent UI manager object if there is one
        if (GameSettings.pKAUIManagerObject != null)
        {
            Destroy(GameSettings.pKAUIManagerObject);
        }
    }

    protected override void Start()
    {
		PenguinsStoreData.Init();
        base.Start();
    }
	
    private void InitializeIAPManager()
    {
        // Purchases are set up only with ready store data and an existing IAPManager; otherwise
        // the step is skipped.
        if (!PenguinsStoreData.pIsReady)
        {
            return;
        }

        IAPStoreData iapStoreData = PenguinsStoreData.GetInAppStoreData();
        UtDebug.Log("iapStoreData " + iapStoreData);
        if (iapStoreData != null && IAPManager.pInstance != null)
        {
            IAPManager.pInstance.IAPInit(iapStoreData);
        }
    }

    protected override void Update()
    {
        base.Update();
		
		if(mLoadingFirstScene) {
			return;
		}
		
		if (!mLoadFirstScene &&
            PenguinsStoreData.pIsReady &&
            GameSettings.pInstance != null &&
            GameSettings.pInstance.pCanLoadTitleScene &&
			GameSettings.pInstance.pPairData != null)
        {
            // Proceeds when no version check was started or the started one has completed.
            if (!GameSettings.pInstance.pCheckedProductVersion ||
                GameSettings.pInstance.pIsCheckProductVersionComplete)
            {
                LoadFirstScene();
            }
        }
    }

    public override void OnClick(KAWidget item)
    {
        base.OnClick(item);
    }

    void LoadFirstScene()
    {
        mLoadFirstScene = true;
		
		mLoadingFirstScene = true;
		InitializeIAPManager();
		RsResourceManager.LoadLevel(_FirstTimeUserStartLevel);
    }
    
    private bool StringContainsAny(string str, string[] arr)
    {
		foreach(string val in arr)
		{
			if (str.Contains(val))
			{
				return true;
			}
		}
		return false;
	}
}
