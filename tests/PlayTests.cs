using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void FoundationTakesTheAceThenTheTwoOncePerCardAndGivesCardsBack()
    {
        Start(79);
        CardController ace = Game.ListColumns[2].Last();
        CardController two = Game.ListQueues[5];
        CardController three = Game.ListColumns[5].Last();
        DragTo(ace, Foundation(ace));
        Assert.Equal(new[] { ace }, Game.ListGroups[1]);
        Assert.True(Game.ListColumns[2].Last().IsOpened);
        Assert.Equal("Score: 10", Game.lblScore.text);

        DragTo(two, Foundation(two));
        Assert.Single(Game.ListGroups[1]);
        for (int i = 0; i < 6; i++)
        {
            Run("tap " + Id(Game.ListQueues[0]));
        }
        DragTo(two, Foundation(two));
        Assert.Equal(new[] { ace, two }, Game.ListGroups[1]);
        Assert.Equal("Score: 20", Game.lblScore.text);

        DragTo(two, Below(three));
        Assert.Equal(two, Game.ListColumns[5].Last());
        Assert.Equal(new[] { ace }, Game.ListGroups[1]);
        Assert.Equal("Score: 25", Game.lblScore.text);

        Run("tap " + Id(two));
        Assert.Equal(new[] { ace, two }, Game.ListGroups[1]);
        Assert.Equal("Score: 25", Game.lblScore.text);
    }

    [Fact]
    public void LeftHandFoundationTakesTheDropWhereItStandsAndNotOverTheWaste()
    {
        PlayerPrefs.SetInt("RightHand", 1);
        Start(79);
        CardController ace = Game.ListColumns[2].Last();
        Vector3 waste = Game.ListQueueContainers[0].transform.position;
        DragTo(ace, waste);
        Assert.Empty(Game.ListGroups[1]);
        Assert.Equal(ace, Game.ListColumns[2].Last());

        Assert.Equal(new Vector3(102.5f, 480, 0).ToString(), Foundation(ace).ToString());
        DragTo(ace, Foundation(ace));
        Assert.Equal(new[] { ace }, Game.ListGroups[1]);
        Assert.Equal(Foundation(ace).ToString(), ace.transform.position.ToString());
    }

    [Fact]
    public void UndoStepsBackAColumnMoveADrawAFoundationMoveAndARefresh()
    {
        Start(5);
        var columns = Game.ListColumns;
        CardController card = columns[4].Last();
        DragTo(card, Below(columns[6].Last()));
        Run("tap Undo");
        Assert.Equal(card, columns[4].Last());
        Assert.False(columns[4][3].IsOpened);
        Assert.Equal(7, columns[6].Count);

        var stock = Game.ListQueues.ToList();
        Run("tap " + Id(stock[0]), "tap Undo");
        Assert.Equal(stock, Game.ListQueues);
        Assert.Empty(Game.ListQueueShowings);

        CardController ace = columns[1].Last();
        DragTo(ace, Foundation(ace));
        Assert.True(columns[1][0].IsOpened);
        Run("tap Undo");
        Assert.Equal(ace, columns[1].Last());
        Assert.Empty(Game.ListGroups[(int)ace.Data.Suit]);
        Assert.False(columns[1][0].IsOpened);

        while (Game.ListQueues.Count > 0)
        {
            Run("tap " + Id(Game.ListQueues[0]));
        }
        Run("tap RefreshQueue", "tap Undo");
        Assert.Equal(stock, Game.ListQueueShowings);
        Assert.Empty(Game.ListQueues);

        int[] empty = new int[0];
        Arrange(new[] { new[] { 5, 27, 39 }, empty, empty, empty, empty, empty, empty }, empty, empty);
        CardController two = Game.ListColumns[0][1];
        CardController ace_spade = Game.ListColumns[0][2];
        two.SetOpen(true);
        DragTo(ace_spade, Foundation(ace_spade));
        Run("tap Undo");
        Assert.Equal(ace_spade, Game.ListColumns[0].Last());
        Assert.True(two.IsOpened);
        Assert.False(Game.ListColumns[0][0].IsOpened);
    }

    [Fact]
    public void UndoOfADrawOfThreeOrFewerLeavesStockAndWasteAsBefore()
    {
        PlayerPrefs.SetInt("NumDrawCard", 3);
        Start(5);
        var stock = Game.ListQueues.ToList();
        Run("tap " + Id(stock[0]), "tap Undo");
        Assert.Equal(stock, Game.ListQueues);
        Run("tap " + Id(stock[0]));
        Assert.Equal(stock.Take(3), Game.ListQueueShowings);

        Arrange(Game.ListColumns.Select(column => column.Select(c => c.Data.Value).ToArray()).ToArray(),
            stock.Skip(3).Take(2).Select(c => c.Data.Value).ToArray(), stock.Take(3).Select(c => c.Data.Value).ToArray());
        Run("tap " + Id(stock[3]), "tap Undo");
        Assert.Equal(stock.Skip(3).Take(2), Game.ListQueues);
        Assert.Equal(stock.Take(3), Game.ListQueueShowings);
    }

    [Fact]
    public void HintLightsTheNextMoveOrTheStockAndSaysWhenNoMoveIsLeft()
    {
        Start(5);
        Run("wait 10");
        Assert.Contains(Game.ListCards, card => card.IsHinting && card.Selected.gameObject.activeSelf);

        Start(14);
        Run("tap Hint");
        Assert.True(Game.ListQueues[0].IsHinting);
        while (Game.ListQueues.Count > 0)
        {
            Run("tap " + Id(Game.ListQueues[0]));
        }
        Run("tap Hint");
        Assert.True(Game.btnRefreshQueue.Selected.gameObject.activeSelf);

        Arrange(new[] { Enumerable.Range(1, 51).ToArray(), new int[0], new int[0], new int[0], new int[0], new int[0], new int[0] }, new int[0], new[] { 0 });
        Game.ListQueueShowings.Clear();
        Run("tap Hint");
        string screen = Look();
        foreach (string text in new[] { "Can't move!", "Close", "End Game", "Undo Last Move" })
        {
            Assert.Contains("\"" + text + "\"", screen);
        }
    }

    [Fact]
    public void TimerCountsAndTheScoreLosesTwoEveryTenSecondsDownToZero()
    {
        Start(5);
        DragTo(Game.ListColumns[4].Last(), Below(Game.ListColumns[6].Last()));
        Assert.Equal("Score: 5", Game.lblScore.text);
        Run("wait 9");
        Assert.Equal("00:10", Game.lblTimer.text);
        Assert.Equal("Score: 3", Game.lblScore.text);
        Run("wait 60");
        Assert.Equal("01:10", Game.lblTimer.text);
        Assert.Equal("Score: 0", Game.lblScore.text);
    }

    static string Deal()
    {
        return string.Join("|", Game.ListColumns.Append(Game.ListQueues).Select(cards => string.Join(",", Names(cards))));
    }

    [Fact]
    public void NewGameRetriesTheSameDealOrDealsAnew()
    {
        Start(5);
        string deal = Deal();
        DragTo(Game.ListColumns[4].Last(), Below(Game.ListColumns[6].Last()));
        Run("tap " + Id(Game.ListQueues[0]), "tap NewGame");
        string screen = Look();
        foreach (string text in new[] { "Close", "Retry this game", "New game" })
        {
            Assert.Contains("\"" + text + "\"", screen);
        }
        Run("tap Action1", "wait 2", "tap Undo");
        Assert.Equal(deal, Deal());
        Assert.Equal("Move: 0", Game.lblMove.text);
        Assert.Equal("Score: 0", Game.lblScore.text);
        Assert.Empty(Game.ListQueueShowings);
        Assert.All(Game.ListColumns, column => Assert.True(column.Last().IsOpened));
        Assert.Equal(7, Game.ListCards.Count(c => c.IsOpened));

        Run("tap NewGame", "tap Action2", "wait 2");
        Assert.NotEqual(deal, Deal());
        Assert.Equal(24, Game.ListQueues.Count);
    }

    [Fact]
    public void AutoCompleteWithAutoTapMoveOffPlaysEveryCardHomeAndWins()
    {
        PlayerPrefs.SetInt("AutoTapMove", 1);
        Start(5);
        int[] empty = new int[0];
        Arrange(new[] { empty, empty, empty, empty, empty, empty, empty }, new[] { 51 }, Enumerable.Range(0, 51).ToArray());
        Run("tap " + Id(Game.ListQueues[0]), "wait 0.5");
        Assert.Contains("\"Auto complete to win\"", Look());
        Run("tap Action1", "wait 12");
        Assert.All(Game.ListGroups, group => Assert.Equal(13, group.Count));
        Assert.Contains("sound victory", Output.ToString());
        Assert.True(Game.CycleEffect.gameObject.activeSelf);
        Assert.Contains(Game.ListCards, card => card.transform.parent != Game.CardContainer.transform || card.GetComponent<TweenPosition>().worldSpace);

        Run("wait 12");
        int score = Game.Score;
        Assert.Contains("ad interstitial shown", Output.ToString());
        string screen = Look();
        Assert.Contains("ResultPopup/Score \"" + score + "\"", screen);
        Assert.Contains("ResultPopup/BestScore \"" + score + "\"", screen);
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal((int)Game.ElapsedTime, PlayerPrefs.GetInt("BestTime"));
        Run("tap Ranking", "tap Share");
        Assert.Contains("leaderboard: " + score, Output.ToString());
        Assert.Contains("share Good game!", Output.ToString());

        Run("tap Retry", "wait 2");
        Assert.DoesNotContain("ResultPopup", Look());
        Assert.Equal(24, Game.ListQueues.Count);
        Assert.All(Game.ListGroups, group => Assert.Empty(group));
    }
}
