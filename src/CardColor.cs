/// <summary>
/// Diamond and Heart are Red (0), Club and Spade Black (1).
/// </summary>
public enum CardColor
{
  Red,
  Black,
}
