/// <summary>
/// Holds the player's score in one static field, which the wave dialog raises by its bonus.
/// </summary>
public class GameManager
{
	public static float PlayerScore;
}
