using System.Collections.Generic;

/// <summary>
/// The last move, kept for undo: the values of the cards moved, the state they were moved from and
/// a datum of that state (the source column for a column move, with whether the card under the
/// moved cards was already face up).
/// </summary>
public class CardActionData
{
  public List<int> ListCardValues { get; set; } = new List<int>();
  public CardState State { get; set; }
  public int Data { get; set; }
  public bool IsBelowOpened { get; set; }
}
