/*
 * Tests the design code exchange in the hangar. Give copies a Base64 code of the player's id and
 * day to the clipboard, and Take reads a typed or pasted code and answers in a message box. Code
 * builds the same six bytes, so the facts can make their own, expired, friend and bad-check codes.
 * Paste and Answer enter a code, then read and close the reply, and Wingmen counts the unlocked
 * wingman slots.
 */
using System;
using UnityEngine;
using Xunit;

public class DesignCodeTests
{
	// A design code as Give makes it: {id, year-2000, month, day, check, 15} in Base64.
	static string Code(int id, DateTime day, int checkOffset = 0)
	{
		int y = day.Year - 2000, m = day.Month, d = day.Day;
		// The check byte is the sum of the four bytes mod 67 plus 15: bytes 5, 20, 6, 10 give 41 %
		// 67 + 15 = 56. A nonzero checkOffset moves it off that value.
		return Convert.ToBase64String(new byte[] { (byte)id, (byte)y, (byte)m, (byte)d, (byte)((id + y + m + d) % 67 + 15 + checkOffset), 15 });
	}

	// Wingman, then Code: the Take / Give choice.
	static void OpenCodes()
	{
		World.Fresh();
		Hangar.Open();
		World.Tap(KeyCode.JoystickButton2);
		World.Tap(KeyCode.JoystickButton2);
	}

	// The text of the message box that opened, which a tap then closes.
	static string Answer()
	{
		messageBox box = World.OpenBox();
		Assert.NotNull(box);
		string shown = World.Shown(box);
		World.Tap(KeyCode.Mouse0);
		Engine.Frame();
		return shown;
	}

	// Paste a code from the clipboard and press OK.
	static string Paste(string code)
	{
		GUIUtility.systemCopyBuffer = code;
		// Both buttons are held together for one frame, which pastes the clipboard and presses OK,
		// and are then released.
		Engine.Press(KeyCode.JoystickButton3);
		Engine.Press(KeyCode.JoystickButton1);
		Engine.Frame();
		Engine.Release(KeyCode.JoystickButton3);
		Engine.Release(KeyCode.JoystickButton1);
		return Answer();
	}

	static int Wingmen()
	{
		int n = 0;
		// Counts the slots among the first 14 whose wingUnlock is 1 or more.
		for (int i = 0; i < 14; i++) if (GlobalParam.GetInstance().wingUnlock[i] >= 1) n++;
		return n;
	}

	[Fact]
	public void GiveCopiesTodaysCodeAndTakeAcceptsAFriendsCodeOnceAfterATypo()
	{
		OpenCodes();
		Assert.Null(GameObject.Find("mystical_02"));
		World.Tap(KeyCode.JoystickButton2);
		Engine.Frame();
		Assert.Equal("僚機を贈る", Hangar.Info.text);
		World.Tap(KeyCode.JoystickButton3);
		Assert.Equal(Code(GlobalParam.GetInstance().id, DateTime.Now), GUIUtility.systemCopyBuffer);
		Assert.Equal("I'VE COPIED THE DESIGN CODE" + Environment.NewLine + "TELL A FRIEND BY E-MAIL", Answer());
		World.Tap(KeyCode.JoystickButton0);
		World.Tap(KeyCode.JoystickButton3);
		Engine.Frame();
		Assert.Equal("僚機を受取る", Hangar.Info.text);
		// A mistyped month (13) fails the check and does not use up the friend's code.
		Engine.Type(Convert.ToBase64String(new byte[] { 1, 26, 13, 1, 0, 15 }));
		World.Tap(KeyCode.JoystickButton1);
		Assert.Equal("DESIGN CODE IS ERROR", Answer());
		string friend = Code(1, DateTime.Now.AddDays(-6));
		string shown = Paste(friend);
		// The first slot from 1 with wingUnlock 1 or more is the one the code just unlocked.
		int unlocked = Array.FindIndex(GlobalParam.GetInstance().wingUnlock, 1, w => w >= 1);
		Assert.Equal("UNLOCK WINGMAN [f" + unlocked + "]", shown);
		Assert.Equal(2, Wingmen());
		Assert.Equal(1, PlayerPrefs.GetInt("wingUnlock" + unlocked));
		// Pasting the same friend's code again unlocks nothing, and the count stays at 2.
		Assert.Equal("IT IS ALREADY USED IN THE DESIGN CODE", Paste(friend));
		Assert.Equal(2, Wingmen());
		World.Tap(KeyCode.JoystickButton0);
		World.Tap(KeyCode.JoystickButton0);
		Engine.Frame();
		Assert.NotNull(GameObject.Find("mystical_02"));
		Assert.Equal("f0", Hangar.Info.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TakeRefusesEmptyOwnExpiredAndWrongCodesAndSaysWhenAllAreUnlocked()
	{
		OpenCodes();
		World.Tap(KeyCode.JoystickButton3);
		GlobalParam g = GlobalParam.GetInstance();
		Assert.Equal("PLEASE INPUT OR PASTE THE DESIGN CODE", Paste(""));
		Assert.Equal("YOU CAN NOT USE MY DESIGN CODE", Paste(Code(g.id, DateTime.Now)));
		// id ^ 1 differs from the player's id, so only the age rejects this code: 7 days is
		// refused, while the 6-day code in the first fact was taken.
		Assert.Equal("EXPIRATION DATE OF THE DESIGN CODE HAS PASSED", Paste(Code(g.id ^ 1, DateTime.Now.AddDays(-7))));
		Assert.Equal("DESIGN CODE IS ERROR", Paste(Code(g.id ^ 2, DateTime.Now, 1)));
		Assert.Equal("DESIGN CODE IS ERROR", Paste("12345"));
		Assert.Equal(1, Wingmen());
		for (int i = 0; i < 14; i++) g.wingUnlock[i] = 1;
		// Once all 14 slots are set, a valid code gets the all-unlocked answer.
		Assert.Equal("ALL WINGMAN HAS BEEN UNLOCKED", Paste(Code(g.id ^ 4, DateTime.Now)));
		Assert.Empty(Engine.Errors);
	}
}
