/*
 * Handles a bullet touching anything with a different tag. The bullet is moved far away, a pooled
 * explosion is placed on the target and the target is hidden. A hit plane is removed from its
 * squadron, and then hitEnemy is told where the hit was and whether it was a plane.
 */
using UnityEngine;
using System;

public class BulletController : MonoBehaviour {

	public Action<Vector3, bool> hitEnemy;

	private void OnTriggerEnter2D(Collider2D collision) {
		if(collision.tag != transform.tag) {
			transform.position = Vector3.one * 10000;

			GameObject explosion = ObjectPooler.Instance.GetObject("Explosion");
			explosion.transform.position = collision.transform.position;
			collision.gameObject.SetActive(false);

			bool hitPlane = false;

			// Any tag other than balloon is treated as a plane, which must carry a
			// ShootingController.
			if(collision.tag != "balloon") {
				hitPlane = true;
				collision.GetComponent<ShootingController>().controller.RemovePlane(collision.transform);
			}

			if(hitEnemy != null) {
				hitEnemy(collision.transform.position, hitPlane);
			}
		}
	}
}
