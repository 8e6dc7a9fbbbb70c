/*
 * Lets the player pick a card back from a row of buttons and stores the pick. Show loads the popup
 * prefab under the popup parent on first use, and each later call reuses the same instance. Init
 * marks the current choice without saving. A click on a different button writes its index to the
 * game screen and player prefs, then redraws the card backs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectBackCardPopup : MonoBehaviour {
	public List<SelectButton> ListButtons;
	public static SelectBackCardPopup Instance {get; set;} 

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
			GameObject popup = Instantiate(Resources.Load("Popups/SelectBackCardPopup")) as GameObject;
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
		SetBackCard(InGameScreen.Instance.BackCardIndex, false);
	}

	public void OnButtonClick(int index) {
		// Clicking the choice already in use does nothing, so nothing is saved or redrawn.
		if (InGameScreen.Instance.BackCardIndex == index) {
			return;
		}
		SetBackCard(index);
	}

	private void SetBackCard (int index, bool save = true) {
		if (save) {
			InGameScreen.Instance.BackCardIndex = index;
			PlayerPrefs.SetInt("BackCard", InGameScreen.Instance.BackCardIndex);

			InGameScreen.Instance.SetBackCard();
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
