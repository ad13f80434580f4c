/*
 * Steers a non-player squadron. At random intervals of 0.1 to 1.75 seconds it picks a new heading:
 * first the nearest other squadron within 50 units that has at least one plane and no more than
 * one plane more than its own; failing that, the nearest active balloon within 30 units; failing
 * that, a random wander point refreshed about every 5 seconds. The chosen vector stays in moveDir
 * and is passed to SquadronController.Move every frame, so between picks the same vector is
 * reused.
 */
using UnityEngine;
using PicnicCommon;

public class AIInput : MonoBehaviour {

	enum AIState { balloon, attack, flee };

	Transform trans;
	SquadronController controller;

	int planeCount;
	float timer, alarm;
	float PCtimer, PCalarm = 1;

	Vector2 ExtraDir;
	Vector2 moveDir;

	void Start () {
		controller = GetComponent<SquadronController>();
		trans = transform;
		alarm = Random.Range (4f, 8f);
	}

	/// <summary>
	/// Picks a point in the 600-by-600 square centred on the origin and returns the offset from the
	/// squadron to it, so the result already points at that point.
	/// </summary>
	Vector2 GetRandomDirection () {
		Vector2 dir = new Vector3(Random.Range(-300f, 300f), Random.Range(-300f, 300f), 0);

		return dir - (Vector2)trans.position;
	}

	void CheckPlaneCount () {
		planeCount = controller.planes.Count;
	}
	
	void Update () {
		PCtimer += Time.deltaTime;
		timer += Time.deltaTime;

		if(PCtimer > PCalarm) {
			CheckPlaneCount ();
			PCtimer = 0;
			PCalarm = Random.Range (0.1f, 1.75f);
			moveDir = Vector2.zero;
			Vector2 balloonDir = Vector2.zero;
			Vector2 attackDir = Vector2.zero;
			Vector2 fleeDir = Vector2.zero;

			if(timer > 5) {
				ExtraDir = GetRandomDirection ();
				timer = 0;
				alarm = Random.Range (4f, 8f);
			}

			float balloonDist = 30, attackDist = 50;
			foreach(SquadronController squad in Singleton<SpawnManager>.Instance.squadrons) {
				if(squad == controller) {
					continue;
				}
				// The target's position is shifted by a quarter of its moveSpeed before the
				// difference is taken.
				Vector2 checkDir = (Vector2)squad.transform.position - squad.moveSpeed * 0.25f - (Vector2)trans.position;
				// attackDist shrinks to each accepted distance, so the loop ends holding the
				// nearest qualifying squadron; with 10 own planes, squadrons of 1 to 11 planes
				// qualify.
				if(squad.planes.Count > 0 && squad.planes.Count <= planeCount + 1 && checkDir.magnitude < attackDist) {
					attackDist = checkDir.magnitude;
					attackDir = checkDir;
				}
			}
			moveDir += attackDir;
			if(attackDir == Vector2.zero) {
				foreach(Transform b in BalloonManager.Instance.balloons) {
					if(b.gameObject.activeSelf && Vector3.Distance(b.position, trans.position) < balloonDist) {
						balloonDir = b.position - trans.position;
						balloonDist = Vector3.Distance(b.position, trans.position);
					}
				}
				// At exactly 20 planes balloons are ignored and the wander point is used instead.
				if(balloonDir == Vector2.zero || planeCount == 20) {	
					balloonDir = ExtraDir;
				}
				if(balloonDir.magnitude > 100) {
					balloonDir = balloonDir.normalized * 100;
				}
				moveDir += balloonDir;
			}

			// Shorter vectors are stretched to length 20; a zero vector normalizes to zero and
			// stays zero.
			if(moveDir.magnitude < 20) {
				moveDir = moveDir.normalized * 20;
			}
		}
		controller.Move (moveDir);
	}
}
