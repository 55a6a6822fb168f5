using UnityEngine;
using System.Collections.Generic;

public class SnakeHead : MonoBehaviour {
	public Rigidbody myRigidbody;

	public float startSpeed = 2f;
	/// <summary>
	/// restartSpeed keeps the initial startSpeed, because ResetSpeed raises startSpeed with each
	/// food eaten.
	/// </summary>
	float speed = 2f, restartSpeed;

	public float segmentSeperation = 0.75f;

	public SnakeBodySegment bodySegmentsPrefab;
	SnakeBodySegment lastSegmentCreated;
	Queue<SnakeBodySegment> bodySegments = new Queue<SnakeBodySegment>();

	// How much the snake will speed up
	public float speedIncrease = 0.3f;

	// The camera's up and right directions, projected into the X-Z plane
	Vector3 _up, _right;

	// Maximum possible number of body segments. Start at 3.
	public int currentLength = 3;

	// Information
	int currentScore;
	public GUIStyle scoreboardStyle = new GUIStyle();
	public bool isDead = false;

	// Called on level load
	void Start () {
		// Init speed
		speed = startSpeed;

		// Calculate unit vectors for the camera's up and right, based on the camera's current orientation.
		// Then project them down into the X-Z plane. Then normalize to unit length.
		_up = Camera.main.transform.forward + Camera.main.transform.up;
		// Dropping the Y part keeps movement on the ground plane however the camera is tilted.
		_up.y = 0f;
		_up.Normalize();

		_right = Camera.main.transform.right;
		_right.y = 0f;
		_right.Normalize();

		// Move right by default
		if (rigidbody == null) {
			Debug.LogError ("Snake head has no rigidbody attached.");
		}
		rigidbody.velocity = _right * speed;
		restartSpeed = startSpeed;

		// Create first body segment at the head's position.
		lastSegmentCreated = (SnakeBodySegment)Instantiate(bodySegmentsPrefab, transform.position, Quaternion.identity);
		bodySegments.Enqueue(lastSegmentCreated);
	}

	// Each frame
	void Update () {
		// If the player is dead, no input is accepted and they cannot move, until they restart with the r key
		if (isDead) {
			rigidbody.velocity = Vector3.zero;
			if (Input.GetKeyDown (KeyCode.R)) {
				// Undoes the startSpeed gains from food, so a restarted run begins at the first
				// speed again.
				startSpeed = restartSpeed;
				speed = startSpeed;
				
				// Move to start pos
				transform.position = Vector3.zero;
				rigidbody.velocity = _right * speed;
				
				// Destroy existing snake
				while(bodySegments.Count > 0) {
					Destroy(bodySegments.Dequeue().gameObject);
				}
				// Start with the new snake
				lastSegmentCreated = (SnakeBodySegment)Instantiate(bodySegmentsPrefab, transform.position, Quaternion.identity);
				bodySegments.Enqueue(lastSegmentCreated);

				// Must match the field's initial value of 3 so a restarted snake grows like a new
				// one.
				currentLength = 3;
				currentScore = 0;
				isDead = false;
			}
			return;
		}

		// Move snake based on input.
		if (Input.GetAxis("Vertical") > 0) {
			// Only one direction is applied per frame; vertical input takes priority over
			// horizontal.
			rigidbody.velocity = _up * speed;
		} else if (Input.GetAxis("Vertical") < 0) {
			rigidbody.velocity = _up * -1 * speed;
		} else if (Input.GetAxis("Horizontal") > 0) {
			rigidbody.velocity = _right * speed;
		} else if (Input.GetAxis("Horizontal") < 0) {
			rigidbody.velocity = _right * -1 * speed;
		}

		// If we've moved far enough away from the last body segment we created, then create a new one
		if (lastSegmentCreated != null && Vector3.Distance(transform.position, lastSegmentCreated.transform.position) > segmentSeperation) {
			// Destroy oldest segment (if full length)
			if (bodySegments.Count >= currentLength) {
				// The queue holds oldest first, so the tail is removed and the count never exceeds
				// currentLength.
				Destroy(bodySegments.Dequeue().gameObject);
			}
			if(lastSegmentCreated != null) {
				// The previous segment is activated only now, once the head has left it, so it
				// cannot kill the head at spawn.
				lastSegmentCreated.isActive = true;
			}
			// Create body segment at the head's position, add to queue
			lastSegmentCreated = (SnakeBodySegment)Instantiate (bodySegmentsPrefab, transform.position, Quaternion.identity);
			bodySegments.Enqueue(lastSegmentCreated);
		}

		// Speed up
		speed += speedIncrease * Time.deltaTime;

	}

	// Handles triggered collisions from Snake head objects. This includes food objects, walls, or anything else that could collide with snake heads.
	void OnTriggerEnter(Collider c) {
		if (c.CompareTag ("Object")) {
			// Do something based on the object that we've hit.
			// Each of these objects derives from CollisionObject, which has a CollideWith function. 
			c.gameObject.GetComponent<CollisionObject>().CollideWith(this);
		}
	}

	// Draw gui elements
	void OnGUI() {
		GUI.Label (new Rect (0, 0, 200, 200), "Score: " + currentScore, scoreboardStyle);
		if (isDead) {
			GUI.Label (new Rect (0, 25, 200, 200), "Press R to restart", scoreboardStyle);
		}
	}

	// Called every time snake hits food
	public void ResetSpeed() {
		// Each food adds a third of speedIncrease to the base, e.g. 2 becomes 2.1 with the
		// defaults.
		startSpeed += speedIncrease / 3f;
		speed = startSpeed;
		// Keeps the current heading and only rescales it to the new speed.
		myRigidbody.velocity = myRigidbody.velocity.normalized * speed;
		currentScore++;
	}
}
