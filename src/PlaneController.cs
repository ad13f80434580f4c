/*
 * Drives one plane of a squadron through a Rigidbody2D. Move takes a direction, an offset and a
 * damping factor; it turns the plane and banks its child model, then sets the speed that
 * FixedUpdate uses to push the body along its up axis. A random boost changes every 3 to 10
 * seconds. Touching a balloon adds a plane through the controller given to Setup and hides the
 * balloon.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour {

	float speed = 45;
	float rotateSpeed = 5;

	Rigidbody2D body;

	float boost;
	Transform child;
	Vector3 prevRot;

	float timer, alarm;

	Transform trans;

	SquadronController controller;

	void Awake () {
		trans = transform;
		body = GetComponent<Rigidbody2D>();
		child = transform.GetChild(0);
		prevRot = trans.up;
		alarm = Random.Range (3f, 10f);
		rotateSpeed = Random.Range (3f, 5f);
	}

	public void Setup (SquadronController c) {
		controller = c;
	}

	void Update () {
		timer += Time.deltaTime;

		if(timer > alarm) {
			timer = 0;
			ChangeBoost();
		}
	}

	public void Move (Vector2 direction, Vector2 offset, float speedDamp) {
		// Banks the child model around its local y axis by how far the target lies to the plane's
		// right, clamped to 90 degrees either way.
		child.localEulerAngles = new Vector3(0, Mathf.Clamp(Vector3.Dot(trans.right, direction + offset) * -rotateSpeed, -90, 90), 0);
		// Turns at most rotateSpeed times 1.3 degrees per call, toward the direction plus half the
		// offset.
		trans.rotation = Quaternion.RotateTowards(trans.rotation, Quaternion.FromToRotation(Vector3.up, direction + offset/2), rotateSpeed * 1.3f);

		// Speed follows the direction's length. A length of 100 with a damping factor of 4 gives
		// 25, which FixedUpdate then clamps to the range 10 to 25.
		speed = direction.magnitude/speedDamp;
		prevRot = trans.up;
	}

	void FixedUpdate() {
		// Boost ranges from -3 to 12, so forward speed spans 7 to 37 units per second before the
		// 1.3 factor.
		body.MovePosition(trans.position + trans.up * (Mathf.Clamp(speed, 10, 25) + boost) * Time.fixedDeltaTime * 1.3f);
	}

	void ChangeBoost () {
		boost = Random.Range(-3f, 12f);
	}

	private void OnCollisionEnter2D(Collision2D collision) {
		if(collision.transform.tag == "balloon") {

			// The new plane appears 5 units behind this one.
			controller.AddPlane(collision.transform.position - trans.up * 5f, true);

			GameObject explosion = ObjectPooler.Instance.GetObject("Explosion");
			explosion.transform.position = collision.transform.position;
			collision.gameObject.SetActive(false);
		}
	}
}
