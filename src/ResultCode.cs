/// <summary>
/// Four results, Continue (0) through Win (3), in declaration order.
/// </summary>
public enum ResultCode
{
  Continue,
  AllOpened,
  CantMove,
  Win,
}
