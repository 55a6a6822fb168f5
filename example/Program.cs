// Does the engine's part: builds the scene that the inspector would hold, and plays it in a terminal.
// Drawing the level as text stands in for the engine's renderer.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program {
	// Builds the scene: the camera, the snake head, the body-segment prefab, the food and the level's walls
	public static SnakeHead BuildScene () {
		Scene.Clear ();
		var camera = new GameObject ();
		camera.AddComponent<Camera> ();
		var head = Make ("Untagged", 0, 0, 0.5f, 0.5f);
		var snake = head.AddComponent<SnakeHead> ();
		snake.myRigidbody = head.AddComponent<Rigidbody> ();
		// The prefab stays out of the scene
		snake.bodySegmentsPrefab = Make ("Object", 0, 0, 0.5f, 0.5f).AddComponent<SnakeBodySegment> ();
		var food = Make ("Object", 0, 3, 0.5f, 0.5f);
		food.AddComponent<FoodObject> ();
		Scene.objects.AddRange (new[] { camera, head, food });
		// Four walls just outside the level
		float edge = FoodObject.levelSize + 1, length = 2 * edge + 1;
		for (int side = -1; side <= 1; side += 2) {
			foreach (var wall in new[] { Make ("Object", side * edge, 0, 1, length), Make ("Object", 0, side * edge, length, 1) }) {
				wall.AddComponent<CollisionObject> ().killsPlayer = true;
				Scene.objects.Add (wall);
			}
		}
		return snake;
	}

	static GameObject Make (string tag, float x, float z, float width, float depth) {
		var o = new GameObject { tag = tag };
		o.transform.position = new Vector3 (x, 0, z);
		o.AddComponent<Collider> ().size = new Vector3 (width, 1, depth);
		return o;
	}

	// Runs one frame and returns the screen: the level as text, one character a unit, with the labels under it
	public static string Step () {
		var labels = new StringWriter ();
		GUI.output = labels;
		Scene.Frame ();
		int edge = (int)FoodObject.levelSize + 1;
		var rows = Enumerable.Range (0, 2 * edge + 1).Select (r => new string (' ', 2 * edge + 1).ToCharArray ()).ToArray ();
		// The head is drawn last, over its newest segment
		foreach (var c in Scene.All<Collider> ().OrderBy (c => c.rigidbody != null)) {
			char mark = c.gameObject.GetComponent<MonoBehaviour> () switch { SnakeHead => '@', SnakeBodySegment => 'o', FoodObject => '*', _ => '#' };
			int x = (int)MathF.Round (c.transform.position.x), z = (int)MathF.Round (c.transform.position.z);
			for (int i = x - (int)(c.size.x / 2); i <= x + (int)(c.size.x / 2); i++) {
				for (int j = z - (int)(c.size.z / 2); j <= z + (int)(c.size.z / 2); j++) {
					if (Math.Abs (i) <= edge && Math.Abs (j) <= edge) rows[edge - j][i + edge] = mark;
				}
			}
		}
		return string.Join ("\n", rows.Select (r => new string (r))) + "\n" + labels;
	}

	// Plays about 50 frames a second until Escape
	static void Main () {
		BuildScene ();
		while (true) {
			// The keys pressed since the last frame go to Input
			while (Console.KeyAvailable) {
				var key = Console.ReadKey (true).Key;
				if (key == ConsoleKey.Escape) return;
				if (Enum.TryParse (key.ToString (), out KeyCode code)) Input.keysDown.Add (code);
			}
			// Clears the terminal and draws the new frame
			Console.Write ("\x1b[H\x1b[J" + Step ());
			Thread.Sleep (20);
		}
	}
}
