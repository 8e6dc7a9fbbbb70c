/// <summary>
/// SoundManager.Play maps each value to one of its six clips.
/// </summary>
public enum SoundCode
{
  CLICK,
  SORT_CARD,
  ADD_GROUP,
  WRONG_CARD,
  START_GAME,
  VICTORY,
}
