/*
 * Sets up eight squadrons at start, the player's first with PlayerInput and seven with AIInput and
 * random names, each given three planes at a random point up to 300 from the origin on each axis.
 * Each frame before GameOver it times how long every squadron has had no planes; past 5 s it
 * refills it with three planes, renames an AI squadron, and puts the game in Alive for the
 * player's. emptyTimers runs parallel to squadrons by index.
 */
using UnityEngine;
using System.Collections.Generic;
using PicnicCommon;

public class SpawnManager : Singleton<SpawnManager> {

	public List<SquadronController> squadrons = new List<SquadronController>();
	List<float> emptyTimers = new List<float>();
	float respawnTime = 5;

	void Start () {
		AddSquadron(Singleton<PlayerManager>.Instance.GetPlayerName(), true).gameObject.AddComponent<PlayerInput>();
		for(int i = 0; i < 7; i ++) {
			AddSquadron(Singleton<PlayerManager>.Instance.GetRandomName(), false).gameObject.AddComponent<AIInput>();
		}
	}

	void Update () {
		if(GameManager.currentState == GameState.GameOver) {
			return;
		}
		for(int i = 0; i < squadrons.Count; i ++) {
			emptyTimers[i] = squadrons[i].planes.Count > 0 ? 0 : emptyTimers[i] + Time.deltaTime;
			if(emptyTimers[i] > respawnTime) {
				if(!squadrons[i].isPlayer) {
					squadrons[i].gameObject.name = Singleton<PlayerManager>.Instance.GetRandomName();
				}
				SpawnPlanes(squadrons[i]);
				if(squadrons[i].isPlayer) {
					GameManager.ChangeState(GameState.Alive);
				}
			}
		}
	}

	SquadronController AddSquadron (string squadronName, bool isPlayer) {
		SquadronController squadron = new GameObject(squadronName).AddComponent<SquadronController>();
		squadron.isPlayer = isPlayer;
		// The player's squadron, added first, is tagged squadron0; its planes and their bullets
		// take on this tag.
		squadron.tag = "squadron" + squadrons.Count;
		squadrons.Add(squadron);
		emptyTimers.Add(0);
		SpawnPlanes(squadron);
		return squadron;
	}

	void SpawnPlanes (SquadronController squadron) {
		Vector3 position = new Vector3(Random.Range(-300f, 300f), Random.Range(-300f, 300f), 0);
		squadron.transform.position = position;
		for(int i = 0; i < 3; i ++) {
			squadron.AddPlane(position + Vector3.right * i * 6, false);
		}
	}
}
