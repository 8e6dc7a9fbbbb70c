using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's constants. A card's sprite is "<rank name>_<suit name>"; rank 0 is the ace and rank 12
/// the king, and the suit names follow SuitCode.
/// </summary>
public class ConfigManager : MonoBehaviour {
	public static ConfigManager Instance {get; set;} 

	public int MAX_CARD = 52;
	public List<string> ListRankNames = new List<string> {
		"ace", "2", "3", "4", "5", "6", "7", "8", "9", "10", "jack", "queen", "king"
	};
	public List<string> ListSuitNames = new List<string> { "club", "diamond", "heart", "spade" };
	// The table colours the background popup offers: green, blue, red and grey.
	public List<Color> ListBackgroudColors = new List<Color> {
		new Color(0.05f, 0.4f, 0.2f),
		new Color(0.1f, 0.25f, 0.5f),
		new Color(0.5f, 0.1f, 0.1f),
		new Color(0.3f, 0.3f, 0.3f),
	};

	void Awake () {
		Instance = this;
	}
}
