/*
 * Button that forwards its click to an action set by Init; clicks before Init do nothing.
 */
using UnityEngine;
using System;

public class SelectButton : MonoBehaviour {
	public UISprite iconSelected;

	private Action OnClickAction {get; set;}

	public void Init (Action action) {
		OnClickAction = action;
	}

	private void OnClick() {
		if (OnClickAction != null) {
			OnClickAction();
		}
	}
}
