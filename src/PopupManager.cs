/*
 * Holds the shared popup parent, emptied of children on wake.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour {
	public static PopupManager Instance {get; set;} 

	void Awake () {
		Instance = this;
		NGUITools.DestroyChildren(transform);
	}
}
