// The state of the game that the spawner, the police and the wave dialog share.
public class SpawnerManager
{
	// The game opens on wave 1.
	public static int WAVE=1;
	public static int ENEMIES_TO_BEKILLED,ENEMIES_KILLED,ENEMIES_GENERATED;
	public static bool GENERATE_FIRST,LEVEL_CLEARED,GAME_PAUSED,GAMEOVER;
}
