using UnityEngine;

/// <summary>
/// The button that slides the bottom menu; Background is its arrow, turned on each slide.
/// </summary>
public class ShowHideMenuButton : MonoBehaviour {
	public UISprite Background;
}
