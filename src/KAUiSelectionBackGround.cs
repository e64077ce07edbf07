/*
 * Shows a background behind chapter and level selection, switching its texture between one chapter
 * image and a per-chapter level image. The shared instance is created from a Resources prefab on
 * first access and cleared by DoDestroy.
 */
using UnityEngine;

public class KAUiSelectionBackGround : KAUI	
{
	public	Texture[]		_LevelSelectionBkg;
	public	Texture			_ChapterSelectionBkg;
	
	private	KAWidget		mBackGround  = null;
	private	static KAUiSelectionBackGround mInstance  = null;
	
	
	public static KAUiSelectionBackGround		pInstance
	{
		get 
		{
			if (mInstance == null) 
			{
				GameObject obj = (GameObject) GameObject.Instantiate(RsResourceManager.LoadAssetFromResources("PfKAUiSelectionBackGround"));
				mInstance = obj.GetComponent<KAUiSelectionBackGround>();			
			}
			
			return mInstance;
		}
	}
	
	protected override void Start()
	{
		useGUILayout = true;
		base.Start();
		
		// Start also stores the instance, so a board already in the scene becomes the shared one.
		mInstance = this;
		
		mBackGround = FindItem("BkgSelectionBackground");
	}
	
	public void	DoDestroy()
	{
		useGUILayout = false;
		Destroy(gameObject);
		mInstance = null;
	}
	
	/// <param name="visible">
	/// A <see cref="System.Boolean"/>
	/// </param>
	/// <param name="isLevelSelection">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void SetSelectionBackgroundVisibility(bool visible, bool isLevelSelection)
	{
		// Calls made before Start has found the widget do nothing.
		if (mBackGround == null)		return;
		
		if (visible)
		{
			if (isLevelSelection)
				mBackGround.SetTexture(_LevelSelectionBkg[GameSettings.pInstance.pChapterSelected], false);
			else
				mBackGround.SetTexture(_ChapterSelectionBkg, false);
		}
		
		mBackGround.SetVisibility(visible);
	}
	
	public void UpdateBackground(bool isLevelSelection)
	{
		if (mBackGround == null)		return;
		
		if (isLevelSelection)
			mBackGround.SetTexture(_LevelSelectionBkg[GameSettings.pInstance.pChapterSelected], false);
		else
			mBackGround.SetTexture(_ChapterSelectionBkg, false);
	}
}
