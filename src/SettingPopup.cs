/*
 * Settings popup that binds each checkbox to a game-screen option each time it is shown. Show
 * loads the prefab on first use. Init then copies the current values into the checkboxes and
 * records the draw count. The card-back and background buttons hide this popup and open their own
 * pickers. Closing saves prefs; if the draw count changed, a confirm popup lets the player undo
 * it, retry the game or start a new one.
 */
using UnityEngine;

public class SettingPopup : MonoBehaviour {
	public static SettingPopup Instance {get; set;} 
	private int BackupNumDrawCard {get; set;}
	public UIScrollView ScrollView;
	public CheckBoxController CheckSound;
	public CheckBoxController Check1Card;
	public CheckBoxController Check3Cards;
	public CheckBoxController CheckAutoTapMove;
	public CheckBoxController CheckAutoHint;
	public CheckBoxController CheckScore;
	public CheckBoxController CheckMoveTime;
	public CheckBoxController CheckLeft;
	public CheckBoxController CheckRight;
	public UISprite SpriteBackground;
	public UISprite SpriteBackCards;
	public UITexture Background;

	void Awake () {
		Instance = this;
	}

	public static void Show () {
		// init first time
		if (Instance == null) {	
			GameObject popup = Instantiate(Resources.Load("Popups/SettingPopup")) as GameObject;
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
		SetBackground();
		gameObject.SetActive(true);

		// The draw count at opening is kept so that closing can tell whether it changed and put it
		// back if the player backs out.
		BackupNumDrawCard = InGameScreen.Instance.NumDrawCard;
		CheckSound.Init(SoundManager.Instance.IsPlaySound, () => {
			SoundManager.Instance.SetPlaySound(CheckSound.IsChecked);
		});

		// The 1-card and 3-card boxes act as a pair: ticking one sets the draw count and sets the
		// other box to the opposite state. For example, checking 1 card sets the count to 1 and
		// clears the 3-card box.
		Check1Card.Init(InGameScreen.Instance.NumDrawCard == 1, () => {
			InGameScreen.Instance.NumDrawCard = (Check1Card.IsChecked ? 1 : 3);
			Check3Cards.SetChecked(!Check1Card.IsChecked);
		});

		Check3Cards.Init(InGameScreen.Instance.NumDrawCard == 3, () => {
			InGameScreen.Instance.NumDrawCard = (Check3Cards.IsChecked ? 3 : 1);
			Check1Card.SetChecked(!Check3Cards.IsChecked);
		});

		CheckAutoTapMove.Init(InGameScreen.Instance.IsAutoTapMove, () => {
			InGameScreen.Instance.IsAutoTapMove = CheckAutoTapMove.IsChecked;
		});

		CheckAutoHint.Init(InGameScreen.Instance.IsAutoHint, () => {
			InGameScreen.Instance.IsAutoHint = CheckAutoHint.IsChecked;
		});

		CheckScore.Init(InGameScreen.Instance.IsShowScore, () => {
			InGameScreen.Instance.IsShowScore = CheckScore.IsChecked;
			InGameScreen.Instance.SetShowLabels();
		});

		CheckMoveTime.Init(InGameScreen.Instance.IsShowMoveTime, () => {
			InGameScreen.Instance.IsShowMoveTime = CheckMoveTime.IsChecked;
			InGameScreen.Instance.SetShowLabels();
		});

		// Right and left hand are also kept opposite; both callbacks pass SetHand the right-hand
		// flag.
		CheckRight.Init(InGameScreen.Instance.IsRightHand, () => {
			InGameScreen.Instance.SetHand(CheckRight.IsChecked);
			CheckLeft.SetChecked(!CheckRight.IsChecked);
		});

		CheckLeft.Init(!InGameScreen.Instance.IsRightHand, () => {
			InGameScreen.Instance.SetHand(!CheckLeft.IsChecked);
			CheckRight.SetChecked(!CheckLeft.IsChecked);
		});

		// The scroll view is reset so the list opens at its starting position on each showing.
		ScrollView.ResetPosition();
	}

	public void OnSelectCardBacksClick () {
		gameObject.SetActive(false);
		SelectBackCardPopup.Show();
	}

	public void OnSelectBackgroundClick () {
		gameObject.SetActive(false);
		SelectBackgroundPopup.Show();
	}

	public void OnCloseClick () {
		gameObject.SetActive(false);
		InGameScreen.Instance.SavePlayerPrefs();

		// Prefs are saved before this check, including any new draw count.
		if (BackupNumDrawCard != InGameScreen.Instance.NumDrawCard) {
			ConfirmPopup.Show("It will end your current game\nAre you sure?", new ConfirmAction[] { 
				new ConfirmAction("Close", () => {
					// Close puts back the count from when the popup opened and saves again,
					// undoing the change.
					InGameScreen.Instance.NumDrawCard = BackupNumDrawCard;
					InGameScreen.Instance.SavePlayerPrefs();
				}),
				new ConfirmAction("Retry this game", () => {
					InGameScreen.Instance.DoStartGame(true);
				}),
				new ConfirmAction("New game",  () => {
					InGameScreen.Instance.DoStartGame(false);
				}),
			});
		}
	}

	/// <summary>
	/// Shows the current choices: the table colour and the card back.
	/// </summary>
	public void SetBackground () {
		// The background index picks a colour from the configured list, and both table visuals
		// take that colour. The card-back index becomes a sprite name, so index 2 gives
		// back_card_2.
		Color color = ConfigManager.Instance.ListBackgroudColors[InGameScreen.Instance.BackgroundIndex];
		SpriteBackground.color = color;
		Background.color = color;
		SpriteBackCards.spriteName = string.Format("back_card_{0}", InGameScreen.Instance.BackCardIndex);
	}
}
