/*
 * Caches the plane's PlaneController, Collider2D and Rigidbody2D in Start and holds a squadron, a
 * target and a plane layer mask set in the editor; it does nothing per frame.
 */
using UnityEngine;

public class PlaneSwarmAI : MonoBehaviour {

	PlaneController controller;
	Transform trans;
	Rigidbody2D body;
	Collider2D collider2D;

	public SquadronController squadron;
	public Transform m_Target;
	public LayerMask PlaneLayer;
	float m_MaxSpeed = 5;
	float m_MaxTurnSpeed = 5;

	void Start () {
		trans = transform;
		controller = GetComponent<PlaneController>();
		collider2D = GetComponent<Collider2D>();
		body = GetComponent<Rigidbody2D>();
	}
}
