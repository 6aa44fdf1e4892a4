/// The screens of a round: the menu, the game itself, paused for an ad, and over
public enum GameState {Menu, Game, Pause, Over}
