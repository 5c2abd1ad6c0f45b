/*
 * Checks ClassTool's angle and difference helpers, homing and look checks, NotificationObject's
 * change events, and the singleton base class. Float results are compared to three or four decimal
 * places.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A singleton that keeps SingletonMonoBehaviour's own Awake.
public class SingletonProbe : SingletonMonoBehaviour<SingletonProbe> { }

public class SharedRulesTests
{
	const float PI = Mathf.PI;

	// Angles are radians from the second point toward the first, 0 up; AddArrow takes degrees.
	[Fact]
	public void ArrowsAndDifferencesFollowTheGamesAngles()
	{
		// First point straight above the second gives 0; straight below gives PI.
		Assert.Equal(0, ClassTool.GetArrow(new Vector2(1, 1), new Vector2(1, -2)), 4);
		Assert.Equal(PI, ClassTool.GetArrow(new Vector2(1, 1), new Vector2(1, 4)), 4);
		Assert.Equal(PI / 2, ClassTool.GetArrow(new Vector3(0, 0, 0), new Vector3(3, 0, 0)), 3);
		Assert.Equal(3 * PI / 4, ClassTool.GetArrow(0, 0, 2, 2), 4);
		// Two-argument Sabun wraps across 2π, so 0.1 against 2π−0.1 gives −0.2, not about −6.08.
		Assert.Equal(-0.2f, ClassTool.Sabun(0.1f, 2 * PI - 0.1f), 4);
		Assert.Equal(0.2f, ClassTool.Sabun(2 * PI - 0.1f, 0.1f), 4);
		// The three-argument form clamps to the limit: 3 gives 0.5 and −3 gives −0.5, while −0.3,
		// already inside the limit, stays as it is.
		Assert.Equal(0.5f, ClassTool.Sabun(0, 3, 0.5f), 4);
		Assert.Equal(-0.5f, ClassTool.Sabun(0, -3, 0.5f), 4);
		Assert.Equal(-0.3f, ClassTool.Sabun(0, -0.3f, 0.5f), 4);
		// AddArrow turns counterclockwise from up, so 90 degrees at length 2 gives (−2, 0).
		Vector2 up = ClassTool.AddArrow(0, 2), left = ClassTool.AddArrow(90, 2);
		Assert.Equal(0, up.x, 4);
		Assert.Equal(2, up.y, 4);
		Assert.Equal(-2, left.x, 4);
		Assert.Equal(0, left.y, 4);
		Assert.Equal(0, ClassTool.AddArrow3d(45, 1).z);
	}

	// An aircraft at the origin facing up (z 0) or nearly up (z 350).
	[Fact]
	public void HomingTurnsTowardTheTargetWithinItsLimitAndCheckLookSeesAhead()
	{
		World.Fresh();
		Transform self = new GameObject("self").transform, target = new GameObject("target").transform;
		target.position = new Vector3(-1, 10, 0);
		// Target at (−1, 10): atan(1/10) is about 5.71 degrees, under the 30 limit, and positive
		// for a turn to the left.
		Assert.Equal(5.71f, ClassTool.Homing(target, self, 30), 2);
		target.position = new Vector3(-10, 0, 0);
		// A target fully to one side is clamped to the limit, and the sign gives the side.
		Assert.Equal(30, ClassTool.Homing(target, self, 30), 3);
		target.position = new Vector3(10, -1, 0);
		Assert.Equal(-30, ClassTool.Homing(target, self, 30), 3);
		Vector3 ahead = new Vector3(1, 10, 0), behind = new Vector3(0, -10, 0);
		Assert.True(ClassTool.CheckLook(350, Vector3.zero, ahead, 0.5f));
		Assert.False(ClassTool.CheckLook(350, Vector3.zero, behind, 0.5f));
		// The same point ahead fails when the aircraft faces 90 instead of 350.
		Assert.False(ClassTool.CheckLook(90, Vector3.zero, ahead, 0.5f));
	}

	[Fact]
	public void NotificationTellsListenersOnlyOfAChangedValue()
	{
		NotificationObject<int> n = new NotificationObject<int>(5);
		List<int> heard = new List<int>();
		// The handler reads n.Value rather than its argument, which checks that the new value is
		// already stored when listeners run.
		n.action += v => heard.Add(n.Value);
		// Setting the value it already holds raises nothing.
		n.Value = 5;
		n.Value = 6;
		n.Value = 6;
		n.Value = 0;
		Assert.Equal(new[] { 6, 0 }, heard);
		// After Dispose, setting still stores the value, but listeners are no longer called.
		n.Dispose();
		n.Value = 7;
		Assert.Equal(2, heard.Count);
		Assert.Equal(7, n.Value);
		NotificationObject<string> text = new NotificationObject<string>();
		text.Value = "a";
		Assert.Equal("a", text.Value);
	}

	[Fact]
	public void SingletonKeepsTheFirstAndDestroysLaterCopies()
	{
		World.Fresh();
		SingletonProbe first = World.Obj("first", typeof(SingletonProbe)).GetComponent<SingletonProbe>();
		// The copy also carries a TextMesh, and the test expects its whole GameObject to be
		// destroyed, which Unity's == null reports.
		GameObject copy = World.Obj("copy", typeof(TextMesh), typeof(SingletonProbe));
		Engine.Frame();
		Assert.Same(first, SingletonProbe.Instance);
		Assert.True(copy == null);
		Assert.Empty(Engine.Errors);
	}
}
