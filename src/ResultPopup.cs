/*
 * Shows the end-of-game result popup: it is loaded from Resources on first use, fills score and
 * time labels from the current game and the best records, replays its entry tween, and restarts
 * the game or shares a screenshot from its buttons.
 */
using System;
using Google.Developers;
using UnityEngine;

public class ResultPopup : MonoBehaviour {
   public UILabel lblScore;
   public UILabel lblBestScore;
   public UILabel lblTime;
   public UILabel lblBestTime;

   /// <summary>
   /// Awake sets this, so the first Show creates the popup by instantiating the prefab and later
   /// calls reuse the same object.
   /// </summary>
   public static ResultPopup Instance { get; set; }

   void Awake() {
      Instance = this;
   }

   public static void Show() {
      if (Instance == null) {
         GameObject popup = Instantiate(Resources.Load("Popups/ResultPopup")) as GameObject;
         popup.transform.parent = PopupManager.Instance.transform;
         popup.transform.localPosition = Vector3.zero;
         popup.transform.localScale = Vector3.one;
         popup.transform.parent = PopupManager.Instance.transform;
      }
      Instance.Init();
   }

   void Init() {
      gameObject.SetActive(true);
      lblScore.text = AppUtils.FormatNumber(InGameScreen.Instance.Score, true);
      lblBestScore.text = AppUtils.FormatNumber(GameManager.Instance.BestScore, true);
      // Only the minutes and seconds parts are shown, so 125 seconds formats as 02:05.
      var ts = TimeSpan.FromSeconds(InGameScreen.Instance.ElapsedTime);
      lblTime.text = String.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
      var ts2 = TimeSpan.FromSeconds(GameManager.Instance.BestTime);
      lblBestTime.text = String.Format("{0:D2}:{1:D2}", ts2.Minutes, ts2.Seconds);
      var tween = GetComponent<TweenPosition>();
      tween.ResetToBeginning();
      tween.PlayForward();
      // Asks AppUtils.DoAction to disable the tween after a 0.36 delay, once the forward play has
      // had time to run.
      AppUtils.DoAction(() => tween.enabled = false, 0.36f);
   }

   public void Hide() {
      gameObject.SetActive(false);
   }

   /// <summary>
   /// Retry passes true to DoStartGame and New passes false; both then hide the popup.
   /// </summary>
   public void OnRetryClick() {
      InGameScreen.Instance.DoStartGame(true);
      Hide();
   }

   public void OnNewClick() {
      InGameScreen.Instance.DoStartGame(false);
      Hide();
   }

   public void OnShareClick() {
      NativeShare.Instance.ShareScreenshotWithText("Good game!");
   }
}
