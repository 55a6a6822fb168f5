using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, through the example's scene and the stand-in's frames
public class JobTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts from a freshly built scene.
	/// </summary>
	SnakeHead snake = Program.BuildScene ();

	// Runs frames with the keys pressed before the first, and returns the last screen
	string Play (int frames, params KeyCode[] keys) {
		Input.keysDown.UnionWith (keys);
		// Returns an empty string when frames is zero.
		string screen = "";
		for (int i = 0; i < frames; i++) screen = Program.Step ();
		return screen;
	}

	Vector3 Velocity => snake.myRigidbody.velocity;

	[Fact]
	public void SteerStartsRightAndVerticalWins () {
		Play (1);
		Assert.Equal (new Vector3 (2, 0, 0), Velocity);
		Play (1, KeyCode.W);
		Assert.Equal (new Vector3 (0, 0, 2.006f), Velocity);
		Play (1, KeyCode.RightArrow, KeyCode.DownArrow);
		// Z is rounded to three places so float error doesn't break the exact compare; both keys
		// are held and only the vertical one steers.
		Assert.Equal ((0, -2.012f), (Velocity.x, MathF.Round (Velocity.z, 3)));
	}

	[Fact]
	public void TrailKeepsCurrentLengthWithOnlyTheNewestInactive () {
		Play (100);
		Assert.Equal (new[] { true, true, false }, Scene.All<SnakeBodySegment> ().Select (s => s.isActive));
	}

	[Fact]
	public void EatingGrowsScoresAndSpeedsUpInTheSameHeading () {
		var food = Scene.All<FoodObject> ().Single ();
		var screen = Play (64, KeyCode.W);
		Assert.Equal (4, snake.currentLength);
		Assert.Contains ("Score: 1", screen);
		Assert.Equal (new Vector3 (0, 0, 2.1f), Velocity);
		var p = food.transform.position;
		Assert.NotEqual (new Vector3 (0, 0, 3), p);
		Assert.True (Math.Abs (p.x) <= FoodObject.levelSize && Math.Abs (p.z) <= FoodObject.levelSize);
	}

	[Fact]
	public void WallsKillWhileTheNewestSegmentAndUntaggedObjectsDoNot () {
		var errors = new StringWriter ();
		Console.SetError (errors);
		var untagged = new GameObject ();
		untagged.transform.position = new Vector3 (1, 0, 0);
		// An untagged object that would kill, placed at x = 1, straight in the snake's starting
		// path.
		untagged.AddComponent<Collider> ().size = new Vector3 (1, 1, 1);
		untagged.AddComponent<CollisionObject> ().killsPlayer = true;
		Scene.objects.Add (untagged);
		Play (60);
		Assert.Contains ("does not have the Object tag", errors.ToString ());
		Assert.False (snake.isDead);
		// The same run keeps going until a wall ends it.
		Assert.Contains ("Press R to restart", Play (200));
		Assert.Equal (Vector3.zero, Velocity);
	}

	[Fact]
	public void RestartBringsBackTheFirstRunOnROnly () {
		// Food is placed in the starting path so the run scores before dying.
		Scene.All<FoodObject> ().Single ().transform.position = new Vector3 (1, 0, 0);
		Assert.DoesNotContain ("Score: 0", Play (250));
		// Keys other than R leave the death screen up.
		Assert.Contains ("Press R to restart", Play (1, KeyCode.W));
		var screen = Play (1, KeyCode.R);
		Assert.EndsWith ("Score: 0\n", screen);
		Assert.Equal (Vector3.zero, snake.transform.position);
		Assert.Equal (new Vector3 (2, 0, 0), Velocity);
		Assert.Equal (3, snake.currentLength);
		Assert.Single (Scene.All<SnakeBodySegment> ());
	}

	[Fact]
	public void PlayDrawsTheLevelWithTheLabelsUnderIt () {
		// Rows 0 to 16 are the 17-wide level, so the label is on row 17.
		var rows = Play (1).Split ('\n');
		Assert.Equal (new string ('#', 17), rows[0]);
		Assert.Equal ("#       @       #", rows[8]);
		Assert.Equal ("#       *       #", rows[5]);
		Assert.Equal ("Score: 0", rows[17]);
	}
}
