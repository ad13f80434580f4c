/*
 * Holds the global game state and a two-minute match clock as statics. ChangeState notifies the
 * StateChanged subscribers. Entering Gamestart restarts the clock, chains straight to Alive and
 * counts the match in PlayerPrefs, so listeners see Gamestart and then Alive. Update switches to
 * GameOver once the clock runs out.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static Action<GameState> StateChanged;
	public static GameState currentState;

	public static TimeSpan gameTime;
	static DateTime endTime;

	void Start () {
		endTime = DateTime.UtcNow.AddMinutes(2);
		ChangeState(GameState.Countdown);
	}

	public static void ChangeState(GameState newState) {
		currentState = newState;
		if(StateChanged != null) StateChanged(currentState);
		if(newState == GameState.Gamestart) GameStart();
	}

	static void GameStart() {
		endTime = DateTime.UtcNow.AddMinutes(2);
		GameManager.ChangeState(GameState.Alive);

		int count = PlayerPrefs.GetInt("MATCHES_STARTED", 0);
		PlayerPrefs.SetInt("MATCHES_STARTED", count + 1);
	}

	void Update () {
		gameTime = endTime - DateTime.UtcNow;
		if(currentState != GameState.GameOver) {
			if(gameTime.TotalSeconds <= 0) {
				ChangeState(GameState.GameOver);
			}
		}
	}
}
