/*
 * Fires a pooled bullet along the plane's facing at random 1 to 3 second intervals, drawn afresh
 * after each shot, while the game is Alive or Respawning; a hit the bullet reports on something
 * other than a plane gives the shooter's squadron a pickup plane.
 */
using UnityEngine;

public class ShootingController : MonoBehaviour {

	public SquadronController controller;

	float bulletSpeed = 100;
	float timer, alarm;

	void Start () {
		alarm = Random.Range (1f, 3f);
	}

	void Update () {
		if(GameManager.currentState != GameState.Alive && GameManager.currentState != GameState.Respawning) {
			return;
		}
		timer += Time.deltaTime;
		if(timer > alarm) {
			timer = 0;
			alarm = Random.Range (1f, 3f);
			Shoot ();
		}
	}

	void Shoot () {
		GameObject bullet = ObjectPooler.Instance.GetObject("Bullet");
		bullet.transform.position = transform.position;
		bullet.transform.rotation = transform.rotation;
		bullet.tag = tag;
		bullet.GetComponent<Rigidbody2D>().velocity = transform.up * bulletSpeed;
		// Set on every shot, since a pooled bullet may last have been fired by another plane.
		bullet.GetComponent<BulletController>().hitEnemy = HitEnemy;
	}

	void HitEnemy (Vector3 position, bool hitPlane) {
		if(!hitPlane) {
			controller.AddPlane(position, true);
		}
	}
}
