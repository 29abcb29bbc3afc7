// The start of the game's scripts. No engine loads them here, so this program does the engine's part and the
// player's: it builds the scene in code as the editor would, steps frames through the stand-in's Engine, kills an
// enemy a second and presses the wave dialog's button.
// Usage: dotnet run --project example -- FIRST_WAVE TARGET [TARGET ...], a target for the first wave and each after.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		BuildScene();
		SetWaveDialog dialog = BuildDialog();
		SpawnerManager.WAVE = int.Parse(args[0]);
		for (int next = 1; next < args.Length; next++)
		{
			SpawnerManager.ENEMIES_TO_BEKILLED = int.Parse(args[next]);
			for (int frame = 1; !SpawnerManager.LEVEL_CLEARED; frame++)
			{
				if (frame > 60 * 30)
				{
					Console.WriteLine("wave " + SpawnerManager.WAVE + " not cleared within a minute");
					return;
				}
				Engine.Step(1 / 30f);
				if (frame % 30 == 0)
				{
					Kill();
				}
			}
			Console.WriteLine("wave " + SpawnerManager.WAVE + " cleared, killed " + SpawnerManager.ENEMIES_KILLED + ": timeScale " + Time.timeScale + ", officers left " + GameObject.FindGameObjectsWithTag("Police").Length);
			dialog.gameObject.SetActive(true);
			Console.WriteLine("dialog: " + string.Join(" | ", new[] { dialog.wave, dialog.target, dialog.score, dialog.bonus }.Select(t => t.text + " (size " + t.fontSize + ")")) + ", PlayerScore " + GameManager.PlayerScore);
			dialog.gameObject.SetActive(false);
			Console.WriteLine("dialog closed, Point still there: " + (dialog.GetComponent<Point>() != null));
			// The dialog's button: on to the next wave.
			SpawnerManager.WAVE++;
			SpawnerManager.ENEMIES_KILLED = 0;
			SpawnerManager.LEVEL_CLEARED = false;
			Time.timeScale = 1;
			SpawnerManager.GENERATE_FIRST = true;
		}
	}

	// One line tells the state of the wave, then the player kills the first live enemy.
	static void Kill()
	{
		GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
		Console.WriteLine($"{Time.time:F1}s wave {SpawnerManager.WAVE} killed {SpawnerManager.ENEMIES_KILLED}/{SpawnerManager.ENEMIES_TO_BEKILLED} generated {SpawnerManager.ENEMIES_GENERATED}"
			+ string.Concat(GameObject.FindGameObjectsWithTag("Enemy").Select(o => " | " + o.name + " " + o.transform.position))
			+ string.Concat(GameObject.FindGameObjectsWithTag("Police").Select(o => " | " + o.name + " " + o.transform.position + " bullets " + o.GetComponent<PoliceAI>().Bullets))
			+ (enemy != null ? " -> the player kills " + enemy.name : string.Empty));
		if (enemy != null)
		{
			GameObject.Destroy(enemy);
			SpawnerManager.ENEMIES_KILLED++;
		}
	}

	// The scene as the editor would make it: the player, the enemy and police templates (switched off) with their
	// points, and the spawner with its numbered fields filled in. The tests build theirs here too.
	public static Spawner1 BuildScene()
	{
		new GameObject("Player").tag = "Player";
		GameObject flash = Template("MuzzleFlash", "Flash");
		Spawner1 spawner = new GameObject("Spawner").AddComponent<Spawner1>();
		foreach (int n in new[] { 1, 2, 3, 4, 6, 7, 8, 9, 10 })
		{
			Set(spawner, "Enemy" + n, Template("Enemy" + n, "Enemy"));
			Set(spawner, "instPoint" + n, Place("instPoint" + n, n * 2 - 11, 0, 20));
		}
		for (int n = 1; n <= 6; n++)
		{
			GameObject police = Template("Police" + n, "Police");
			Animation animation = police.AddComponent<Animation>();
			police.AddComponent<AudioSource>();
			police.AddComponent<CharacterController>();
			PoliceAI officer = police.AddComponent<PoliceAI>();
			officer.root = officer.PosGo = police.transform;
			officer.AttackPoint = Place("AttackPoint" + n, n * 3 - 10, 0, 3);
			officer.tagname = "Player";
			officer.moveSpeed = 6f;
			officer.muzleFlash = flash;
			officer.Bullets = 2;
			officer.timeBetweenFireShots = 0.25f;
			officer.RunAnim = Clip(animation, "Run", 0.5f);
			officer.AttackAnim = Clip(animation, "Attack", 0.25f);
			officer.ReloadAnim = Clip(animation, "Reload", 0.7f);
			Set(spawner, "Police" + n, police);
			Set(spawner, "PPoint" + n, Place("PPoint" + n, n * 3 - 10, 1, 0));
		}
		return spawner;
	}

	// The wave dialog, switched off, with its four texts and a Point.
	public static SetWaveDialog BuildDialog()
	{
		GameObject gameObject = new GameObject("WaveDialog");
		gameObject.SetActive(false);
		SetWaveDialog dialog = gameObject.AddComponent<SetWaveDialog>();
		dialog.target = gameObject.AddComponent<Text>();
		dialog.wave = gameObject.AddComponent<Text>();
		dialog.bonus = gameObject.AddComponent<Text>();
		dialog.score = gameObject.AddComponent<Text>();
		gameObject.AddComponent<Point>();
		return dialog;
	}

	static GameObject Template(string name, string tag)
	{
		GameObject template = new GameObject(name);
		template.tag = tag;
		template.SetActive(false);
		return template;
	}

	static Transform Place(string name, float x, float y, float z)
	{
		Transform place = new GameObject(name).transform;
		place.position = new Vector3(x, y, z);
		return place;
	}

	static AnimationClip Clip(Animation animation, string name, float length)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		animation.AddClip(clip, name);
		return clip;
	}

	static void Set(Spawner1 spawner, string field, object value) => typeof(Spawner1).GetField(field).SetValue(spawner, value);
}
