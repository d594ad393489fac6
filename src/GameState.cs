// The match's state: the menu and the match run in None.
public enum GameState {
	None,
	GameWin,
	GameLoose
}
