/// <summary>
/// The match phases; GameManager.currentState holds one, and the shown scripts branch on it.
/// </summary>
public enum GameState { Countdown, Gamestart, Alive, Respawning, GameOver };
