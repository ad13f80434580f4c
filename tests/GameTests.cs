/*
 * End-to-end xUnit tests drive the game scene frame by frame. Scene resets the engine, seeds
 * Random with 7, builds the scene and runs one frame, then caches the SpawnManager and the
 * player's squadron (squadrons[0]) in fields that later steps read. Play advances time in fixed
 * 1/60 s steps, while helpers such as Heading and Fired step the engine themselves as they pin
 * positions or search for bullets. Tests set things up by moving transforms, adding touches,
 * planting pooled bullets or writing PlayerPrefs. They then read results from squadron fields,
 * GameManager.currentState and UI Text found by object name. A few tests build their own objects
 * after Engine.Reset instead of the full scene.
 */
using System;
using System.IO;
using System.Linq;
using PicnicCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	/// <summary>
	/// Only Scene sets these, so tests that skip Scene must not use them.
	/// </summary>
	SpawnManager spawn;
	SquadronController player;

	// the scene that Program builds, after its first frame
	void Scene () {
		// Reset comes first so that objects and state from an earlier test do not leak in, and the
		// fixed seed keeps random choices the same from run to run.
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		Program.BuildGameScene();
		Play(1 / 60f);
		spawn = Singleton<SpawnManager>.Instance;
		player = spawn.squadrons[0];
	}

	static void Play (float seconds) {
		// The frame count is seconds times 60, rounded: 2.9 s gives 174 steps and 0.35 s gives 21,
		// and a time under half a frame steps nothing.
		for(int i = 0; i < MathF.Round(seconds * 60); i++) {
			Engine.Step(1 / 60f);
		}
	}

	static string Shown (string name) {
		// Looks the object up by name, so a missing object makes GetComponent fail rather than
		// return empty text.
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	[Fact]
	public void TheMatchStartsAfterThreeSeconds () {
		Scene();
		// The count is read before the countdown ends, so the check below proves exactly one
		// increment.
		int started = PlayerPrefs.GetInt("MATCHES_STARTED", 0);
		// Scene already ran one frame, so 2.9 s more is still inside the three-second countdown
		// and another 0.2 s passes it.
		Play(2.9f);
		Assert.Equal(GameState.Countdown, GameManager.currentState);
		Play(0.2f);
		Assert.Equal(GameState.Alive, GameManager.currentState);
		Assert.Equal(started + 1, PlayerPrefs.GetInt("MATCHES_STARTED", 0));
		// Just after the start, the clock reads between 1:50 and 1:59.
		Assert.Matches(@"^1:5\d$", Shown("Clock"));
	}

	[Fact]
	public void TheFingerSteersThePlayersSquadronAndTheCameraFollows () {
		Scene();
		Play(3.1f);
		foreach(Transform plane in player.planes) {
			plane.position = Vector3.zero;
		}
		Input.touches.Add(new Touch { position = new Vector2(540, 960) });
		Play(0.1f);
		// Moving the finger 460 pixels right of where it first touched should, within a second,
		// turn every plane to face mostly along +x.
		Input.touches[0] = new Touch { position = new Vector2(1000, 960) };
		Play(1);
		Assert.All(player.planes, plane => Assert.True(plane.up.x > 0.9f));
		Assert.True(player.transform.position.x > 5);
		Vector3 cam = Camera.main.transform.position;
		// The camera must match the squadron exactly in x and y, and z is not compared.
		Assert.Equal((player.transform.position.x, player.transform.position.y), (cam.x, cam.y));
		// a drag up and right by the same pixels steers at 45 degrees
		Input.touches[0] = new Touch { position = new Vector2(640, 1060) };
		Play(1 / 60f);
		// (640, 1060) is 100 pixels right and up from the first touch at (540, 960), not from the
		// last one at (1000, 960), so equal x and y speeds show the drag is measured from the
		// first touch; they are compared to one decimal place.
		Assert.Equal(player.moveSpeed.x, player.moveSpeed.y, 1);
	}

	// holds the squadron in place until it picks the heading
	static Vector2 Heading (SquadronController squadron, Vector3 place, Vector2 expected) {
		// Re-pins the planes and the squadron at place before each step for up to 120 frames (2 s)
		// and stops once moveSpeed equals expected; on timeout it returns the last moveSpeed so
		// the caller's assertion shows what was chosen.
		for(int i = 0; i < 120 && squadron.moveSpeed != expected; i++) {
			foreach(Transform plane in squadron.planes) {
				plane.position = place;
			}
			squadron.transform.position = place;
			Engine.Step(1 / 60f);
		}
		return squadron.moveSpeed;
	}

	[Fact]
	public void ComputerSquadronsHeadForABalloonOrASmallerSquadron () {
		Scene();
		Vector3 place = new Vector3(2000, 2000, 0);
		// Every balloon but one is turned off and that one sits 20 units right of place, so the
		// expected heading is exactly that offset, (20, 0).
		foreach(Transform b in BalloonManager.Instance.balloons) {
			b.gameObject.SetActive(false);
		}
		Transform balloon = BalloonManager.Instance.balloons[0];
		balloon.gameObject.SetActive(true);
		balloon.position = place + new Vector3(20, 0, 0);
		Assert.Equal(new Vector2(20, 0), Heading(spawn.squadrons[1], place, new Vector2(20, 0)));
		// With the player's squadron 40 units above place, the heading must switch to (0, 40) even
		// though the balloon is nearer at 20 units.
		player.transform.position = place + new Vector3(0, 40, 0);
		Assert.Equal(new Vector2(0, 40), Heading(spawn.squadrons[1], place, new Vector2(0, 40)));
	}

	[Fact]
	public void PlanesPopBalloonsAndBalloonsComeBack () {
		Scene();
		Transform balloon = BalloonManager.Instance.balloons.First(b => b.gameObject.activeSelf);
		// A plane placed on the balloon pops it in one frame, and the player goes from 3 planes to
		// 4.
		player.planes[0].position = balloon.position;
		Play(1 / 60f);
		Assert.False(balloon.gameObject.activeSelf);
		Assert.Equal(4, player.planes.Count);
		// With every balloon off, 2.5 s is enough for exactly one to come back.
		foreach(Transform b in BalloonManager.Instance.balloons) {
			b.gameObject.SetActive(false);
		}
		Play(2.5f);
		Assert.Single(BalloonManager.Instance.balloons, b => b.gameObject.activeSelf);
	}

	// a bullet that the squadron has just fired
	static Transform Fired (SquadronController shooter) {
		// Steps up to 300 frames (5 s), searching after each one the names Bullet0 through
		// Bullet239 for an object with the shooter's tag, and returns null if none appears.
		for(int frame = 0; frame < 300; frame++) {
			Engine.Step(1 / 60f);
			GameObject bullet = Enumerable.Range(0, 240).Select(i => GameObject.Find("Bullet" + i)).FirstOrDefault(b => b != null && b.tag == shooter.tag);
			if(bullet != null) {
				return bullet.transform;
			}
		}
		return null;
	}

	static Vector3 Ahead (Transform bullet, float seconds) {
		// Gives the straight-line position after the given time at the bullet's current velocity;
		// the cast turns the Vector2 velocity into a Vector3.
		return bullet.position + (Vector3)bullet.GetComponent<Rigidbody2D>().velocity * seconds;
	}

	[Fact]
	public void BulletsPopBalloonsForTheShooterAndPassTheirOwnSquadron () {
		Scene();
		Play(3.1f);
		int planes = player.planes.Count;
		Transform bullet = Fired(player);
		// The player's plane farthest from the bullet is moved to where the bullet will be after
		// one frame, and it must still be active after that frame, so bullets pass their own
		// squadron.
		Transform own = player.planes.OrderBy(p => Vector3.Distance(p.position, bullet.position)).Last();
		own.position = Ahead(bullet, 1 / 60f);
		Play(1 / 60f);
		Assert.True(own.gameObject.activeSelf);

		Transform balloon = BalloonManager.Instance.balloons.First(b => b.gameObject.activeSelf);
		// A balloon 0.3 s along the bullet's path is reached within the 0.35 s (21 frames) played,
		// and popping it adds a plane to the shooter.
		balloon.position = Ahead(bullet, 0.3f);
		Play(0.35f);
		Assert.False(balloon.gameObject.activeSelf);
		Assert.Equal(planes + 1, player.planes.Count);
	}

	// enemy bullets take the player's planes
	[Fact]
	public void ThePlayerComesBackFiveSecondsAfterItsLastPlane () {
		Scene();
		Play(3.1f);
		foreach(Transform plane in player.planes) {
			// One pooled bullet per plane, tagged as squadron 1's, standing still on that plane,
			// takes every plane in the next frame.
			GameObject bullet = ObjectPooler.Instance.GetObject("Bullet");
			bullet.tag = spawn.squadrons[1].tag;
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			bullet.transform.position = plane.position;
		}
		Play(1 / 60f);
		Assert.Empty(player.planes);
		Assert.Equal(GameState.Respawning, GameManager.currentState);
		Play(1);
		// One second into the respawn wait the text shows 4, and after 4.1 s more the player is
		// back with 3 planes.
		Assert.Equal("4", Shown("Respawn in"));
		Play(4.1f);
		Assert.Equal(3, player.planes.Count);
		Assert.Equal(GameState.Alive, GameManager.currentState);
	}

	[Fact]
	public void GameOverRanksThePlayerAndCountsVictories () {
		Scene();
		Singleton<PlayerManager>.Instance.ClearPlayerPrefs();
		// The player ranks 1st before any computer squadron gains a plane, then drops one place
		// for each squadron given an extra plane.
		string[] places = { "You came 1st", "You came 2nd", "You came 3rd", "You came 4th" };
		for(int i = 0; i < places.Length; i++) {
			if(i > 0) {
				spawn.squadrons[i].AddPlane(Vector3.zero, false);
			}
			GameManager.ChangeState(GameState.GameOver);
			Assert.Equal(places[i], Shown("Place"));
			Assert.Equal(i == 0, GameObject.Find("Winner") != null);
			Assert.Equal(i > 0, GameObject.Find("Loser") != null);
		}
		// Only the first GameOver was a win, so GAMES_WON is 1 and the message counts two more
		// wins to the next plane.
		Assert.Equal(1, PlayerPrefs.GetInt("GAMES_WON", 0));
		Assert.Equal("Only 2 more victories to unlock your next plane!", Shown("Victories"));
		// a loss unlocks nothing
		PlayerPrefs.SetInt("GAMES_WON", 2);
		GameManager.ChangeState(GameState.GameOver);
		Assert.Equal("Only 1 more victories to unlock your next plane!", Shown("Victories"));
		Assert.Equal(0, PlayerPrefs.GetInt("UNLOCKED_PLANES", 0));
		PlayerPrefs.SetInt("GAMES_WON", 3);
		GameManager.ChangeState(GameState.GameOver);
		// At 3 wins the message already points to the next unlock, 3 further wins away.
		Assert.Equal("Only 3 more victories to unlock your next plane!", Shown("Victories"));

		// Two extra planes put the player back in first place, so each GameOver below is a win: 2
		// wins become 3 and unlock the SPITFIRE, and 5 become 6 and unlock the F16.
		player.AddPlane(Vector3.zero, false);
		player.AddPlane(Vector3.zero, false);
		foreach(string plane in new[] { "SPITFIRE", "F16" }) {
			PlayerPrefs.SetInt("GAMES_WON", plane == "F16" ? 5 : 2);
			GameManager.ChangeState(GameState.GameOver);
			Assert.Equal("You unlocked the " + plane + " plane!", Shown("Victories"));
		}
		Assert.Equal(2, PlayerPrefs.GetInt("UNLOCKED_PLANES", 0));
		Assert.Equal(6, PlayerPrefs.GetInt("GAMES_WON", 0));

		// Replay loads the TitleScreen scene and removes the game-over screen.
		GameObject.FindObjectOfType<GameoverScreenController>().ReplayClicked();
		Assert.Equal("TitleScreen", SceneManager.loadedScene);
		Assert.Null(GameObject.Find("GameoverScreen"));
	}

	[Fact]
	public void ThePoolHandsOutInactiveObjectsAndKeepsTheNotCleared () {
		Engine.Reset();
		GameObject go = new GameObject("ObjectPooler");
		// The pooler stays inactive until pooledObjects is set, so the pools are built from this
		// list when it is switched on.
		go.SetActive(false);
		ObjectPooler pooler = go.AddComponent<ObjectPooler>();
		pooler.pooledObjects = new[] {
			new ObjectPooler.PooledObject { tag = "a", prefab = new GameObject("a"), numToPool = 2 },
			new ObjectPooler.PooledObject { tag = "kept", prefab = new GameObject("kept"), numToPool = 1, notCleared = true },
			new ObjectPooler.PooledObject { tag = "more", prefab = new GameObject("more"), isExpandable = true }
		};
		go.SetActive(true);
		GameObject first = pooler.GetObject("a");
		Assert.True(first.activeSelf);
		// Pool "a" holds two objects, so two calls give different ones and a third gives null, as
		// does the unknown tag "b"; the expandable pool still hands out an active object with no
		// numToPool set.
		Assert.NotSame(first, pooler.GetObject("a"));
		Assert.Null(pooler.GetObject("a"));
		Assert.Null(pooler.GetObject("b"));
		Assert.True(pooler.GetObject("more").activeSelf);
		GameObject kept = pooler.GetObject("kept");
		// DestroyAll turns pooled objects off but leaves the notCleared one active.
		pooler.DestroyAll();
		Assert.False(first.activeSelf);
		Assert.True(kept.activeSelf);
	}

	[Fact]
	public void ExplosionsPutThemselvesAwayPropellersTurnPlanesHover () {
		Engine.Reset();
		GameObject explosion = new GameObject("Explosion");
		explosion.SetActive(false);
		explosion.AddComponent<ParticleSystem>();
		// With OnlyDeactivate set, the explosion switches itself off instead of being destroyed.
		explosion.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		explosion.SetActive(true);
		Transform propeller = new GameObject("Propeller").AddComponent<RotatePropellor>().transform;
		Transform plane = new GameObject("Plane").AddComponent<PlaneHoverAnimate>().transform;
		Play(0.75f);
		Assert.True(explosion.activeSelf);
		// After 0.75 s (45 frames) the propeller has turned 600 degrees, that is 800 degrees a
		// second; the explosion is still on then and off by 1.55 s.
		Assert.Equal(600, propeller.localEulerAngles.z, 1);
		Vector3 hover = plane.position;
		Play(0.8f);
		Assert.False(explosion.activeSelf);
		Assert.NotEqual(hover, plane.position);
		// The hovering plane moves, but both of its positions stay within 1.2 units of the origin.
		Assert.All(new[] { hover, plane.position }, p => Assert.InRange(p.magnitude, 0, 1.2f));
	}

	[Fact]
	public void ThePlayerKeepsItsNameAndComputerSquadronsGetRandomOnes () {
		Scene();
		PlayerPrefs.SetInt("GAMES_WON", 4);
		// ClearPlayerPrefs resets GAMES_WON from 4 to 0, the player's name is unchanged, and at
		// least two computer squadrons must differ in name.
		Singleton<PlayerManager>.Instance.ClearPlayerPrefs();
		Assert.Equal(0, PlayerPrefs.GetInt("GAMES_WON", 0));
		Assert.Equal("Player_273", player.name);
		Assert.True(spawn.squadrons.Skip(1).Select(s => s.name).Distinct().Count() > 1);
	}

	[Fact]
	public void AnalyticsAndFacebookReachTheSdks () {
		// The SDK stubs' Debug.Log output is read from Console here, so the console is redirected
		// while the calls run and restored before the checks.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Scene();
		AnalyticsManager analytics = GameObject.FindObjectOfType<AnalyticsManager>();
		analytics.StartLevel();
		analytics.WatchedVideo();
		analytics.PurchaseIAP("coins", 0.99m, "EUR");
		analytics.AdBanner(true);
		analytics.AdInterstitial(false);
		analytics.AdRewardedVideo(true);
		Console.SetOut(console);
		// Each line only has to appear somewhere in the captured text, so order and extra output
		// do not matter.
		foreach(string line in new[] { "FB.ActivateApp", "LogEvent AppStart", "startLevel [level, 1]", "startLevel level=1", "watchedVideo [level, 1]",
				"continueUsed level=1", "trackEvent YOUR_ADJUST_EVENT_TOKEN", "Transaction coins 0.99 EUR", "LogPurchase 0.99 EUR [purchase_id, coins]",
				"purchaseIAP productId=coins, price=0.99, currencyCode=EUR", "ShowAd ad_info=clicked, ad_class=banners, generated_rev=True",
				"ad_info=view, ad_class=interstitials", "ad_info=clicked, ad_class=videos" }) {
			Assert.Contains(line, output.ToString());
		}
	}
}
