/*
 * Toggles a button's visibility and its Selected highlight sprite; Show always starts with the
 * highlight hidden, and OnHint turns it back on.
 */
using Google.Developers;
using UnityEngine;

public class ButtonRefreshController : MonoBehaviour {
   public UISprite Selected;

   public void Show() {
      gameObject.SetActive(true);
      OnFinishHint();
   }

   public void Hide() {
      gameObject.SetActive(false);
   }

   public void OnHint() {
      Selected.gameObject.SetActive(true);
   }

   public void OnFinishHint() {
      Selected.gameObject.SetActive(false);
   }
}
