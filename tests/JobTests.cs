// One test a job of the game's scripts, then the rules they rest on. Each builds the example's scene and runs frames
// through the engine stand-in's Engine.Step, as the engine runs the scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share the static state of SpawnerManager, GameManager, Time and Engine, so the
/// constructor resets it before every test and the assembly attribute stops tests from running in
/// parallel.
/// </summary>
public class JobTests
{
	readonly Spawner1 spawner;

	public JobTests()
	{
		// Clear must come before BuildScene, because clearing afterwards would drop the objects
		// just built.
		Engine.Clear();
		SpawnerManager.WAVE = 1;
		SpawnerManager.ENEMIES_TO_BEKILLED = 9;
		SpawnerManager.ENEMIES_KILLED = SpawnerManager.ENEMIES_GENERATED = 0;
		SpawnerManager.GENERATE_FIRST = SpawnerManager.LEVEL_CLEARED = SpawnerManager.GAME_PAUSED = SpawnerManager.GAMEOVER = false;
		GameManager.PlayerScore = 0;
		spawner = Program.BuildScene();
	}

	/// <summary>
	/// With the default 0.25 s, four frames make one second of Time.time while timeScale is 1.
	/// </summary>
	static void Steps(int frames, float deltaTime = 0.25f)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step(deltaTime);
		}
	}

	/// <summary>
	/// Destroy takes an object out of Engine.objects, so Live lists only live copies. The sorting
	/// makes the scene's order irrelevant, and a duplicate stays in the list twice.
	/// </summary>
	static string[] Live(string tag) => GameObject.FindGameObjectsWithTag(tag).Select(o => o.name + " " + o.transform.position).OrderBy(s => s).ToArray();

	/// <summary>
	/// Builds the same strings for copies. For example, number 1 with Enemy and instPoint gives
	/// Enemy1(Clone) at instPoint1, which is (-9.0, 0.0, 20.0).
	/// </summary>
	string[] Expected(string template, string point, IEnumerable<int> numbers) => numbers.Select(n => template + n + "(Clone) " + ((Transform)typeof(Spawner1).GetField(point + n).GetValue(spawner)).position).OrderBy(s => s).ToArray();

	/// <summary>
	/// First throws when no copy of that name is active.
	/// </summary>
	static GameObject Named(string name) => GameObject.FindGameObjectsWithTag(name.StartsWith("Enemy") ? "Enemy" : "Police").First(o => o.name == name + "(Clone)");

	/// <summary>
	/// The MuzzleFlash template is switched off, so only its copies are counted.
	/// </summary>
	static int Flashes => GameObject.FindGameObjectsWithTag("Flash").Length;

	// Spawns wave 1's officers and gives Police1's copy to the test before its own first frame.
	static PoliceAI Officer()
	{
		// Copies made during a Step are not in that Step's snapshot of Engine.objects.
		Steps(1);
		return Named("Police1").GetComponent<PoliceAI>();
	}

	/// <summary>
	/// Each row gives the wave, the enemy and police numbers expected live after one frame, and
	/// ENEMIES_GENERATED.
	/// </summary>
	[Theory]
	[InlineData(0, new int[0], new int[0], 0)]
	[InlineData(1, new[] { 1, 2 }, new[] { 1, 3 }, 2)]
	[InlineData(2, new[] { 7, 2, 6 }, new[] { 1, 2, 3 }, 3)]
	[InlineData(3, new[] { 3, 10, 8, 9 }, new[] { 1, 4, 5 }, 4)]
	[InlineData(4, new[] { 3, 1, 7, 2, 8 }, new[] { 1, 3, 4, 6 }, 5)]
	[InlineData(5, new[] { 3, 1, 7, 2, 8, 9, 6 }, new[] { 1, 2, 3, 4, 5, 6 }, 7)]
	public void StartSpawnsTheOpeningSetOfTheWave(int wave, int[] enemies, int[] police, int generated)
	{
		SpawnerManager.WAVE = wave;
		Steps(1);
		Assert.Equal(Expected("Enemy", "instPoint", enemies), Live("Enemy"));
		Assert.Equal(Expected("Police", "PPoint", police), Live("Police"));
		Assert.Equal(generated, SpawnerManager.ENEMIES_GENERATED);
	}

	[Fact]
	public void TopUpRefillsTheFirstEmptySlotAtItsOwnPointOneAFrameUpToTheTarget()
	{
		SpawnerManager.WAVE = 4;
		SpawnerManager.ENEMIES_TO_BEKILLED = 6;
		Steps(1);
		// Wave 4 opens with five enemies. After two kills, two frames bring back only Enemy1,
		// because one refill makes six and reaches the target.
		GameObject.Destroy(Named("Enemy1"));
		GameObject.Destroy(Named("Enemy8"));
		Steps(2);
		Assert.Equal(Expected("Enemy", "instPoint", new[] { 3, 1, 7, 2 }), Live("Enemy"));
		Assert.Equal(6, SpawnerManager.ENEMIES_GENERATED);
		// Raising the target lets the next empty slot, Enemy8, be refilled at instPoint8.
		SpawnerManager.ENEMIES_TO_BEKILLED = 7;
		Steps(1);
		Assert.Equal(Expected("Enemy", "instPoint", new[] { 3, 1, 7, 2, 8 }), Live("Enemy"));
		Assert.Equal(7, SpawnerManager.ENEMIES_GENERATED);
	}

	[Fact]
	public void WaveOneNeverTopsUp()
	{
		Steps(1);
		GameObject.Destroy(Named("Enemy1"));
		Steps(3);
		Assert.Equal(Expected("Enemy", "instPoint", new[] { 2 }), Live("Enemy"));
		// Wave 1 generated two enemies, and the count stays at 2 even though the target is 9.
		Assert.Equal(2, SpawnerManager.ENEMIES_GENERATED);
	}

	[Fact]
	public void TheWaveClearsOnlyWhenTheKillsEqualTheTarget()
	{
		SpawnerManager.ENEMIES_TO_BEKILLED = 2;
		// Kills of 1 and 3 both differ from the target of 2, so neither clears the wave.
		foreach (int kills in new[] { 1, 3 })
		{
			SpawnerManager.ENEMIES_KILLED = kills;
			Steps(1);
			Assert.False(SpawnerManager.LEVEL_CLEARED);
			Assert.Equal(2, Live("Police").Length);
		}
		SpawnerManager.ENEMIES_KILLED = 2;
		Steps(1);
		Assert.True(SpawnerManager.LEVEL_CLEARED);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Live("Police"));
	}

	[Fact]
	public void GenerateFirstSpawnsTheOpeningSetOfTheCurrentWave()
	{
		Steps(1);
		SpawnerManager.WAVE = 2;
		// Wave 1's Enemy1 and Enemy2 are still alive, so wave 2's set adds a second copy at
		// instPoint2.
		SpawnerManager.GENERATE_FIRST = true;
		Steps(1);
		Assert.Equal(Expected("Enemy", "instPoint", new[] { 1, 2, 7, 2, 6 }), Live("Enemy"));
		// The count is 3, wave 2's set alone rather than 2 plus 3.
		Assert.Equal(3, SpawnerManager.ENEMIES_GENERATED);
		Assert.False(SpawnerManager.GENERATE_FIRST);
	}

	[Fact]
	public void AnOfficerStartsWithTheReloadClipAtHalfSpeedFacingItsPost()
	{
		PoliceAI officer = Officer();
		// As OfficersFreeze shows, the flag keeps the officer where it was copied during this
		// frame.
		SpawnerManager.GAME_PAUSED = true;
		Steps(1);
		Assert.Equal(0.5f, officer.animation[officer.ReloadAnim.name].speed);
		Assert.Equal(Quaternion.LookRotation(officer.AttackPoint.position - officer.transform.position), officer.transform.rotation);
	}

	[Fact]
	public void AnOfficerFallsAndRunsToItsPostThenAttacks()
	{
		PoliceAI officer = Officer();
		float dt = 1 / 30f, y = officer.transform.position.y, z = officer.transform.position.z;
		Steps(1, dt);
		Assert.True(officer.animation.IsPlaying("Run"));
		Assert.Equal(z + officer.moveSpeed * dt, officer.transform.position.z, 4);
		// Drops of 20·dt² and then 60·dt² in total fit a fall speed that grows by 20·dt each frame
		// before it is applied: 20, then 20 + 40.
		Assert.Equal(y - 20 * dt * dt, officer.transform.position.y, 4);
		Steps(1, dt);
		Assert.Equal(y - 60 * dt * dt, officer.transform.position.y, 4);
		// After 14 frames of 0.2 units each, the officer has covered 2.8 of the 3 units from
		// PPoint1 to AttackPoint1, inside the 0.5 margin. Its fall from y 1 has reached the floor,
		// which CharacterController.Move holds at 0.
		Steps(12, dt);
		Assert.Equal(0f, officer.transform.position.y);
		Assert.True((officer.AttackPoint.position - officer.transform.position).magnitude < 0.5f);
		Assert.True(officer.animation.IsPlaying("Attack"));
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Assert.Equal(Quaternion.LookRotation(player.position - officer.transform.position), officer.transform.rotation);
	}

	[Fact]
	public void AnOfficerAtItsPostShootsAfterTimeBetweenFireShots()
	{
		PoliceAI officer = Officer();
		// Making the post the officer's own transform puts it at its post at once.
		officer.AttackPoint = officer.transform;
		Steps(2);
		Assert.True(officer.audio.isPlaying);
		Assert.Equal(0, Flashes);
		Steps(1);
		// BuildScene set PosGo to the officer's own transform, and one of its two bullets is now
		// spent.
		Assert.Equal(officer.PosGo.position, GameObject.FindGameObjectWithTag("Flash").transform.position);
		Assert.Equal(1, officer.Bullets);
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Assert.Equal(Quaternion.LookRotation(player.position - officer.transform.position), officer.transform.rotation);
		// The flash lasts less than one frame of 0.25 s.
		Steps(1);
		Assert.Equal(0, Flashes);
	}

	[Fact]
	public void AnEmptyMagazineReloadsWithoutAFlashAndHoldsFireWhileTheReloadClipPlays()
	{
		PoliceAI officer = Officer();
		officer.AttackPoint = officer.transform;
		officer.Bullets = 0;
		Steps(3);
		Assert.Equal(0, Flashes);
		Steps(1);
		Assert.True(officer.animation.IsPlaying("Reload"));
		Assert.Equal(0.7f, officer.animation["Reload"].speed);
		Assert.Equal(20, officer.Bullets);
		// Reload lasts length / speed = 0.7 / 0.7 = 1 s of Time.time, which is four frames of 0.25
		// s without a flash.
		Steps(4);
		Assert.Equal(0, Flashes);
		Steps(1);
		Assert.Equal(1, Flashes);
	}

	[Theory]
	[InlineData("LEVEL_CLEARED")]
	[InlineData("GAME_PAUSED")]
	[InlineData("GAMEOVER")]
	public void OfficersFreeze(string flag)
	{
		PoliceAI officer = Officer();
		Vector3 position = officer.transform.position;
		// The flag is set by reflection, so one test body covers all three flags.
		typeof(SpawnerManager).GetField(flag).SetValue(null, true);
		Steps(2);
		Assert.Equal(position, officer.transform.position);
	}

	[Fact]
	public void TheWaveDialogShowsTheWaveTargetScoreAndBonus()
	{
		SetWaveDialog dialog = Program.BuildDialog();
		SpawnerManager.WAVE = 3;
		SpawnerManager.ENEMIES_TO_BEKILLED = 4;
		GameManager.PlayerScore = 100.5f;
		dialog.gameObject.SetActive(true);
		// The bonus is random, so it is read back. With a target of 4, the range is 40 to 59, and
		// the score text shows 100.5 + bonus as 100 + bonus.
		int bonus = int.Parse(dialog.bonus.text);
		Assert.InRange(bonus, 40, 59);
		Assert.Equal(100.5f + bonus, GameManager.PlayerScore);
		Assert.Equal(new[] { "Wave 3!", "4", (100 + bonus).ToString() }, new[] { dialog.wave.text, dialog.target.text, dialog.score.text });
		Assert.Equal(new[] { 57, 44, 44, 44 }, new[] { dialog.wave.fontSize, dialog.target.fontSize, dialog.score.fontSize, dialog.bonus.fontSize });
	}

	[Fact]
	public void TheBonusTakesEveryValueFromTargetTimesTenUpToTargetTimesFifteen()
	{
		SetWaveDialog dialog = Program.BuildDialog();
		SpawnerManager.ENEMIES_TO_BEKILLED = 1;
		HashSet<string> bonuses = new HashSet<string>();
		// Across 200 draws from five values, a value is missed with a chance of about (4/5)^200.
		// All the values have two digits, so sorting them as strings keeps numeric order.
		for (int i = 0; i < 200; i++)
		{
			dialog.gameObject.SetActive(true);
			bonuses.Add(dialog.bonus.text);
			dialog.gameObject.SetActive(false);
		}
		Assert.Equal(new[] { "10", "11", "12", "13", "14" }, bonuses.OrderBy(b => b));
	}

	[Fact]
	public void ClosingTheDialogRemovesItsPointOnce()
	{
		SetWaveDialog dialog = Program.BuildDialog();
		// The second round checks that closing the dialog again, once the Point is gone, leaves
		// the SetWaveDialog in place.
		for (int i = 0; i < 2; i++)
		{
			dialog.gameObject.SetActive(true);
			dialog.gameObject.SetActive(false);
			Assert.Null(dialog.GetComponent<Point>());
			Assert.NotNull(dialog.GetComponent<SetWaveDialog>());
		}
	}
}
