/*
 * Turns touch input into a heading for the player's squadron. The first touch fixes a joystick
 * origin in viewport space. While the touch is held, the offset from that origin, capped at 0.1
 * and corrected for aspect ratio, moves the on-screen knob and sets InputDir, which is kept after
 * release. On each Alive frame the camera widens with the plane count, and a pull back toward the
 * centre is added beyond radius 330 before the heading goes to SquadronController.Move.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {
	Transform trans;

	SquadronController controller;

	Camera cam;

	Vector3 touchStartPos, touchCurrentPos;
	bool touching;
	Vector3 InputDir;

	Transform joyStickBG;
	Transform joyStickBtn;

	void Awake () {
		trans = transform;
		controller = GetComponent<SquadronController>();
		Application.targetFrameRate = 60;
		cam = Camera.main;
	}

	void Start () {
		joyStickBG = GameObject.Find("joyStickBG").transform;
		joyStickBtn = GameObject.Find("joyStickBtn").transform;
		CameraController.target = trans;
	}
	
	float amount;

	void Update () {
		if(GameManager.currentState != GameState.Alive) {
			amount = 0;
			return;
		}

		// Each plane adds 0.4 degrees to a 40-degree field of view; 20 planes give 48.
		cam.fieldOfView = 40 + controller.planes.Count * 0.4f;

		// amount counts up to 1 while the state is Alive and is reset to 0 outside it.
		if(amount < 1) {
			amount += Time.deltaTime;
		}

		if(Input.touchCount > 0 && !touching) {
			touchStartPos = cam.ScreenToViewportPoint(Input.GetTouch(0).position);
			touchCurrentPos = cam.ScreenToViewportPoint(Input.GetTouch(0).position);
			
			touching = true;
		} else if(Input.touchCount > 0) {
			touchCurrentPos = cam.ScreenToViewportPoint(Input.GetTouch(0).position);
			Vector3 relativePos = touchCurrentPos - touchStartPos;

			if(relativePos.magnitude > 0.1f) {
				relativePos = relativePos.normalized * 0.1f;
			}
			
			joyStickBtn.position = cam.ViewportToScreenPoint(touchStartPos + relativePos);
			// Viewport y spans the screen height, so scaling it by height over width makes the
			// same finger distance count equally on both axes.
			relativePos.y *= (float)Screen.height/Screen.width;
			InputDir = relativePos * 20;
		} else {
			touching = false;
		}
		
		joyStickBG.position = cam.ViewportToScreenPoint(touchStartPos);

		Vector2 squadDir = InputDir * 25;

		if(trans.position.magnitude > 330f) {
			// Beyond 330 units from the origin the pull grows with the overshoot; at 340 it
			// subtracts 10 units along the outward direction.
			squadDir -= (Vector2)trans.position.normalized * (trans.position.magnitude - 330f);
		}

		controller.Move (squadDir);
	}
}
