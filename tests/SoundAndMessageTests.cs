/*
 * Checks SoundManager volumes and muting, FadeCamera timing, messageBox paging and language
 * choice, and the MessageDialog OK event. Engine.Played logs each play as the clip name and
 * volume, so the assertions read as a list of what was heard.
 */
using System;
using UnityEngine;
using Xunit;

public class SoundAndMessageTests
{
	[Fact]
	public void SoundPlaysAtItsVolumesMutesAndSkipsMissingClips()
	{
		SoundManager sound = World.Fresh();
		sound.volume.BGM = 0.5f;
		sound.volume.SE = 0.25f;
		sound.PlayBGM(1);
		sound.PlaySE(2);
		// A null clip, index 31 (past the 31 clips 0 to 30) and BGM −1 all play nothing and raise
		// no errors.
		sound.SE[4] = null;
		sound.PlaySE(4);
		sound.PlaySE(31);
		sound.PlayBGM(-1);
		// When muted, clips still play, but at volume 0.
		sound.volume.Mute = true;
		sound.PlaySE(3);
		sound.PlayBGM(0);
		Assert.Equal(new[] { "bgm1 0.5", "se2 0.25", "se3 0", "bgm0 0" }, Engine.Played);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FadeOutAndInTakeTheirSecondsThenCallBack()
	{
		World.Fresh();
		float outAt = -1, inAt = -1;
		FadeCamera.Instance.FadeOut(0.5f, () => {
			outAt = Time.time;
			// FadeIn starts from FadeOut's callback, so the two durations run one after the other.
			FadeCamera.Instance.FadeIn(1f, () => inAt = Time.time);
		});
		Engine.Run(2f);
		// The ranges allow a frame or two of lag.
		Assert.InRange(outAt, 0.5f, 0.53f);
		Assert.InRange(inAt - outAt, 1f, 1.03f);
		Assert.Empty(Engine.Errors);
	}

	// A box placed in a scene with its pages, as the tutorials hold them; a page with no English
	// text keeps the last English one.
	[Fact]
	public void MessageBoxStepsThroughItsEnglishPagesAndHides()
	{
		World.Fresh();
		messageBox box = null;
		World.Open("tutorial", () => {
			World.Cameras();
			box = World.Obj("messageBox", typeof(Renderer), typeof(messageBox)).GetComponent<messageBox>();
			World.Obj("text", typeof(Renderer), typeof(TextMesh)).transform.parent = box.transform;
			box.MessageList = new[] { "ichi", "ni", "san" };
			box.EnMessageList = new[] { "one", "two" };
		});
		Assert.Equal("one", World.Shown(box));
		Assert.True(box.renderer.enabled && ClassTool.MessageFlag);
		World.Tap(KeyCode.Mouse0);
		Engine.Frame();
		Assert.Equal("two", World.Shown(box));
		World.Tap(KeyCode.Mouse0);
		Engine.Frame();
		// The third page has no English text, so the second English page stays on screen.
		Assert.Equal("two", World.Shown(box));
		World.Tap(KeyCode.Mouse0);
		Engine.Frame();
		// After the last page, the box is deactivated and both flags are cleared.
		Assert.False(box.gameObject.activeSelf || box.ViewFlag || ClassTool.MessageFlag);
		// Each of the three taps plays se26.
		Assert.Equal(new[] { "se26 1", "se26 1", "se26 1" }, Engine.Played);
		Assert.Empty(Engine.Errors);
	}

	// In Japanese the Japanese text shows; a Mode box stays until its owner steps it.
	[Fact]
	public void JapaneseShowsTheJapaneseTextAndAModeBoxWaitsForItsOwner()
	{
		World.Fresh();
		World.MessageBoxPrefab();
		Application.systemLanguage = SystemLanguage.Japanese;
		messageBox box = (messageBox)UnityEngine.Object.Instantiate(Resources.Load<messageBox>("messageBox"));
		box.Message = "はい";
		box.EnMessage = "yes";
		// In Mode, the tap below does not turn the page.
		box.Mode = true;
		World.Tap(KeyCode.Mouse0);
		Engine.Frame();
		Assert.Equal("はい", World.Shown(box));
		Assert.True(box.ViewFlag);
		// The owner's direct call closes the single-page box.
		box.NextMessage();
		Assert.False(box.gameObject.activeSelf || ClassTool.MessageFlag);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MessageDialogOkRaisesTerminated()
	{
		World.Fresh();
		MessageDialog dialog = World.Obj("store", typeof(MessageDialog)).GetComponent<MessageDialog>();
		dialog.message = "Thank you";
		int raised = 0;
		dialog.Terminated += (sender, e) => raised++;
		Engine.Frame();
		Assert.Equal(0, raised);
		// The click at the OK position raises Terminated once and destroys the dialog.
		World.Click(480, 290);
		Assert.Equal(1, raised);
		Assert.True(dialog == null);
		Assert.Empty(Engine.Errors);
	}
}
