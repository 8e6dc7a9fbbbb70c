/// <summary>
/// A column that can take a dropped card, and its distance in x from the drop.
/// </summary>
public class ValidColumnData
{
  public int ColumnIndex { get; set; }
  public float Distance { get; set; }
}
