/*
 * Checks the opening deal, turning the stock, recycling the waste and dragging cards between
 * columns, reading game state from Game lists and labels and sounds from Output. Each test deals
 * with Start and acts through Run or DragTo.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewDealHasSevenColumnsAndTheStockAndStartsPlayAfterTheDeal()
    {
        Start(5);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, Game.ListColumns.Select(column => column.Count));
        foreach (var column in Game.ListColumns)
        {
            // Only the last card of each column starts face up.
            Assert.Equal(column.Select((card, row) => row == column.Count - 1), column.Select(card => card.IsOpened));
        }
        Assert.Equal(24, Game.ListQueues.Count);
        // 28 column cards plus 24 stock cards make 52 distinct cards, so no card is dealt twice.
        Assert.Equal(52, Game.ListColumns.SelectMany(column => column).Concat(Game.ListQueues).Distinct().Count());
        Assert.Equal("Move: 0", Game.lblMove.text);
        Assert.Equal("Score: 0", Game.lblScore.text);
        string output = Output.ToString();
        // The start sound has to come after the last dealing sound.
        Assert.True(output.LastIndexOf("sound sort_card") < output.IndexOf("sound start_game"));
    }

    [Fact]
    public void TappingTheStockTurnsOneCardOrThreeWithDrawThree()
    {
        Start(5);
        CardController top = Game.ListQueues[0];
        Run("tap " + Id(top));
        Assert.Equal(new[] { top }, Game.ListQueueShowings);
        Assert.Equal(23, Game.ListQueues.Count);
        Assert.Equal("Move: 1", Game.lblMove.text);

        // The saved draw count is set before the new deal reads it.
        PlayerPrefs.SetInt("NumDrawCard", 3);
        Start(5);
        var first_three = Game.ListQueues.Take(3).ToList();
        Run("tap " + Id(first_three[0]));
        Assert.Equal(first_three, Game.ListQueueShowings);
        // The third card turned has to appear on screen.
        Assert.Contains(first_three[2].Data.Name, Look());
    }

    [Fact]
    public void RefreshTurnsTheWasteBackIntoTheStockInOrder()
    {
        Start(5);
        var stock = Game.ListQueues.ToList();
        // The refresh control shows only once the stock is empty.
        Assert.DoesNotContain("RefreshQueue", Look());
        while (Game.ListQueues.Count > 0)
        {
            Run("tap " + Id(Game.ListQueues[0]));
        }
        // Cards land in the waste in the order they left the stock.
        Assert.Equal(stock, Game.ListQueueShowings);
        Run("tap RefreshQueue");
        Assert.Equal(stock, Game.ListQueues);
        Assert.Empty(Game.ListQueueShowings);
        // 24 stock taps plus one refresh make 25 moves.
        Assert.Equal("Move: 25", Game.lblMove.text);
    }

    [Fact]
    public void DraggingOntoAColumnMovesTheStackScoresAndTurnsUpTheBareCard()
    {
        Start(5);
        var columns = Game.ListColumns;
        CardController card = columns[4].Last();
        // Index 3 is the face-down card that the dragged card covered.
        CardController bare = columns[4][3];
        DragTo(card, Below(columns[6].Last()));
        Assert.Equal(card, columns[6].Last());
        Assert.True(bare.IsOpened);
        Assert.Equal("Score: 5", Game.lblScore.text);

        // Index 6 is the card that was last in column 6 before the drop, so dragging it carries
        // the dropped card along.
        CardController stack_top = columns[6][6];
        DragTo(stack_top, Below(columns[2].Last()));
        // Column 2 began with 3 cards, so the two moved cards follow them.
        Assert.Equal(new[] { stack_top, card }, columns[2].Skip(3));
        Assert.Equal("Score: 15", Game.lblScore.text);
        // Column 2 sits at x = -102.5, and the card's y works out to 330 - 80 - 45 = 205.
        Assert.Equal(new Vector3(-102.5f, 330 - 40 * 2 - 15 * 3, 0).ToString(), card.transform.localPosition.ToString());

        Output.GetStringBuilder().Clear();
        Vector3 before = columns[0].Last().transform.localPosition;
        // (0, -300) is not a legal drop, so the card goes back to where it was, the error sound
        // plays and the score holds at 15.
        DragTo(columns[0].Last(), new Vector3(0, -300, 0));
        Assert.Single(columns[0]);
        Assert.Equal(before.ToString(), columns[0].Last().transform.localPosition.ToString());
        Assert.Contains("sound wrong_card", Output.ToString());
        Assert.Equal("Score: 15", Game.lblScore.text);
    }
}
