/*
 * Drives the settings popup, the card-back and background pickers, the bottom menu toggle, the
 * loading popup and the home screen through GameTest helpers: Start deals, Run feeds tap and wait
 * commands, and Look and Output expose the screen dump and the logged sounds. Each test checks
 * what the screen shows, applies a change, and calls Start again to see which choices come back
 * after a restart.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
    [Fact]
    public void SettingsShowApplySaveAndHoldAfterARestart()
    {
        Start(5);
        // The last card of column 1 is taken as the ace and dragged straight to its foundation, so
        // a card is already placed when the hand side switches later.
        CardController ace = Game.ListColumns[1].Last();
        DragTo(ace, Foundation(ace));
        // Turning one stock card first leaves one card showing, which the count of 2 checked
        // further down builds on.
        Run("tap " + Id(Game.ListQueues[0]), "tap Setting");
        string screen = Look();
        foreach (string box in new[] { "Sound/On", "Draw1/On", "Draw3/Off", "AutoTapMove/On", "AutoHint/On", "ShowScore/On", "ShowMoveTime/On", "LeftHand/Off", "RightHand/On" })
        {
            // The trailing space keeps a box name from matching a longer entry that starts with
            // it.
            Assert.Contains("ScrollView/" + box + " ", screen);
        }

        Run("tap Sound", "tap Draw3", "tap LeftHand", "tap ShowScore", "tap ShowMoveTime");
        screen = Look();
        Assert.Contains("Draw1/Off ", screen);
        Assert.Contains("RightHand/Off ", screen);
        // The foundation card stays at x = 102.5 × suit and y = 480 after the side switch.
        Assert.Equal(new Vector3(102.5f * (int)ace.Data.Suit, 480, 0).ToString(), ace.transform.position.ToString());
        // With RightHand off, the waste sits at x = -200 and the stock at x = -307.5.
        Assert.Equal(new Vector3(-200, 480, 0).ToString(), Game.ListQueueShowings[0].transform.position.ToString());
        Assert.Equal(new Vector3(-307.5f, 480, 0).ToString(), Game.ListQueues[0].transform.position.ToString());
        Assert.DoesNotContain("InGame/Score", screen);
        Assert.DoesNotContain("InGame/Move", screen);
        Assert.DoesNotContain("InGame/Timer", screen);

        // Closing with changed settings brings up the end-game question first.
        Run("tap Close");
        Assert.Contains("\"It will end your current game\\nAre you sure?\"", Look());
        // The log is cleared so the check below sees only sounds from the next taps.
        Output.GetStringBuilder().Clear();
        // The second Close leaves the current game running with one card per tap, so a single tap
        // makes 2 showing cards, and with Sound off nothing is logged.
        Run("tap Close", "tap " + Id(Game.ListQueues[0]));
        Assert.Equal(2, Game.ListQueueShowings.Count);
        Assert.DoesNotContain("sound", Output.ToString());

        // A fresh deal reads the saved settings back.
        Start(5);
        Assert.False(SoundManager.Instance.IsPlaySound);
        Assert.False(Game.IsRightHand);
        Assert.False(Game.lblScore.gameObject.activeSelf);
        // This time Action1 answers the question, and the wait lets the new draw count of 3 take
        // effect before the stock is tapped.
        Run("tap Setting", "tap Draw3", "tap Close", "tap Action1", "wait 2");
        Assert.Equal(3, Game.NumDrawCard);
        Run("tap " + Id(Game.ListQueues[0]));
        Assert.Equal(3, Game.ListQueueShowings.Count);
    }

    [Fact]
    public void CardBacksAndBackgroundsMarkTheChoiceApplyItAndHoldAfterARestart()
    {
        Start(5);
        Run("tap Setting");
        string screen = Look();
        // The trailing space keeps back_card_0 from matching back_card_0X names.
        Assert.Contains("SelectCardBacks/SpriteBackCards back_card_0 ", screen);
        Assert.Contains("SelectBackground/SpriteBackground #0D6633 ", screen);
        Assert.Contains("SettingPopup #0D6633 ", screen);
        Run("tap SelectCardBacks");
        screen = Look();
        Assert.Contains("BackCard0/Selected", screen);
        Assert.DoesNotContain("BackCard2/Selected", screen);

        Run("tap BackCard2", "tap Close", "tap Setting", "tap SelectBackground", "tap Background3");
        // Every face-down card has to take the new back at once, not only cards dealt later.
        Assert.All(Game.ListCards.Where(card => !card.IsOpened), card => Assert.Equal("back_card_2", card.MainSprite.spriteName));
        screen = Look();
        Assert.Contains("InGame/Background #4C4C4C ", screen);
        Assert.Contains("Background3/Selected", screen);
        Assert.DoesNotContain("Background0/Selected", screen);

        // The restart should bring back both the chosen back and the chosen background colour.
        Start(5);
        Assert.Equal("back_card_2", Game.ListQueues[0].MainSprite.spriteName);
        Run("tap Setting");
        screen = Look();
        Assert.Contains("InGame/Background #4C4C4C ", screen);
        Assert.Contains("SelectCardBacks/SpriteBackCards back_card_2 ", screen);
        Assert.Contains("SelectBackground/SpriteBackground #4C4C4C ", screen);
    }

    [Fact]
    public void BottomMenuSlidesDownAndUpAboveTheLoadedBanner()
    {
        Start(5);
        // The bottom bar stays at (0, -560) while its anchor value shows the slide: 200 when up,
        // -70 after the first tap.
        Assert.Contains("InGame/Bottom bottom_bar (0, -560) anchor 200", Look());
        Run("tap ShowHideMenu");
        string screen = Look();
        Assert.Contains("InGame/Bottom bottom_bar (0, -560) anchor -70", screen);
        // The arrow turns 180 degrees while the menu is down.
        Assert.Contains("ShowHideMenu/Arrow arrow (0, -470) rot 180", screen);
        Run("tap ShowHideMenu");
        screen = Look();
        Assert.Contains("InGame/Bottom bottom_bar (0, -560) anchor 200", screen);
        // Carriage returns are stripped so the line ends right after the position, which proves
        // the rotation entry is gone.
        Assert.Contains("ShowHideMenu/Arrow arrow (0, -470)\n", screen.Replace("\r", ""));
    }

    [Fact]
    public void LoadingShowsItsMessageOrTheDefaultAndHidesAndHomeShows()
    {
        Start(5);
        LoadingPopup.Show();
        // Show with no argument puts up the default message.
        Assert.Contains("LoadingPopup/Message \"Đang tải...\"", Look());
        LoadingPopup.Show("Saving");
        Assert.Contains("LoadingPopup/Message \"Saving\"", Look());
        LoadingPopup.Hide();
        Assert.DoesNotContain("LoadingPopup", Look());

        Assert.DoesNotContain("Home/Title", Look());
        // The HomeScreen component is found on the scene root named Home.
        Scene.Roots.Single(root => root.name == "Home").GetComponent<HomeScreen>().Show();
        Assert.Contains("Home/Title \"Solitaire\"", Look());
    }
}
