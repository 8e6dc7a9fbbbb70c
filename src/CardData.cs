/// <summary>
/// Value 0-51 encodes suit value/13 and rank value%13; for example, 40 gives suit 3 and rank 1.
/// </summary>
public class CardData
{
  public CardData(int value)
  {
    Value = value;
    Rank = value % 13;
    Suit = (SuitCode)(value / 13);
  }

  // kiểu dữ liệu
  public int Value { get; set; }
  public int Rank { get; set; }
  public SuitCode Suit { get; set; }

  public CardColor Color {
    get {
      // Diamond and Heart are red and every other suit black.
      return Suit == SuitCode.Diamond || Suit == SuitCode.Heart ? CardColor.Red : CardColor.Black;
    }
  }

  // hỗ trợ hiển thị
  public string Name {
    get {
      return string.Format("{0}_{1}", ConfigManager.Instance.ListRankNames[Rank], ConfigManager.Instance.ListSuitNames[(int)Suit]);
    }
  }
}
