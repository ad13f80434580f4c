// The host's part: builds the game scene that Unity would load and plays its frames in real time,
// with standard input as the touch screen (see README).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PicnicCommon;

public class Program {

	public static void BuildGameScene () {
		GameObject plane = New("Plane", typeof(Rigidbody2D), typeof(Collider2D), typeof(PlaneController), typeof(ShootingController));
		plane.GetComponent<Collider2D>().radius = 2;
		New("Model", typeof(RotatePropellor)).transform.SetParent(plane.transform);
		// GetChild(0) is the Model just parented; it is marked active while the plane is not, so
		// its RotatePropellor wakes only once the plane itself is activated.
		plane.transform.GetChild(0).gameObject.SetActive(true);
		GameObject balloon = New("Balloon", typeof(Collider2D));
		balloon.tag = "balloon";
		balloon.GetComponent<Collider2D>().radius = 3;
		// a bullet's trail puts it back in its pool once it is over, as an explosion does
		GameObject bullet = New("Bullet", typeof(Rigidbody2D), typeof(Collider2D), typeof(BulletController), typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
		// As a trigger, the bullet gets OnTriggerEnter2D from what it overlaps rather than a
		// collision message.
		bullet.GetComponent<Collider2D>().isTrigger = true;
		bullet.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		GameObject explosion = New("Explosion", typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
		explosion.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;

		ObjectPooler pooler = New("ObjectPooler", typeof(ObjectPooler)).GetComponent<ObjectPooler>();
		// Pool tags are the prefab names that GetObject is called with; 8 * 20 planes covers the
		// eight squadrons SpawnManager makes, each at the 20-plane limit AddPlane keeps for
		// pickups.
		pooler.pooledObjects = new[] { Pool(plane, 8 * 20), Pool(balloon, 32), Pool(bullet, 240), Pool(explosion, 120) };
		pooler.gameObject.SetActive(true);

		GameObject cam = New("Main Camera", typeof(Camera), typeof(CameraController));
		cam.transform.position = new Vector3(0, 0, -10);
		cam.GetComponent<CameraController>().cam = cam.GetComponent<Camera>();
		cam.SetActive(true);
		// Each manager is activated as soon as it is made, so their Awake calls run in this order.
		foreach(Type manager in new[] { typeof(GameManager), typeof(BalloonManager), typeof(SpawnManager), typeof(ScoreManager), typeof(PlayerManager), typeof(AnalyticsManager), typeof(FacebookManager) }) {
			New(manager.Name, manager).SetActive(true);
		}
		New("joyStickBG").SetActive(true);
		New("joyStickBtn").SetActive(true);

		CountdownScreenController countdown = Panel<CountdownScreenController>("CountdownScreen");
		countdown.countdownTxt = Label("Countdown", countdown);
		GameplayScreenController gameplay = Panel<GameplayScreenController>("GameplayScreen");
		gameplay.timerText = Label("Clock", gameplay);
		gameplay.timerBG = gameplay.gameObject.AddComponent<Image>();
		gameplay.timerBG.color = new Color(1, 1, 1);
		RespawnScreenController respawn = Panel<RespawnScreenController>("RespawnScreen");
		respawn.countdownText = Label("Respawn in", respawn);
		GameoverScreenController gameover = Panel<GameoverScreenController>("GameoverScreen");
		gameover.countdownText = Label("Next match in", gameover);
		gameover.victoriesleftText = Label("Victories", gameover);
		gameover.youPlacedText = Label("Place", gameover);
		gameover.winnerStuff = Child("Winner", gameover);
		gameover.loserStuff = Child("Loser", gameover);
		// The screens go active last, after every field is set; their labels, made active under an
		// inactive screen, wake with it.
		foreach(Component screen in new Component[] { countdown, gameplay, respawn, gameover }) {
			screen.gameObject.SetActive(true);
		}
	}

	// inactive, so that its fields can be set before Awake
	static GameObject New (string name, params Type[] components) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach(Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}

	static ObjectPooler.PooledObject Pool (GameObject prefab, int numToPool) {
		return new ObjectPooler.PooledObject { tag = prefab.name, prefab = prefab, numToPool = numToPool };
	}

	static T Panel<T> (string name) where T : Component {
		return New(name, typeof(T)).GetComponent<T>();
	}

	static GameObject Child (string name, Component screen, params Type[] components) {
		GameObject go = New(name, components);
		go.transform.SetParent(screen.transform);
		go.SetActive(true);
		return go;
	}

	static Text Label (string name, Component screen) {
		return Child(name, screen, typeof(Text)).GetComponent<Text>();
	}

	public static void Main () {
		BuildGameScene();
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool inputClosed = false;
		new Thread(() => {
			string line;
			while((line = Console.ReadLine()) != null) {
				lines.Enqueue(line);
			}
			inputClosed = true;
		}) { IsBackground = true }.Start();

		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		float nextReport = 0;
		// Runs until a scene is loaded, or until input has ended, every queued line has been
		// pressed and the match is over, so a piped file of touches plays on to a GameOver after
		// its last line.
		while(SceneManager.loadedScene == null && !(inputClosed && lines.IsEmpty && GameManager.currentState == GameState.GameOver)) {
			// Game time advances a fixed 1/30 s per frame at the rate of 30, however long the
			// frame really took.
			Engine.Step(1f / Application.targetFrameRate);
			// nextReport starts at 0, so the first frame reports, then every 5 s of game time: 5,
			// 10, 15 and so on.
			if(Time.time >= nextReport) {
				nextReport += 5;
				Debug.Log("Squadrons: " + string.Join(", ", Singleton<SpawnManager>.Instance.squadrons.Select(s => s.name + " " + s.planes.Count)));
			}
			// Input is applied after the frame, so it counts from the next one; each line replaces
			// the touch, so of several lines in one frame only the last holds.
			while(lines.TryDequeue(out string line)) {
				Press(line);
			}
			// Waits for real time to catch up with game time: at Time.time 2.0 s and 1970 ms
			// elapsed it sleeps 30 ms; when behind, it does not sleep and frames run back to back.
			Thread.Sleep(Math.Max(0, (int)(Time.time * 1000 - clock.ElapsedMilliseconds)));
		}
	}

	static void Press (string line) {
		string[] xy = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A touch lasts until the next line, so any line that is neither replay nor two numbers
		// just lifts the finger.
		Input.touches.Clear();
		if(line.Trim() == "replay") {
			GameObject.FindObjectOfType<GameoverScreenController>()?.ReplayClicked();
		} else if(xy.Length == 2) {
			// Two numbers are screen coordinates, x then y; float.Parse throws if either is not a
			// number.
			Input.touches.Add(new Touch { position = new Vector2(float.Parse(xy[0]), float.Parse(xy[1])) });
		}
	}
}
