using UnityEngine;

public class FoodObject : CollisionObject {
	// Yummy!
	public static float levelSize = 7f;

	// Adds to the player's length and size, then moves the food object to a random position
	public override void CollideWith(SnakeHead p) {
		// Add to length
		p.currentLength++;
		// ResetSpeed also raises the score, so food adds one point per collision.
		p.ResetSpeed();

		// Set new random position
		transform.position = new Vector3 (Random.Range(-1f * levelSize, levelSize), 0, Random.Range(-1f * levelSize, levelSize));
	}
}
