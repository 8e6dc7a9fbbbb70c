/// <summary>
/// Screen tags: Scene gives HomeScreen Home and InGameScreen InGame.
/// </summary>
public enum ScreenID
{
  Home,
  InGame,
}
