/// <summary>
/// The states the game moves through. Menu comes first: it is the state the game starts in.
/// </summary>
public enum GameState {
	Menu,
	Game,
	Pause,
	Dead,
	Retry,
	ZombieBonus
}
