/*
 * Counts three seconds down on a UI text, then switches the game to Gamestart and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownScreenController : MonoBehaviour {

	public Text countdownTxt;

	float time = 3;

	void Start () {
	}
	
	void Update () {
		time -= Time.deltaTime;
		// Rounding shows 3 until 2.5 seconds remain and 0 during the last half second.
		countdownTxt.text = Mathf.Round(time).ToString();

		if(time <= 0) {
			GameManager.ChangeState(GameState.Gamestart);
			gameObject.SetActive(false);
		}
	}
}
