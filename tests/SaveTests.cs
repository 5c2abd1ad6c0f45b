/*
 * Round-trips GlobalParam through Save and Load, using reflection over the field names listed, and
 * checks the values a new save starts with. Every field gets its own value, so a field saved or
 * loaded under another field's key fails the comparison.
 */
using System;
using UnityEngine;
using Xunit;

public class SaveTests
{
	static readonly string[] Arrays = { "unlock", "option", "wingUnlock", "wingOption", "clear", "capture", "optionUnlock", "giveId", "scoreLock" };
	static readonly string[] Ints = { "score", "cha", "clearStage", "clearCha", "fullVersion", "id", "wingman", "stage", "kasan", "loginCount", "infoCount", "overCount", "maxScore" };

	/// <summary>
	/// GetField returns null for an unknown name, so a misspelt entry fails with an exception
	/// instead of passing.
	/// </summary>
	static object Field(GlobalParam g, string name) { return typeof(GlobalParam).GetField(name).GetValue(g); }

	[Fact]
	public void EveryFieldIsSavedAndLoadedBackInALaterRun()
	{
		World.Fresh();
		GlobalParam g = GlobalParam.GetInstance();
		g.Load();
		int v = 3;
		// Values count up from 3: score gets 3 and maxScore 15. The arrays then take 16 to 33, two
		// each, at indices 1 and 49.
		foreach (string name in Ints) typeof(GlobalParam).GetField(name).SetValue(g, v++);
		foreach (string name in Arrays)
		{
			int[] a = (int[])Field(g, name);
			a[1] = v++;
			a[49] = v++;
		}
		g.date = "01/02/2020 03:04:05";
		g.Save();
		// keepPrefs keeps the saved data and clears everything else, as a later run would start.
		Engine.Reset(keepPrefs: true);
		g = GlobalParam.GetInstance();
		g.Load();
		v = 3;
		foreach (string name in Ints) Assert.Equal(v++, Field(g, name));
		foreach (string name in Arrays)
		{
			int[] a = (int[])Field(g, name);
			Assert.Equal(v++, a[1]);
			Assert.Equal(v++, a[49]);
		}
		Assert.Equal("01/02/2020 03:04:05", g.date);
	}

	[Fact]
	public void ANewSaveStartsWithTenGoldStageOneKasanOneAndTheFirstAircraft()
	{
		World.Fresh();
		GlobalParam g = GlobalParam.GetInstance();
		g.Load();
		Assert.Equal(new[] { 10, 1, 1, 1, 0, 2000 }, new[] { g.score, g.stage, g.kasan, g.unlock[0], g.unlock[1], g.maxScore });
		Assert.InRange(g.id, 2, 254);
		Assert.Equal(1, g.wingUnlock[0]);
		Assert.Equal(1, g.optionUnlock[0]);
		Assert.True(DateTime.Now - DateTime.ParseExact(g.date, "MM/dd/yyyy HH:mm:ss", null) < TimeSpan.FromMinutes(1));
		// A negative score and stage 0 are saved and come back as 0 and 1.
		g.score = -5;
		g.stage = 0;
		g.Save();
		g.Load();
		Assert.Equal(0, g.score);
		Assert.Equal(1, g.stage);
	}
}
