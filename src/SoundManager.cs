using UnityEngine;

/// <summary>
/// Plays the game's sounds on its AudioSource while sound is on; the setting is kept in PlayerPrefs.
/// </summary>
public class SoundManager : MonoBehaviour {
	public static SoundManager Instance {get; set;} 
	public AudioClip SoundClick;
	public AudioClip SoundSortCard;
	public AudioClip SoundAddGroup;
	public AudioClip SoundWrongCard;
	public AudioClip SoundStartGame;
	public AudioClip SoundVictory;

	public bool IsPlaySound {get; set;}

	void Awake () {
		Instance = this;
		// A stored 0 means sound on, so sound is on at first run.
		IsPlaySound = PlayerPrefs.GetInt("Sound") == 0;
	}

	public void SetPlaySound (bool is_play_sound) {
		IsPlaySound = is_play_sound;
		PlayerPrefs.SetInt("Sound", IsPlaySound ? 0 : 1);
	}

	public void Play (SoundCode sound_code) {
		if (!IsPlaySound) {
			return;
		}
		AudioSource a_source = GetComponent<AudioSource>();
		switch (sound_code) {
			case SoundCode.CLICK: a_source.clip = SoundClick; break;
			case SoundCode.SORT_CARD: a_source.clip = SoundSortCard; break;
			case SoundCode.ADD_GROUP: a_source.clip = SoundAddGroup; break;
			case SoundCode.WRONG_CARD: a_source.clip = SoundWrongCard; break;
			case SoundCode.START_GAME: a_source.clip = SoundStartGame; break;
			case SoundCode.VICTORY: a_source.clip = SoundVictory; break;
		}
		a_source.Play();
	}
}
