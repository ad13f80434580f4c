/*
 * Spins the object around its local z axis at 800 degrees per second.
 */
using UnityEngine;

public class RotatePropellor : MonoBehaviour {

	Transform trans;

	void Start () {
		trans = transform;
	}
	
	void Update () {
		trans.Rotate(Vector3.forward, 800 * Time.deltaTime);
	}
}
