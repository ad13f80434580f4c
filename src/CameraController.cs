/*
 * Follows the static target each LateUpdate, using the camera's starting position as a fixed
 * offset; PlayerInput assigns the target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public static Transform target;
	Transform trans;
	public Camera cam;

	Vector3 offset;
	
	void Start () {
		trans = transform;
		offset = trans.position;
	}

	void LateUpdate () {
		trans.position = target.position + offset;
	}
}
