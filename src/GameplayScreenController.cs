/*
 * Shows the in-match timer while the state is Alive and hides the screen otherwise. The timer text
 * is minutes plus two-digit seconds from GameManager.gameTime. With under 11 seconds left, the
 * background pulses toward red.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayScreenController : MonoBehaviour {

	public Text timerText;
	public Image timerBG;
	private Color timerBGColor;
	void Awake() {
		GameManager.StateChanged += GameManager_StateChanged;
		// The starting colour is kept so the pulse always blends from the original colour rather
		// than from the last tinted value.
		timerBGColor = timerBG.color;
	}

	private void OnDestroy() {
		GameManager.StateChanged -= GameManager_StateChanged;
	}

	void Update () {
		timerText.text = GameManager.gameTime.Minutes.ToString("0") + ":" + GameManager.gameTime.Seconds.ToString("00");

		if (GameManager.gameTime.TotalSeconds < 11) {
			// The absolute value of sin at doubled time gives a pulse that repeats about every
			// 1.57 seconds.
			timerBG.color = Color.Lerp (timerBGColor, Color.red, Mathf.Abs (Mathf.Sin (Time.time * 2)));
		}
	}

	void GameManager_StateChanged(GameState state) {
		if(state == GameState.Alive) {
			gameObject.SetActive(true);
		} else {
			gameObject.SetActive(false);
		}
	}
}
