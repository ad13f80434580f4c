/*
 * Shows the end-of-match screen when the state becomes GameOver and hides it for every other
 * state. It reads the winner and the sorted scores from ScoreManager to show the win or loss panel
 * and the player's placing. A stored victory count unlocks planes at 3 and 6 wins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using PicnicCommon;

public class GameoverScreenController : MonoBehaviour {

	public Text countdownText;
	public GameObject winnerStuff;
	public GameObject loserStuff;
	public Text victoriesleftText;
	public Text youPlacedText;

	/// <summary>
	/// Paired with the unsubscribe in OnDestroy because StateChanged is static and outlives this
	/// object.
	/// </summary>
	void Awake() {
		GameManager.StateChanged += GameManager_StateChanged;
	}

	private void OnDestroy() {
		GameManager.StateChanged -= GameManager_StateChanged;
	}

	void Update () {
	}

	public void ReplayClicked() {
		SceneManager.LoadScene("TitleScreen");
	}

	void GameManager_StateChanged(GameState state) {
		if(state == GameState.GameOver) {
			gameObject.SetActive(true);
			bool won = Singleton<ScoreManager>.Instance.winner.isPlayer;
			winnerStuff.SetActive(won);
			loserStuff.SetActive(!won);
			// The current win is counted before it is saved, so the unlock messages below appear
			// on the match that reaches a threshold. The total is stored only when the player won.
			int gamesWon = PlayerPrefs.GetInt ("GAMES_WON", 0) + (won ? 1 : 0);
			victoriesleftText.text = string.Empty;

			List<KeyValuePair<SquadronController, int>> sortedScores = Singleton<ScoreManager>.Instance.GetFinalScores();
			// Rank is one plus the number of entries ahead of the player; if the player is not in
			// the list, it ends one past the list length.
			int rank = 1;
			foreach(KeyValuePair<SquadronController, int> item in sortedScores) {
				if(item.Key.isPlayer) {
					break;
				}
				rank++;
			}

			switch(rank) {
			case 1:
				youPlacedText.text = "You came 1st";
				break;
			case 2:
				youPlacedText.text = "You came 2nd";
				break;
			case 3:
				youPlacedText.text = "You came 3rd";
				break;
			}

			if(rank > 3) {
				youPlacedText.text = "You came " + rank + "th";
			}

			// Unlock level 2 comes at 6 wins and level 1 at 3. With 4 wins, for example, the text
			// asks for 2 more victories.
			if(gamesWon >= 6) {
				PlayerPrefs.SetInt ("UNLOCKED_PLANES", 2);
				if(gamesWon == 6 && won) {
					victoriesleftText.text = "You unlocked the F16 plane!";
				}
			} else {
				victoriesleftText.text = "Only " + (6 - gamesWon) + " more victories to unlock your next plane!";
				if(gamesWon >= 3) {
					PlayerPrefs.SetInt ("UNLOCKED_PLANES", 1);
					if(gamesWon == 3 && won) {
						victoriesleftText.text = "You unlocked the SPITFIRE plane!";
					}
				} else {
					victoriesleftText.text = "Only " + (3 - gamesWon) + " more victories to unlock your next plane!";
				}
			}
			if(won) {
				PlayerPrefs.SetInt ("GAMES_WON", gamesWon);
			}
		} else {
			gameObject.SetActive(false);
		}
	}
}
