using System.Collections.Generic;
using System.Linq;
using PicnicCommon;

public class ScoreManager : Singleton<ScoreManager> {

	public SquadronController winner {
		get { return GetFinalScores()[0].Key; }
	}

	// biggest squadron first; ties keep the squadrons' order, the player's first
	public List<KeyValuePair<SquadronController, int>> GetFinalScores () {
		return Singleton<SpawnManager>.Instance.squadrons
			.Select(s => new KeyValuePair<SquadronController, int>(s, s.planes.Count))
			.OrderByDescending(s => s.Value)
			.ToList();
	}
}
