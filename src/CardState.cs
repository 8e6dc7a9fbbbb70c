/// <summary>
/// Where a card lies: in a column, in the stock, face up on the waste, or on a foundation.
/// </summary>
public enum CardState
{
  InColumn,
  InQueue,
  ShowInQueue,
  InGroup,
}
