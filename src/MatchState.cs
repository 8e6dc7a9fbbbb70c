/// <summary>
/// A new screen starts in None, so input and time wait until the deal is done.
/// </summary>
public enum MatchState
{
  None,
  Playing,
  Finished,
}
