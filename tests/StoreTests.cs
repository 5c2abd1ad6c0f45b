/*
 * Takes the in-app store from the hangar, with aircraft 5 selected, through an unpaid purchase and
 * then a valid ticket. HangarOnAircraftFive must run first. The ticket is set through
 * InAppPurchaseDialog.SetTicketForTest and cleared in finally, so later tests start without it.
 */
using UnityEngine;
using UnityEngine.PSM.Services;
using Xunit;

public class StoreTests
{
	// The hangar on aircraft 5 (unlocked, in stock), with the store scene registered.
	static void HangarOnAircraftFive()
	{
		World.Fresh();
		Engine.Scene("InAppPurchaseSample2_Store", () =>
		{
			World.Cameras();
			World.Obj("store").AddComponent<InAppPurchaseSample2_Store>();
		});
		Hangar.Open(g => { g.cha = 5; g.unlock[5] = 1; });
	}

	[Fact]
	public void AnUnpaidPurchaseChangesNothingAndBackFadesToTitle()
	{
		HangarOnAircraftFive();
		World.Tap(KeyCode.Space);
		Engine.Run(1.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		World.Tap(KeyCode.JoystickButton1);
		Hangar.Load("InAppPurchaseSample2_Store");
		Engine.Run(0.2f);
		// A click inside the buy area with no ticket leaves fullVersion at 0, both in memory and
		// in the save.
		World.Click(120 + 10, 490 + 10);
		Engine.Run(0.5f);
		Assert.Equal(0, GlobalParam.GetInstance().fullVersion);
		Assert.Equal(0, PlayerPrefs.GetInt("fullVersion"));
		// Back starts a fade: at 0.9 seconds the CameraFade object exists and the store is still
		// loaded, and by 1.1 seconds the title has loaded.
		World.Click(700, 500);
		Engine.Run(0.9f);
		Assert.NotNull(GameObject.Find("CameraFade"));
		Assert.Equal("InAppPurchaseSample2_Store", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("Titol", Application.loadedLevelName);
		Assert.Contains("se5 1", Engine.Played);
		// After the store visit, the hangar still starts a game.
		Engine.Load("Menu");
		Engine.Frame();
		World.Tap(KeyCode.Space);
		Engine.Run(1.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AValidDurableTicketMarksTheFullVersionAndTheHangarStartsAircraftFive()
	{
		HangarOnAircraftFive();
		InAppPurchaseDialog.SetTicketForTest("FullVersion", true);
		try
		{
			World.Tap(KeyCode.JoystickButton1);
			Hangar.Load("InAppPurchaseSample2_Store");
			Engine.Run(0.2f);
			// A valid ticket saves fullVersion as 128 as soon as the store opens.
			Assert.Equal(128, PlayerPrefs.GetInt("fullVersion"));
			Engine.Load("Menu");
			Engine.Frame();
			World.Tap(KeyCode.Space);
			Hangar.Load("main");
			// Starting from the hangar saves aircraft 5 as the chosen one.
			Assert.Equal(5, PlayerPrefs.GetInt("cha"));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			InAppPurchaseDialog.SetTicketForTest("FullVersion", false);
		}
	}
}
