/*
 * A screen whose only added behaviour is a Show method that activates its own object.
 */
using Google.Developers;
using UnityEngine;

public class HomeScreen : ScreenBase {
   public void Show() {
      gameObject.SetActive(true);
   }
}
