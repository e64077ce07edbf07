/*
 * Builds and handles the grid of level buttons for the selected chapter. PopulateLevelItems
 * creates one item per level from _Template. Unlocked levels are interactive and show their number
 * and earned stars; locked ones are disabled and show either a lock sprite or, in the lite
 * version, the free badge. Clicking an item stores its number in GameSettings.pLevelNumber and
 * asks UiTitle to load the level. Start enlarges the swipe collider to the camera's pixel area,
 * scaled by an ortho-size ratio.
 */
using System;
using UnityEngine;

public class UiLevelsMenu : KAUIMenu
{
    public String _LockSprite = "BtnBeavLvlBoxLock";

	protected override void Start ()
	{
		base.Start();
		if(mSwipeCollider != null)
		{
			Vector3 size = mSwipeCollider.size;
			Camera cam = KAUIManager.pInstance.camera;
			Rect camPixelRect = cam.pixelRect;
			float width = camPixelRect.width;
			float height =camPixelRect.height;
			size.x = width;
			size.y = height;
			// camHeight is half the camera viewport height in screen pixels. For example, a
			// full-screen viewport on an 800-pixel-high screen gives 400.
			float yMin = cam.rect.yMin * Screen.height;
			float yMax = cam.rect.yMax * Screen.height;
			float camHeight = (yMax - yMin) * 0.5f;
			float scaleFactor = 0.0f;
			// At or below the minimum ortho size, the scale is the minimum over camHeight;
			// otherwise it is the maximum over camHeight. For example, with a maximum of 480 and
			// camHeight 400 the scale is 1.2.
			if(camHeight <= KAUIManager.pInstance._MinimumOrthoSize)
			{
				scaleFactor = KAUIManager.pInstance._MinimumOrthoSize/camHeight;
			}
			else
			{
				scaleFactor = KAUIManager.pInstance._MaximumOrthoSize/camHeight;
			}
			
			mSwipeCollider.size = new Vector3(size.x * scaleFactor, size.y * scaleFactor, 0);
		}
	}
	
	public override void OnClick (KAWidget inWidget)
	{
		base.OnClick (inWidget);
		// Level items are recognised by their name matching _Template, so other widgets in the
		// menu only get the base handling.
		if(inWidget != null && inWidget.name == _Template.name)
		{
			KAWidget txtLevelNum = inWidget.FindChildItem("TxtLevelNo");
			if(txtLevelNum != null)
			{
                // The number text holds i + 1, so pLevelNumber is one-based. int.Parse throws if
                // the text is not a whole number.
                GameSettings.pInstance.pLevelNumber = int.Parse(txtLevelNum.GetText());
			}

			UiTitle.pInstance.LoadLevel();
		}
	}
	
	public void PopulateLevelItems()
	{
		ClearItems();		
		ChaptersInfo currentChapter = GameSettings.pInstance.GetSelectedChapterInfo();
        int count = currentChapter._NumberOfLevels;
        bool[] levelInfo = new bool[count];
        // levelInfo is sized to the chapter's level count before GetUnlockedInfo fills it, with
        // one flag per level index.
        GameSettings.pInstance.GetUnlockedInfo(false, ref levelInfo);

        String selectionBox = currentChapter._LevelSelectionBox;
		
		for(int i = 0; i < count; ++i)
		{
			KAWidget item = CreateWidget(_Template.name);

			KAWidget btn = item.FindChildItem ("BtnLevel");
			KAWidget text = item.FindChildItem("TxtLevelNo");

            // Every part is first made visible, and each branch below then hides what its locked
            // or unlocked state does not use.
            text.SetVisibility(true);
            btn.SetVisibility(true);

            item.FindChildItem("Star1").SetVisibility(true);
            item.FindChildItem("Star2").SetVisibility(true);
            item.FindChildItem("Star3").SetVisibility(true);
            item.FindChildItem("BtnLevelFree").SetVisibility(true);

            if (levelInfo[i])
			{
				btn.SetSprite(selectionBox);
				
				if(text != null)
				{
                    text.SetVisibility(true);
                    text.SetText((i + 1).ToString());
				}

                // Stars are looked up by zero-based level index. A starCount of 2 shows Star1 and
                // Star2 and hides Star3.
                int starCount = GameSettings.pInstance.GetStars(GameSettings.pInstance.pChapterSelected, i);
                item.FindChildItem("Star1").SetVisibility( starCount > 0);
                item.FindChildItem("Star2").SetVisibility( starCount > 1);
                item.FindChildItem("Star3").SetVisibility( starCount > 2);
                item.FindChildItem("BtnLevelFree").SetVisibility(false);

                item.SetState(KAUIState.INTERACTIVE);
			}
			else
			{
                text.SetVisibility(false);
                item.FindChildItem("Star1").SetVisibility(false);
                item.FindChildItem("Star2").SetVisibility(false);
                item.FindChildItem("Star3").SetVisibility(false);
                item.SetState(KAUIState.DISABLED);
                    
                // In the lite version, a locked level shows the free badge when its chapter is not
                // in the lite version at all, or when its index is at or past the lite level
                // count. For example, with a lite count of 5, index 5 (level 6) onward gets the
                // badge and skips the lock sprite.
                if (!GameSettings.pInstance.pIsFullVersion && 
                    ((!currentChapter._IsAvailableOnLiteVrsn || (currentChapter._IsAvailableOnLiteVrsn &&
                    i >= currentChapter._NumberOfLevelsAvailOnLite))))
                {
                    item.FindChildItem("BtnLevelFree").SetVisibility(true);
                    btn.SetVisibility(false);
                    continue;
                }

                item.FindChildItem("BtnLevelFree").SetVisibility(false);
				btn.SetSprite(_LockSprite);
			}
		}
	}
	public void DoSlideIn()
	{
        // The scroll bar is reset before sliding so that a newly shown menu starts at its first
        // position.
        base.ResetScrollBar();
        SlideTo(_SlideOutPosition, _SlideInPosition, _SlideDuration);
	}
}
