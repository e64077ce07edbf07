using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine;
using UnityEngine;
using Xunit;

// The Equationator round that a level's end opens, played with the equations, the knob and Verify as the
// host drives them; its rules (attempts, failed rounds, difficulty steps, the expert timer, mastery) and tutorials.
public class EquationatorTests
{
	static UiEquationator Ui { get { return BeaversManager.pInstance._UiEquationator; } }

	// A first-time player in level 2 of chapter 1, its first help closed.
	static string StartLevel2(string inSave = null)
	{
		string save = GameRun.Title(inSave);
		GameRun.PlayLevel(0, 2);
		return save;
	}

	// The level's one enemy is hit down: the level ends and its round opens.
	static void EndLevel()
	{
		Driver.Run("drag PfAmmoFish(Clone) -60 -20 10");
		Driver.Run("wait 0.7");
		for (int hit = 0; hit < 3; hit++)
			Driver.Run("hit PfAmmoFish(Clone) Enemy1 60");
		Driver.Run("wait 3");
	}

	// A round at this saved round number, the tutorials of every difficulty seen.
	static void OpenRound(string inRound)
	{
		GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "CONTENT_CUR_ROUND_0", inRound);
		PairData.Load(1200, (data, user) => { foreach (string d in new[] { "EASY", "MEDIUM", "HARD", "EXPERT" }) data.SetValueAndSave("EqTutorial_" + d, "1"); });
		Ui.BeginRound(false, false);
		Driver.Run("wait 1");
	}

	static string Saved(string inKey)
	{
		return GameSettings.pInstance.pPairData.GetStringValue(GameSettings.pInstance.GetUserName() + inKey, "-");
	}

	// The equations on the screen, "?" where the player fills in.
	static List<string> Equations()
	{
		return Ui._EquationatorMenu.GetItems().Where(w => w != null && w.gameObject.activeSelf)
			.Select(w => string.Join(" ", "12345".Select(n => w.FindChildItem("Field" + n).GetText()))).ToList();
	}

	static bool Holds(string inEquation)
	{
		string[] p = inEquation.Split(' ');
		int a = int.Parse(p[0]), b = int.Parse(p[2]), c = int.Parse(p[4]);
		return p[1] == "+" ? a + b == c : p[1] == "-" ? a - b == c : p[1] == "\u00d7" ? a * b == c : a == b * c;
	}

	// Easy: tap an equation that holds (or one that does not), then Verify.
	static void Tap(bool inRight)
	{
		Driver.Run("click Field1#" + (Equations().FindIndex(e => Holds(e) == inRight) + 1));
		Driver.Run("click BtnVerify");
	}

	// The other difficulties: for each "?" in turn the knob is turned from its grip to near the option that fills
	// it rightly (or wrongly), passing the centre on one side; then Verify.
	static void Turn(bool inRight)
	{
		List<string> options = "1234".Select(n => Ui.FindItem("TxtOption" + n).GetText()).ToList();
		string equation;
		for (int turns = 0; turns < 4 && (equation = Equations().FirstOrDefault(e => e.Contains("?"))) != null; turns++)
		{
			int option = options.FindIndex(o => Holds(equation.Replace("?", o)) == inRight);
			Transform knob = Ui.FindItem("AniKnob").transform;
			int from = (int)(knob.eulerAngles.z / 90f + 0.5f) % 4;
			float angle = (90f * option - ((option - from + 4) % 4 == 2 ? 20f : 10f)) * Mathf.Deg2Rad;
			Vector3 grip = knob.GetComponent<Collider>().bounds.center;
			Vector3 move = Camera.main.WorldToScreenPoint(knob.position + new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0f) * 2f) - Camera.main.WorldToScreenPoint(grip);
			Driver.Run("drag AniKnob " + move.x + " " + move.y + " 10");
			Driver.Run("wait 1");
		}
		Driver.Run("click BtnVerify");
	}

	// Fails a new player's first round (its tutorial skipped) up to the level's end screen.
	internal static void FailFirstRound()
	{
		for (int i = 0; i < 150 && Driver.Find("BtnSkip") == null; i++)
			Driver.Run("frames 1");
		Driver.Run("wait 0.5");
		Driver.Run("click BtnSkip");
		Driver.Run("wait 1");
		for (int round = 0; round < 2; round++)
		{
			for (int attempt = 0; attempt < 3; attempt++)
				Tap(false);
			Driver.Run("wait 4");
		}
		for (int i = 0; i < 300 && Driver.Find("TxtLevelEnd") == null; i++)
			Driver.Run("frames 1");
		Driver.Run("frames 2");
	}

	[Fact]
	public void ALevelsEndOpensARoundWithItsTutorialOnceAndAPassIsScoredSavedAndGoesBackToTheLevel()
	{
		string save = StartLevel2();
		// The camera zooms in at a tilt; zooming out still reaches its marker and the level's end.
		EquationatorManager.pInstance._EqCamera._ZoomInMarker.rotation = Quaternion.Euler(20f, 0f, 0f);
		EndLevel();
		Assert.NotNull(Driver.Find("PfEqTutorial/PfUiAnimatedFinger/IndexFinger"));
		Driver.Run("wait 14");
		Assert.Null(Driver.Find("PfEqTutorial"));

		// Four equations of the lessons file's first grade, one of them true; a wrong tap is an attempt.
		string lessons = File.ReadAllText(Path.Combine(Application.dataPath, "RS_CONTENT", "Lessons.xml"));
		List<string> equations = Equations();
		Assert.Equal(4, equations.Count);
		Assert.All(equations, e => Assert.Contains("<tfQuestion>" + e.Substring(0, e.LastIndexOf(' ')) + " ?</tfQuestion>", lessons));
		Assert.Single(equations, Holds);
		Tap(false);
		Assert.NotNull(Driver.Find("AniWrongAnswer"));
		Tap(true);
		Assert.Equal(0, GameSettings.pInstance.JSCoinsEarned());
		Driver.Run("wait 1");
		Tap(true);
		Driver.Run("wait 7");
		Assert.Contains("TxtLevelEnd \"Level Completed!\"", Driver.Run("screen"));
		Assert.Equal(5, GameSettings.pInstance.JSCoinsEarned());

		// Saved: the next start reads the round and the pass, and the tutorial does not come again.
		StartLevel2(save);
		Assert.Equal("2", Saved("CONTENT_CUR_ROUND_0"));
		Assert.Equal("1", Saved("CONTENT_ALL_PASS_0"));
		EndLevel();
		Assert.Null(Driver.Find("PfEqTutorial"));
		Assert.Equal(4, Equations().Count);
	}

	[Fact]
	public void ThreeWrongAttemptsFailARoundAndTwoFailedRoundsDropTheDifficulty()
	{
		StartLevel2();
		OpenRound("8");
		Assert.Equal(UiEquationator.Difficulty.MEDIUM, Ui.pEquationDifficulty);
		Turn(false);
		Driver.Run("wait 2.5");
		Assert.All(Equations(), e => Assert.EndsWith("= ?", e));
		Turn(false);
		Driver.Run("wait 2.5");
		Turn(false);
		Driver.Run("wait 1.5");
		Assert.All(Equations(), e => Assert.True(Holds(e)));
		Driver.Run("wait 6");
		Assert.Equal(new[] { "8", "1", "1" }, new[] { Saved("CONTENT_CUR_ROUND_0"), Saved("CONTENT_RND_FAILS_0"), Saved("CONTENT_ALL_FAIL_0") });

		// The level played again: its next round's knob still turns.
		Driver.Run("click BtnReset");
		Driver.Run("wait 4");
		Ui.BeginRound(false, false);
		Driver.Run("wait 1");
		for (int attempt = 0; attempt < 3; attempt++)
		{
			Turn(false);
			Driver.Run("wait 2.5");
		}
		Driver.Run("wait 6");
		Assert.Equal(new[] { "1", "0", "2" }, new[] { Saved("CONTENT_CUR_ROUND_0"), Saved("CONTENT_RND_FAILS_0"), Saved("CONTENT_ALL_FAIL_0") });
		Assert.Equal(0, GameSettings.pInstance.JSCoinsEarned());
	}

	[Fact]
	public void PassingTheLastEasyRoundStepsToMediumWhoseFirstRoundRunsItsTutorialUntilSkipped()
	{
		StartLevel2();
		OpenRound("7");
		Tap(true);
		Driver.Run("wait 1");
		Tap(true);
		Driver.Run("wait 7");
		Assert.Equal("8", Saved("CONTENT_CUR_ROUND_0"));

		PairData.Load(1200, (data, user) => data.SetValueAndSave("EqTutorial_MEDIUM", "0"));
		Ui.BeginRound(false, false);
		Driver.Run("wait 1");
		Assert.Equal(UiEquationator.Difficulty.MEDIUM, Ui.pEquationDifficulty);
		Assert.NotNull(Driver.Find("PfEqTutorial/PfUiAnimatedFinger/IndexFinger"));
		Driver.Run("click BtnSkip");
		Driver.Run("wait 1");
		Assert.Null(Driver.Find("PfEqTutorial"));
		Turn(true);
		Driver.Run("wait 7");
		Assert.Equal("9", Saved("CONTENT_CUR_ROUND_0"));
		Ui.BeginRound(false, false);
		Driver.Run("wait 1");
		Assert.Null(Driver.Find("PfEqTutorial"));
	}

	[Fact]
	public void ExpertIsTimedAndMasteryIsAwardedOnce()
	{
		string save = StartLevel2();
		OpenRound("54");
		Assert.Equal(UiEquationator.Difficulty.EXPERT, Ui.pEquationDifficulty);
		Assert.NotNull(Driver.Find("TxtTime"));
		Turn(true);
		Driver.Run("wait 7");
		Assert.Equal(new[] { "55", "1" }, new[] { Saved("CONTENT_CUR_ROUND_0"), Saved("CONTENT_MASTERY_0") });

		// Back at the grades: the message, the gold and the medal, once.
		Driver.Run("click BtnLevelSelection");
		Driver.Run("wait 2");
		string screen = Driver.Run("screen");
		Assert.Contains("You have achieved Mastery in Adding and taking away", screen);
		Assert.Contains("AniBadge", screen);
		Assert.Equal(200, GameSettings.pInstance.pGoldCoinsCount);
		StartLevel2(save);
		Ui.BeginRound(false, false);
		Driver.Run("wait 1");
		Turn(true);
		Driver.Run("wait 7");
		Assert.Equal("56", Saved("CONTENT_CUR_ROUND_0"));
		Driver.Run("click BtnLevelSelection");
		Driver.Run("wait 2");
		Assert.DoesNotContain("Mastery", Driver.Run("screen"));
		Assert.Equal(200, GameSettings.pInstance.pGoldCoinsCount);

		// Past the timer a right round is counted but does not move on.
		StartLevel2(save);
		Ui.BeginRound(false, false);
		Driver.Run("wait 31");
		Assert.Contains("TxtTime \"0\"", Driver.Run("screen"));
		Turn(true);
		Driver.Run("wait 7");
		Assert.Equal(new[] { "56", "1", "3" }, new[] { Saved("CONTENT_CUR_ROUND_0"), Saved("TIMED_MODE_FAILS_0"), Saved("CONTENT_ALL_PASS_0") });
	}
}
