/*
 * Drives a started game through Driver text commands ("frames", "screen", "click") and checks the
 * screen text it returns and Driver.QuitRequested. The helper builds an OK-only dialog and makes
 * it exclusive. The tests then click it or change its state, or fill a menu from a template.
 */
using Engine;
using UnityEngine;
using Xunit;

// The KA UI framework as the game uses it: the generic dialog, clicks reaching a screen, a menu's items.
public class UiTests
{
	// GameSettings.ShowOkMessageDialog's steps, the message going to GameSettings. The prefab comes from
	// Resources here: RsResourceManager.LoadAssetFromResources belongs to the start. Kept over
	// the start's level load, as GameSettings is.
	static KAUiGenericDB ShowOkMessageDialog(string text, string okMessage)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("PfUiGenericDB"));
		Object.DontDestroyOnLoad(go);
		KAUiGenericDB db = go.GetComponent<KAUiGenericDB>();
		db.SetPriority(5);
		db.SetText(text, false);
		db._MessageObject = GameSettings.pInstance.gameObject;
		// The test below expects the OK button shown and YesBtn absent.
		db.SetButtonVisibility(false, false, true, false, false);
		db._OKMessage = okMessage;
		// A second exclusive dialog shuts this one out of clicks until it is removed, as the next
		// test shows.
		KAUI.SetExclusive(db, new Color(0.5f, 0.5f, 0.5f, 0.75f));
		return db;
	}

	[Fact]
	public void DialogShowsItsTextAndItsButtonSendsItsMessage()
	{
		GameRun.Start();
		Driver.Run("frames 2");
		ShowOkMessageDialog("You need to update the game", "OnQuitYes");
		string screen = Driver.Run("screen");
		Assert.Contains("TxtDialog \"You need to update the game\"", screen);
		Assert.Contains("OKBtn \"OK\"", screen);
		Assert.DoesNotContain("YesBtn", screen);
		Driver.Run("click OKBtn");
		// OnQuitYes goes to GameSettings, so a quit request is how the click is seen to arrive.
		Assert.True(Driver.QuitRequested);
	}

	[Fact]
	public void ClickReachesTheScreenOnlyWhileVisibleInteractiveAndNotShutOut()
	{
		GameRun.Start();
		Driver.Run("frames 2");
		KAUiGenericDB db = ShowOkMessageDialog("Quit?", "OnQuitYes");
		KAUiGenericDB other = ShowOkMessageDialog("Other", "");
		KAWidget ok = db.FindItem("OKBtn");
		// QuitRequested stays false until a click reaches db, so each blocked case needs only a
		// false check.
		void Click(bool reaches) { Driver.Run("click OKBtn"); Assert.Equal(reaches, Driver.QuitRequested); }

		Click(false);
		KAUI.RemoveExclusive(other);
		db.SetState(KAUIState.NOT_INTERACTIVE);
		Click(false);
		db.SetState(KAUIState.INTERACTIVE);
		ok.SetState(KAUIState.DISABLED);
		Click(false);
		ok.SetState(KAUIState.INTERACTIVE);
		// Showing the button alone is not enough while its dialog is hidden.
		db.SetVisibility(false);
		ok.SetVisibility(true);
		Click(false);
		db.SetVisibility(true);
		Click(true);
	}

	[Fact]
	public void MenuListsSelectsAndClearsItemsMadeFromItsTemplate()
	{
		GameRun.Start();
		GameObject root = new GameObject("Menu");
		root.SetActive(false);
		KAUIMenu menu = root.AddComponent<KAUIMenu>();
		GameObject template = new GameObject("Template", typeof(KAButton), typeof(UiLib.UILabel));
		template.transform.parent = root.transform;
		template.SetActive(false);
		menu._Template = template.GetComponent<KAWidget>();
		root.SetActive(true);
		Object.DontDestroyOnLoad(root);

		for (int i = 0; i < 3; i++)
			menu.CreateWidget("news_" + i).SetText("News " + i);
		// The count is 3, so the template widget is not counted as an item.
		Assert.Equal(3, menu.GetNumItems());
		Assert.Contains("news_2 \"News 2\"", Driver.Run("screen"));
		Driver.Run("click news_1");
		Assert.Equal(1, menu.GetSelectedItemIndex());
		Assert.Equal("News 1", menu.GetSelectedItem().GetText());

		menu.ClearItems();
		Assert.Equal(0, menu.GetNumItems());
		Assert.Null(menu.GetSelectedItem());
		// The screen is checked only after a frame has passed since ClearItems.
		Driver.Run("frames 1");
		Assert.DoesNotContain("news_", Driver.Run("screen"));
	}
}
