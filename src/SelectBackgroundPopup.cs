/*
 * Lets the player pick a table background from a row of buttons and stores the pick. Show loads
 * the popup prefab under the popup parent on first use, and each later call reuses the same
 * instance. Init only marks the current choice. A click on a different button writes its index to
 * the game screen and player prefs, then recolours the table.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectBackgroundPopup : MonoBehaviour {
	public List<SelectButton> ListButtons;
	public static SelectBackgroundPopup Instance {get; set;} 

	void Awake () {
		Instance = this;
		foreach (var button in ListButtons) {
			// Copying the index into a fresh local gives each closure its own button's index.
			int i = ListButtons.IndexOf(button);
			button.Init (() => {OnButtonClick(i);});
		}
	}
	
	public static void Show () {
		// init first time
		if (Instance == null) {	
			GameObject popup = Instantiate(Resources.Load("Popups/SelectBackgroundPopup")) as GameObject;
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
		SetBackground(InGameScreen.Instance.BackgroundIndex, false);
	}

	public void OnButtonClick(int index) {
		// Reselecting the current background returns early, so no save or redraw happens.
		if (InGameScreen.Instance.BackgroundIndex == index) {
			return;
		}
		SetBackground(index);
	}

	private void SetBackground (int index, bool save = true) {
		if (save) {
			InGameScreen.Instance.BackgroundIndex = index;
			PlayerPrefs.SetInt("Background", InGameScreen.Instance.BackgroundIndex);

			InGameScreen.Instance.SetBackground();
		}

		foreach (SelectButton button in ListButtons) {
			button.iconSelected.gameObject.SetActive(false);
		}
		ListButtons[index].iconSelected.gameObject.SetActive(true);
	}

	public void OnCloseClick () {
		gameObject.SetActive(false);
	}
}
