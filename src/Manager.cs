public class Manager {

	// The game's level count: Timer gates the levels from 20 on.
	public const int NUM_LEVELS = 40;
}
