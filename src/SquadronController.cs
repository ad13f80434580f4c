/*
 * Keeps a squadron's planes as transforms and steers them as one: Move averages their positions,
 * has each PlaneController go in the given direction with its offset to that centre, and moves the
 * squadron's transform there. AddPlane wires a pooled plane to the squadron, refusing pickups at
 * 20 planes or more; RemovePlane puts the game in Respawning when the player's last plane goes
 * while Alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class SquadronController : MonoBehaviour {

	public List<Transform> planes = new List<Transform>();
	public bool isPlayer;
	public Vector2 moveSpeed;

	public void Move (Vector2 direction) {
		moveSpeed = direction;
		Vector3 centre = transform.position;
		if(planes.Count > 0) {
			centre = Vector3.zero;
			foreach(Transform plane in planes) {
				centre += plane.position;
			}
			centre /= planes.Count;
		}
		foreach(Transform plane in planes) {
			plane.GetComponent<PlaneController>().Move(direction, centre - plane.position, 2);
		}
		transform.position = centre;
	}

	public void AddPlane (Vector3 position, bool pickup) {
		if(pickup && planes.Count >= 20) {
			return;
		}
		GameObject plane = ObjectPooler.Instance.GetObject("Plane");
		plane.transform.position = position;
		plane.tag = tag;
		plane.GetComponent<PlaneController>().Setup(this);
		plane.GetComponent<ShootingController>().controller = this;
		planes.Add(plane.transform);
	}

	public void RemovePlane (Transform plane) {
		planes.Remove(plane);
		if(isPlayer && planes.Count == 0 && GameManager.currentState == GameState.Alive) {
			GameManager.ChangeState(GameState.Respawning);
		}
	}
}
