using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds host/'s scene on a known deal, with fresh settings in a file of its own, and collects
/// what the game prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "solitaire-test-prefs.txt");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        PlayerPrefs.DeleteAll();
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static InGameScreen Game
    {
        get { return InGameScreen.Instance; }
    }

    protected void Start(int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        Scene.Build();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Execute(line);
        }
    }

    protected static string Id(Component component)
    {
        return "#" + component.gameObject.GetInstanceID();
    }

    protected static void DragTo(CardController card, Vector3 target)
    {
        Run(string.Format("drag {0} {1} {2}", Id(card), target.x, target.y));
    }

    protected static Vector3 Below(CardController card)
    {
        return card.transform.position + new Vector3(0, -40, 0);
    }

    protected static Vector3 Foundation(CardController card)
    {
        return Game.ListGroupContainers[(int)card.Data.Suit].transform.position;
    }

    /// <summary>
    /// The screen as look prints it, from a fresh capture.
    /// </summary>
    protected string Look()
    {
        Output.GetStringBuilder().Clear();
        Commands.Look();
        return Output.ToString();
    }

    /// <summary>
    /// Lays out a position with the game's own members: columns (only each last card face up), the
    /// stock and the waste, all by card value.
    /// </summary>
    protected static void Arrange(int[][] columns, int[] stock, int[] waste)
    {
        Game.ListColumns = columns.Select(values => values.Select(Game.GetCardByValue).ToList()).ToList();
        foreach (var column in Game.ListColumns)
        {
            column.ForEach(card => card.SetOpen(card == column.Last()));
        }
        for (int i = 0; i < columns.Length; i++)
        {
            Game.ListColumns[i].ForEach(card => card.SetColumn(i, Game.ListColumns[i].IndexOf(card)));
        }
        Game.ListQueues = stock.Select(Game.GetCardByValue).ToList();
        Game.ListQueueShowings = waste.Select(Game.GetCardByValue).ToList();
        Game.SetHand(Game.IsRightHand);
        Commands.Wait(0.5f);
    }

    protected static string[] Names(System.Collections.Generic.IEnumerable<CardController> cards)
    {
        return cards.Select(card => card.Data.Name).ToArray();
    }
}
