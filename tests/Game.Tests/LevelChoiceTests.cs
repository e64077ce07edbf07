/*
 * Drives the title's selection screens from a new guest save, then checks the scene loaded and the
 * GameSettings values behind each choice. ToGrades starts the game and goes to the grade screen as
 * a guest. LoadsFrom counts the load entries in the driver's log written after a marked point, so
 * a test can confirm that a scene was loaded exactly once. The last test calls the unlocking
 * methods of GameSettings directly to pin down the lite limits.
 */
using System.Linq;
using Engine;
using UnityEngine;
using Xunit;

// Grade, chapter and level through the title's selection screens; the intro of chapter 1 level 1;
// the loading gears; the unlocking rules of GameSettings that these screens rest on.
public class LevelChoiceTests
{
	// From a fresh start to the grade screen as a guest.
	static string ToGrades()
	{
		string save = GameRun.Start();
		Driver.Run("wait 5");
		Driver.Run("click BtnPlay");
		Driver.Run("click BtnPlayasGuest");
		return save;
	}

	static int LoadsFrom(int inLogLine, string inScene)
	{
		// Skips the log lines written before the mark and counts exact matches. If the mark is
		// taken just before the intro ends and the intro then loads Game once, the result is 1.
		return Driver.LogLines.Skip(inLogLine).Count(l => l == "RsResourceManager.LoadLevel " + inScene);
	}

	[Fact]
	public void GradeChapterAndLevelLoadTheChoiceAndBackStepsReturn()
	{
		string save = ToGrades();
		// The second grade button selects grade index 1.
		Driver.Run("click BtnCurriculamTemplate#2");
		Assert.Equal(1, GameSettings.pInstance.pGradeSelected);
		Driver.Run("click BtnChapter#1");
		Assert.Contains("TxtLevelNo \"1\"", Driver.Run("screen"));
		// Escape goes back from the level list to the chapter list; one frame lets the screen
		// update.
		Driver.Run("key escape");
		Driver.Run("frames 1");
		Assert.Contains("TxtChapterName \"River\"", Driver.Run("screen"));
		Driver.Run("click BtnBack");
		Assert.Contains("TxtCurriculamType \"Grade 3\"", Driver.Run("screen"));

		// Forty gold less the 30 for the chapter leaves the 10 checked below.
		GameSettings.pInstance.AddGoldCoins(40);
		Driver.Run("click BtnCurriculamTemplate#1");
		Driver.Run("click BtnChapter#2");
		Assert.Contains("Unlock this chapter for 30 gold?", Driver.Run("screen"));
		Driver.Run("click YesBtn");
		Assert.Equal(10, GameSettings.pInstance.pGoldCoinsCount);
		// Level 2 of the new chapter is still locked, so the scene stays on the title. Level 1
		// loads Game with chapter 1 and level 1 selected.
		Driver.Run("click BtnLevelTemplate#2");
		Assert.Equal("MPTitle", Application.loadedLevelName);
		Driver.Run("click BtnLevelTemplate#1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, GameSettings.pInstance.pChapterSelected);
		Assert.Equal(1, GameSettings.pInstance.pLevelNumber);

		// The bought chapter and the gold left are saved.
		GameRun.Start(save);
		Driver.Run("wait 5");
		Assert.False(GameSettings.pInstance.IsChapterLocked(1));
		Assert.Equal(10, GameSettings.pInstance.pGoldCoinsCount);
	}

	[Fact]
	public void LockedChaptersOpenTheUpgradeOrRefuseTooLittleGoldAndLoadNothing()
	{
		ToGrades();
		Driver.Run("click BtnCurriculamTemplate#1");
		// Chapter index 2 opens the upgrade pop-up and not a gold offer. Chapter index 1 with no
		// gold is refused.
		Driver.Run("click BtnChapter#3");
		Assert.Contains("BtnBuyNow", Driver.Run("screen"));
		Driver.Run("click BtnClose");
		Driver.Run("click BtnChapter#2");
		Assert.Contains("you don't have enough gold", Driver.Run("screen"));
		Driver.Run("click CloseBtn");
		Assert.Equal("MPTitle", Application.loadedLevelName);
		// Neither refusal unlocks anything or loads a scene.
		Assert.True(GameSettings.pInstance.IsChapterLocked(1));
		Assert.DoesNotContain("TxtLevelNo", Driver.Run("screen"));
	}

	[Fact]
	public void FirstLevelPlaysTheIntroEachTimeAndItsEndOrSkipLoadsTheGame()
	{
		ToGrades();
		Driver.Run("click BtnCurriculamTemplate#1");
		Driver.Run("click BtnChapter#1");
		Driver.Run("click BtnLevelTemplate#1");
		// The first level of the first chapter goes to the Intro scene before Game.
		Assert.Equal("Intro", Application.loadedLevelName);
		// The mark is taken before the wait, so the load that the intro's natural end triggers is
		// counted.
		int mark = Driver.LogLines.Count;
		Driver.Run("wait 4");
		Assert.Equal(1, LoadsFrom(mark, "Game"));

		// The same path a second time shows the intro again, which the skip then ends.
		GameSettings.pInstance.LoadTitleScreen();
		Driver.Run("frames 2");
		Driver.Run("click BtnCurriculamTemplate#1");
		Driver.Run("click BtnChapter#1");
		Driver.Run("click BtnLevelTemplate#1");
		Assert.Equal("Intro", Application.loadedLevelName);
		Driver.Run("frames 1");
		mark = Driver.LogLines.Count;
		Driver.Run("click BtnSkip");
		Driver.Run("frames 3");
		// The skip loads Game exactly once and marks the intro as played.
		Assert.Equal(1, LoadsFrom(mark, "Game"));
		Assert.True(IntroClipManager.pIsIntroPlayed);
	}

	[Fact]
	public void GearsShowWhileTheServerIsAskedAndHideWhenItAnswers()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		Driver.Run("click BtnPlay");
		// Each field is clicked to give it focus before its text is typed.
		foreach (string[] field in new[] { new[] { "TxtEmail", "ann@example.com" }, new[] { "TxtPassword", "secret1" }, new[] { "TxtPlayerName", "Ann" } })
		{
			Driver.Run("click " + field[0]);
			Driver.Run("type " + field[1]);
		}
		Driver.Run("click BtnRegister");
		// Right after the request, the loading gears are up and hold the global exclusive UI. Two
		// frames later the answer has removed them and released it.
		Assert.Contains("PfUiABLoading(Clone)", Driver.Run("screen"));
		Assert.IsType<UiABLoading>(KAUI._GlobalExclusiveUI);
		Driver.Run("frames 2");
		Assert.DoesNotContain("PfUiABLoading", Driver.Run("screen"));
		Assert.False(KAUI._GlobalExclusiveUI is UiABLoading);
	}

