using UnityEngine;

/// <summary>
/// Holds the screen camera and the best score and time, which are kept in PlayerPrefs.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager Instance {get; set;} 
	public Camera ScreenCamera;

	public int BestScore {get; set;}
	public int BestTime {get; set;}

	void Awake () {
		Instance = this;
		BestScore = PlayerPrefs.GetInt("BestScore");
		BestTime = PlayerPrefs.GetInt("BestTime");
	}

	public void SavePlayerPrefs () {
		PlayerPrefs.SetInt("BestScore", BestScore);
		PlayerPrefs.SetInt("BestTime", BestTime);
	}
}
