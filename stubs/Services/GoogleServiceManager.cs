// Stand-in for Google Play Games' leaderboard: scores are kept on a local board, printed best
// first. The Google.Developers namespace, which three scripts import, is declared empty.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Google.Developers
{
}

public class GoogleServiceManager : MonoBehaviour
{
    public static GoogleServiceManager Instance { get; set; }
    readonly List<int> board = new List<int>();

    void Awake()
    {
        Instance = this;
    }

    public void SetScore(int score)
    {
        board.Add(score);
    }

    public void ShowLeaderBoard()
    {
        Console.WriteLine("leaderboard: {0}", string.Join(", ", board.OrderByDescending(score => score)));
    }
}