	[Fact]
	public void LiteCapsLevelsAndChaptersOpenForGoldNotForStars()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		GameSettings settings = GameSettings.pInstance;
		settings.pChapterSelected = 0;
		// Three stars on each of the first four levels still unlocks only three, so stars do not
		// lift the lite cap.
		for (int level = 0; level < 4; level++)
			settings.UpdateStars(0, level, 3);
		bool[] levels = new bool[4];
		settings.GetUnlockedInfo(false, ref levels);
		Assert.Equal(new[] { true, true, true, false }, levels);
		settings.pLevelNumber = 3;
		Assert.False(settings.IsNextLevelAllowed());

		settings.SavePairData();
		// A new save has chapter 1 locked.
		Assert.True(settings.IsChapterLocked(1));
		settings.UnlockChapter(1);
		// Unlocking chapter 2 leaves it locked while chapter 1 opens, so chapter 2 stays beyond
		// what the lite version can unlock.
		settings.UnlockChapter(2);
		Assert.False(settings.IsChapterLocked(1));
		Assert.True(settings.IsChapterLocked(2));

		// A level bought with gold: UnlockNextLevel opens the next one, up to the lite count.
		settings.pChapterSelected = 1;
		settings.pLevelNumber = 1;
		// Level 1 of chapter 1 has no open next level until UnlockNextLevel is called.
		Assert.False(settings.IsNextLevelAllowed());
		settings.UnlockNextLevel();
		Assert.True(settings.IsNextLevelAllowed());
		settings.pLevelNumber = 2;
		// From level 2 the same call leaves the next level closed, because the lite count has been
		// reached.
		settings.UnlockNextLevel();
		Assert.False(settings.IsNextLevelAllowed());
	}
}
