using UnityEngine;

public class SnakeBodySegment : CollisionObject {
	// A snake body segment has no unique behavior from a generic collision object, 
	// but we do want to kill the player whenever they touch it.
	void Start() {
		// Set in Start, so these values override whatever the prefab had in the inspector.
		killsPlayer = true;
		// Stays inactive until the head has moved past segmentSeperation and spawned the next
		// segment.
		isActive = false;
	}
}
