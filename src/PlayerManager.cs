/*
 * Survives scene loads to provide squadron colours and player names. The player's name comes from
 * PlayerPrefs with a fixed default. GetRandomName picks from a built-in list. A context-menu
 * command wipes all saved preferences, including victory counts and unlocks.
 */
using UnityEngine;
using System.Collections.Generic;
using PicnicCommon;

public class PlayerManager : Singleton<PlayerManager> {

	public List<Color> squadronColors;
	public Color nonPlayerColor;

	void Start () {
		DontDestroyOnLoad(this);
	}
	
	void Update () {
	}

	public string GetPlayerName() {
		return PlayerPrefs.GetString("PLAYER_NAME", "Player_273");
	}

	/// <summary>
	/// Adds an inspector context-menu entry. Deleting all prefs also resets GAMES_WON and
	/// UNLOCKED_PLANES.
	/// </summary>
	[ContextMenu("Clear PlayerPrefs")]
	public void ClearPlayerPrefs() {
		PlayerPrefs.DeleteAll();
	}

	public string GetRandomName() {
		string[] names = {"jay","chris","peter","paul","mark","dave","alex","rob","bob","andrew","admin","tim","robert","richard","david","bill","patrick","mike","michael","john","james","greg","alan","tom","steve","pete","max","frank","daniel","dan","andy","will","thomas","martin","marc","jan","jack","don","brian","alexander","tony","sam","red","q","phil","nick","matt","kim","joe","skyace26","anna","viking","nimbus","super ace","scotty","sarah","roger","rex","rachel","wingman_001","oliver","mj","marcus","cloudrider123","kev","justin","jon","joanne","jimbo","jim","jeff","jason","j","falcon_94","stormflyer","cj","bruce","jetstream568","ben","bc","blue sky","aaron","zephyr","wayne","vlad","vincent","vendy","propeller","slim","sean","scott","sandman","aviator22","sally","ron","rick","rich","ray","phoenix","pablo"};
		// Random.Range with int arguments excludes the upper bound, so every index is valid.
		return names[Random.Range(0, names.Length)];
	}
}
