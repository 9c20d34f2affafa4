/// <summary>
/// The screens the game moves between; GameManager shows the UI of the current one.
/// </summary>
public enum GameState
{
    Title,
    Gaming,
    Paused,
    GameOver
}
