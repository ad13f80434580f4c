/*
 * Makes an object bob around its starting position and rotation, using sine waves of time for the
 * offset, pitch and roll.
 */
using UnityEngine;

public class PlaneHoverAnimate : MonoBehaviour {

	Transform trans;

	Vector3 startPos;
	Vector3 startAngles;

	[SerializeField]
	float VerticalFrequency = 1f,
	VerticalScale = 1f,
	HorizontalFrequency = 0.6f,
	HorizontalScale = 0.5f,
	maxPitch = 10f,
	pitchDelay = 1.6f,
	maxRoll = 10f,
	rollDelay = 1.5f;

	void Start ()
	{
		trans = transform;
		startPos = trans.position;
		startAngles = trans.localEulerAngles;
	}

	void Update ()
	{
		Vector3 tempSin = Vector3.zero;
		tempSin.y = Mathf.Sin (Time.time * VerticalFrequency) * VerticalScale;
		tempSin.x = Mathf.Sin (Time.time * HorizontalFrequency) * HorizontalScale;

		Vector3 tempAngle = Vector3.zero;
		// Pitch follows the vertical wave shifted by pitchDelay. Sin's -1 to 1 range is mapped to
		// 0 to 1, so pitch swings between maxPitch and -maxPitch. Roll does the same with the
		// horizontal wave.
		tempAngle.x = Mathf.Lerp (maxPitch, -maxPitch, (Mathf.Sin ((Time.time + pitchDelay) * VerticalFrequency) + 1) / 2f);
		tempAngle.z = Mathf.Lerp (-maxRoll, maxRoll, (Mathf.Sin ((Time.time + rollDelay) * HorizontalFrequency) + 1) / 2f);

		// Position and angles are set from the start values each frame, so the motion never
		// drifts.
		trans.position = startPos + tempSin;
		trans.localEulerAngles = startAngles + tempAngle;
	}
}
