/*
 * Checks the title scene: its start, quit, web and buy actions, and that a second load keeps the
 * first SoundManager and FadeCamera. Title writes a new save and loads the title scene. With again
 * set, it also puts copies into the scene, as the scene would hold its own.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// soundCopy and fadeCopy are set only by Title(true).
	/// </summary>
	SoundManager sound, soundCopy;
	FadeCamera fadeCopy;

	// World.Fresh made the title's lasting SoundManager and FadeCamera; a later load of the title
	// scene holds them again.
	void Title(bool again = false)
	{
		sound = World.Fresh();
		World.Open("Titol", () => {
			World.Cameras();
			if (again)
			{
				soundCopy = World.Obj("SoundManager", typeof(SoundManager)).GetComponent<SoundManager>();
				// Named clips, so any play from the copy would show up in Engine.Played.
				soundCopy.BGM = World.Clips("copy", 4);
				fadeCopy = World.Obj("FadeCamera", typeof(FadeCamera)).GetComponent<FadeCamera>();
			}
			World.Obj("titol", typeof(titol));
		});
	}

	[Fact]
	public void StartFadesIntoTheLaboratoryAfterTheFirstSecond()
	{
		Title();
		Assert.Equal("bgm3 1", Engine.Played[0]);
		Engine.Run(0.8f);
		// During the first second, input is ignored: no fade has started at 0.8 seconds, and Space
		// starts one only after the full second.
		World.Tap(KeyCode.Space);
		World.Click(480, 408);
		Assert.False(ClassTool.FadeFlag);
		Engine.Run(0.2f);
		World.Tap(KeyCode.Space);
		Assert.True(ClassTool.FadeFlag);
		// 0.4 seconds into the fade the title is still loaded; Settle then waits for the
		// laboratory.
		Engine.Run(0.4f);
		Assert.Equal("Titol", Application.loadedLevelName);
		World.Settle();
		Assert.Equal("Laboratory", Application.loadedLevelName);
		Assert.False(ClassTool.FadeFlag);
		Assert.Contains("se26 1", Engine.Played);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeQuitsWebOpensTheSiteAndBuyFadesToTheStore()
	{
		Title();
		Engine.Run(1f);
		World.Tap(KeyCode.Escape);
		Assert.True(Engine.QuitCalled);
		World.Click(720, 408);
		Assert.Equal("http://www.sample-games.example/psp.html", Engine.OpenedUrl);
		// OnGUI runs for each GUI event of the frame; the key still buys once.
		World.Tap(KeyCode.JoystickButton2);
		Assert.NotNull(GameObject.Find("CameraFade"));
		Engine.Run(0.9f);
		Assert.Equal("Titol", Application.loadedLevelName);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "InAppPurchaseSample2_Store", 0.3f));
		Assert.Equal(new[] { "bgm3 1", "se5 1", "se5 1", "se5 1" }, Engine.Played);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASecondTitleLoadKeepsTheFirstSoundAndFade()
	{
		Title(true);
		// Both copies are destroyed, which Unity's == null reports.
		Assert.True(soundCopy == null && fadeCopy == null);
		Assert.Same(sound, SoundManager.Instance);
		// The copy never starts its own BGM.
		Assert.Equal(new[] { "bgm3 1" }, Engine.Played);
		Assert.Empty(Engine.Errors);
	}
}
