/*
 * Shows a five-second respawn countdown while the state is Respawning and hides itself for any
 * other state. The countdown restarts from 5 each time Respawning is entered.
 */
using UnityEngine;
using UnityEngine.UI;

public class RespawnScreenController : MonoBehaviour {

	public Text countdownText;

	float secondsLeft = 5f;

	void Awake() {
		GameManager.StateChanged += GameManager_StateChanged;
	}

	private void OnDestroy() {
		GameManager.StateChanged -= GameManager_StateChanged;
	}

	void Update () {
		secondsLeft -= Time.deltaTime;
		// Rounds to the nearest whole number, so it reads 5 until 4.5 seconds remain.
		countdownText.text = Mathf.RoundToInt(secondsLeft).ToString();
	}

	void GameManager_StateChanged(GameState state) {
		if(state == GameState.Respawning) {
			gameObject.SetActive(true);
			secondsLeft = 5f;
		} else {
			gameObject.SetActive(false);
		}
	}
}
