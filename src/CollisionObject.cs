using UnityEngine;

public class CollisionObject : MonoBehaviour {
	// These are special collisions, like food, walls, enemies, etc
	// All collision objects must have the "Object" tag, and be triggers in the inspector.

	// If true, player dies when colliding with this object
	public bool killsPlayer;
	// If false, the collider has no effect on player. This is important for newly spawned snake body segments,
	// since they are colliders and will immediately trigger the player's OnTriggerEnter method, killing them
	public bool isActive = true;

	// Called on start, we double-check here to make sure we have our object tag. Otherwise, all collisions will do nothing.
	void Start () {
		// The tag check here must match the one in SnakeHead.OnTriggerEnter, since untagged
		// objects are never passed to CollideWith.
		if (!gameObject.CompareTag ("Object")) {
			// If this isn't true, then unity will just give us an error whenever the player touches this object
			Debug.LogError ("Error: This collision object does not have the Object tag.");
		}
	}
	
	// Applies this object's collision to the player.
	// If this object kills the player, kill the player.
	// Derived objects override this to give different collision behavior.
	public virtual void CollideWith(SnakeHead p) {
		// Inactive objects don't do anything when collided
		if (!isActive) {
			// An inactive object is ignored entirely, so even a killing object does nothing until
			// isActive is set.
			return;
		}

		if (killsPlayer) {
			// Only sets the flag; SnakeHead.Update does the stopping and restart on its next
			// frame.
			p.isDead = true;
		}
	}
}
