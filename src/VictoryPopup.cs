/*
 * Victory popup that plays a short animation and then hides itself. Show loads the prefab on first
 * use, and Init activates it, starts the animation coroutine and plays the victory sound.
 */
using UnityEngine;
using System.Collections;

public class VictoryPopup : MonoBehaviour {
	public static VictoryPopup Instance {get; set;} 
	public GameObject MainContainer;

	void Awake () {
		Instance = this;
	}
	
	public static void Show () {
		// init first time
		if (Instance == null) {	
			GameObject popup = Instantiate(Resources.Load("Popups/VictoryPopup")) as GameObject;
			popup.transform.parent = PopupManager.Instance.transform;
			popup.transform.localPosition = Vector3.zero;
			popup.transform.localScale = Vector3.one;
			popup.transform.parent = PopupManager.Instance.transform;
		}
		// show
		Instance.Init();
	}

	void Init ()
	{
		gameObject.SetActive(true);
		StartCoroutine(CoShow());
		SoundManager.Instance.Play(SoundCode.VICTORY);
	}

	IEnumerator CoShow () {
		float duration = 0.4f;

		// Alpha goes back to full because the previous showing ended by fading it to zero.
		MainContainer.GetComponent<UIWidget>().alpha = 1;

		// Over 0.4 seconds the container moves up 360 units while growing from 0.2 to full scale.
		// Each tween is reset before its values are set, so repeat showings start from the
		// beginning.
		TweenPosition tween_position = MainContainer.GetComponent<TweenPosition>();
		tween_position.ResetToBeginning();
		tween_position.from = new Vector3(0, 0, 0);
		tween_position.to = new Vector3(0, 360, 0);
		tween_position.duration = duration;
		tween_position.PlayForward();

		TweenScale tween_scale = MainContainer.GetComponent<TweenScale>();
		tween_scale.ResetToBeginning();
		tween_scale.from = new Vector3(0.2f, 0.2f, 1);
		tween_scale.to = new Vector3(1f, 1f, 1);
		tween_scale.duration = duration;
		tween_scale.PlayForward();

		yield return new WaitForSeconds(duration);
		tween_position.enabled = false;
		tween_scale.enabled = false;

		// The popup holds for half a second, then fades out over another 0.4 seconds, about 1.3
		// seconds in all.
		yield return new WaitForSeconds(0.5f);

		TweenAlpha tween_alpha = MainContainer.GetComponent<TweenAlpha>();
		tween_alpha.ResetToBeginning();
		tween_alpha.from = 1;
		tween_alpha.to = 0;
		tween_alpha.duration = duration;
		tween_alpha.PlayForward();

		yield return new WaitForSeconds(duration);
		tween_alpha.enabled = false;

		// The popup deactivates only after the fade ends.
		gameObject.SetActive(false);
	}
}
