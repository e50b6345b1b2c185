/// <summary>
/// The scene starts GameManager in ManinManu; InGame is the other state.
/// </summary>
public enum GameStates
{
    InGame,
    ManinManu
}
