/*
 * When the dialog is enabled, it adds a random bonus to GameManager.PlayerScore and fills the
 * wave, target, score and bonus texts, with font sizes scaled to screen width. When disabled, it
 * removes a Point component from its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetWaveDialog : MonoBehaviour 
{
	public Text target,wave,bonus,score;

	//Show Dialog
	void OnEnable()
	{
		// Reward the player for completing the level with some bonus score.
		int bonuspoints=Random.Range(SpawnerManager.ENEMIES_TO_BEKILLED*10,SpawnerManager.ENEMIES_TO_BEKILLED*15);
		// The integer Random.Range excludes its maximum, so with 8 enemies the bonus is 80 to 119.
		GameManager.PlayerScore+=bonuspoints;
		
		// On a 1280-pixel-wide screen this gives 44 for three fields and 57 for the wave title.
		int fontsize =(int)(Screen.width * 0.035f);
		target.fontSize=score.fontSize=bonus.fontSize=fontsize;
		wave.fontSize=(int)(Screen.width * 0.045f);
		wave.text="Wave "+SpawnerManager.WAVE+"!";
		target.text=string.Empty+SpawnerManager.ENEMIES_TO_BEKILLED;
		// The score is cast to int, so any fraction is dropped from the display.
		score.text=string.Empty+(int)GameManager.PlayerScore;
		bonus.text=string.Empty+bonuspoints;
	}

	void OnDisable()
	{
		Destroy( gameObject.GetComponent<Point>());
	}

	string getMessage()
	{
		// Random.Range(0,6) yields 0 to 5, one for each message.
		int x = Random.Range (0,6);
		switch(x)
		{
		case(0):return "Your City is under attack, Save you city and be a Hero!";
		case(1):return "Nice Work Commander, we need further help to get them down!";
		case(2):return "Great Soldier, You can clean the city from these freeks!";
		case(3):return "Bingo you are bang on target, Hit them hard!";
		case(4):return "Great Soldier, You can clean the city from these freeks!";
		case(5):return "Yor Swat Police Needs More Help, Give them cover!";
		}
		return string.Empty;
	}
}
