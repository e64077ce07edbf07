/*
 * Lazily created singleton that shows the selection-screen background. On level selection it uses
 * the texture for the selected chapter; on chapter selection it uses one shared texture. pInstance
 * instantiates the PfUiSelectionBackGround prefab on first use, Start records the instance, and
 * DoDestroy clears it so the next access creates a new one.
 */
using System;
using UnityEngine;

public class UiSelectionBackGround : UiInterface
{
    private static UiSelectionBackGround mInstance = null;

    private UiItem mBackGround;

    public UnityEngine.Texture[] _LevelSelectionBkg;
    public UnityEngine.Texture _ChapterSelectionBkg;


    public static UiSelectionBackGround pInstance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject gUI = (GameObject)UnityEngine.Object.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiSelectionBackGround"));
                mInstance = gUI.GetComponent<UiSelectionBackGround>();
            }
            return mInstance;
        }
    }

    public override void Start()
    {
        useGUILayout = true;
        base.Start();
        mInstance = this;
    }

    public override void Initialize()
    {
        base.Initialize();

        // mBackGround is set only here, so Initialize must run before
        // SetSelectionBackgroundVisibility.
        mBackGround = FindItem("BkgSelectionBackground");

    }

    public void DoDestroy()
    {
        useGUILayout = false;
        Destroy(gameObject);
        // Clearing the static reference makes the next pInstance access instantiate a fresh
        // prefab.
        mInstance = null;
    }

    public void SetSelectionBackgroundVisibility(bool visible, bool isLevelSelection)
    {
        if (visible)
        {
            if (isLevelSelection)
            {
                // The texture is indexed by the zero-based pChapterSelected, so _LevelSelectionBkg
                // needs one entry per chapter.
                mBackGround.SetTexture(_LevelSelectionBkg[GameSettings.pInstance.pChapterSelected]);
            }
            else
            {
                mBackGround.SetTexture(_ChapterSelectionBkg);
            }
        }        
        // Hiding the background leaves its current texture in place; only showing it changes the
        // texture.
        mBackGround.SetVisibility(visible);
    }
}
