/*
 * Keeps a fixed set of 32 pooled balloons. Start scatters them at random inside a 640-unit square,
 * and every 2.5 seconds Update reactivates one that has been hidden. Bullets and planes hide a
 * balloon by deactivating it, and AIInput reads the balloons list to find targets.
 */
using UnityEngine;
using System.Collections.Generic;
using PicnicCommon;

public class BalloonManager : Singleton<BalloonManager> {

	public List<Transform> balloons;
	float timer, alarm = 2.5f;
	bool canRespawn = true;

	void Start () {
		balloons = new List<Transform>();
		ScatterBalloons();
	}
	
	void Update () {
		timer += Time.deltaTime;
		if(timer > alarm) {
			timer = 0;
			canRespawn = true;
			RespawnBalloon();
		}
	}

	void ScatterBalloons() {
		for(int i = 0; i < 32; i ++) {
			GameObject balloon = ObjectPooler.Instance.GetObject("Balloon");
			balloon.transform.position = new Vector3(Random.Range(-320, 320), Random.Range(-320, 320), 0);
			balloons.Add(balloon.transform);
		}
	}

	public void RespawnBalloon() {
		// Only the Update timer sets canRespawn again, so extra calls within one interval do
		// nothing.
		if(!canRespawn) {
			return;
		}
		int watchdog = 0;
		canRespawn = false;
		timer = 0;
		// Random picks can repeat. After more tries than there are balloons, the loop gives up
		// even if an inactive balloon exists, and it stops the same way when all of them are
		// active.
		while(true) {
			int balloon = Random.Range(0, balloons.Count);
			if(!balloons[balloon].gameObject.activeSelf) {
				balloons[balloon].gameObject.SetActive(true);
				break;
			}
			watchdog++;
			if(watchdog > balloons.Count) {
				break;
			}
		}
	}

	public void RemoveBalloon(Transform balloon) {
	}
}
