/// <summary>
/// The four suits, in card value order: a card's value / 13 is its suit.
/// </summary>
public enum SuitCode
{
  Club,
  Diamond,
  Heart,
  Spade,
}
