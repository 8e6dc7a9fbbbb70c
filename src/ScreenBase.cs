/*
 * Base for screens: activating shows the object, and the first-time hook runs once, on the first
 * activation only.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour {
	private bool IsFirstTimeInitialized {get; set;}

	public ScreenID ID;

	public virtual void OnActive () {
		gameObject.SetActive(true);

		if (!IsFirstTimeInitialized) {
			IsFirstTimeInitialized = true;
			OnFirstTimeInit ();
		}
	}

	public virtual void OnDeactive () {
	}

	protected virtual void OnFirstTimeInit () {
	}
}
