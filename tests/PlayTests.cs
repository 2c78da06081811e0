/*
 * Play: moving, the laser, the grippers, the particle world, level end, pause and the console's
 * events (jobs 10 to 16, 20 and 21), through the start's scene and input words.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises play through the scene and input words, using the Play helpers to place the player and
/// particles.
/// </summary>
public class PlayTests : Play
{
	[Fact]
	public void SticksMoveAndTurnThePlayerAndPitchStaysInTheTunnel()
	{
		NewGame();
		Vector3 start = Player.transform.position;
		float yaw = Player.transform.eulerAngles.y;
		// Half a second of full forward stick covers more than 20. rx turns the yaw at the same
		// time.
		Run("ly=-1 rx=1 wait 0.5 ly=0 rx=0");
		Assert.True(Vector3.Distance(start, Player.transform.position) > 20);
		Assert.NotEqual(yaw, Player.transform.eulerAngles.y);
		Run("ly=-1 wait 5 ly=0");
		// Five seconds of driving still ends within 22 of the path, which is the wall plus the
		// slack on the inside of bends.
		Assert.InRange(FromThePath(Player.transform.position), 0, 22);
		Run("ry=-1 wait 1 ry=0");
		// One second of ry=-1 pitches up to -70 degrees. eulerAngles wraps this into 0..360, so it
		// reads 290.
		Assert.Equal(290, Player.transform.eulerAngles.x, 1);
		Run("ry=1 wait 1 ry=0");
		Assert.Equal(70, Player.transform.eulerAngles.x, 1);
	}

	[Fact]
	public void CrossHairFollowsTheClosestTargetButNotRedBloodCells()
	{
		NewGame();
		Rigidbody cell = Particles(PARTICLE_TAG.Protect)[0];
		Face(cell, 6);
		Run("wait 0.1");
		// A red blood cell in view never draws the cross hair.
		Assert.Null(GameObject.Find("crossHair"));
		Face(Particles(PARTICLE_TAG.DestroyHarmful)[0], 6);
		Run("wait 0.05");
		Assert.NotNull(GameObject.Find("crossHair"));
	}

	[Fact]
	public void LaserExplodesTheTargetAndTheHudCountsThePointsIn()
	{
		NewGame();
		Rigidbody enemy = Particles(PARTICLE_TAG.DestroyHarmful)[0];
		Shoot(enemy);
		Assert.False(enemy.gameObject.activeSelf);
		// Level 1 starts with 2 enemies, so one shot leaves 1.
		Assert.Equal(1, Level.harmfulCount);
		Assert.Contains("gamePoints: +100", Screen);
		Assert.Contains("1 Enemy Left", Screen);
		// The 100 points are shown at once and added to the score about a second later.
		Assert.Contains("gameScore: 100", Run("wait 1"));
		Run("wait 1");
		// The spelling is the clip's own name.
		Assert.Equal("ememyLeft", Voice.clip.name);
	}

	[Fact]
	public void LaserHitsTheNearestParticlePastOneAroundThePlayerAndStopsAtTheWall()
	{
		NewGame();
		Rigidbody near = Particles(PARTICLE_TAG.DestroyHarmful)[0], far = Particles(PARTICLE_TAG.DestroyHarmful)[1], around = Particles(PARTICLE_TAG.Bonus)[0];
		Vector3 outward = new Vector3(near.position.x, 0, near.position.z).normalized;
		// Puts the player 45 beyond the enemy, outward from the tunnel's centre, facing in. The
		// laser sounds, but the enemy outside the wall survives.
		Player.transform.position = near.position + outward * 45;
		Player.transform.rotation = Quaternion.LookRotation(-outward);
		Run("r1");
		Assert.Equal((true, true), (near.gameObject.activeSelf, Move.laserGun.audio.isPlaying));
		Assert.Null(GameObject.Find("crossHair"));

		Face(near);
		// Places the second enemy 10 further along the aim and the bonus on the player. Only the
		// near enemy goes, so the hit skips the particle around the player and takes the nearest
		// one beyond it.
		far.position = near.position + Player.transform.forward * 10;
		around.position = Player.transform.position;
		Run("r1");
		Assert.Equal((false, true, true), (near.gameObject.activeSelf, far.gameObject.activeSelf, around.gameObject.activeSelf));
	}

	[Fact]
	public void BoosterSpeedsAnEnemyOncePerMeeting()
	{
		NewGame();
		Rigidbody enemy = Particles(PARTICLE_TAG.DestroyHarmful)[0];
		GameObject booster = ((ParticleBooster)UnityEngine.Object.FindObjectsOfType(typeof(ParticleBooster))[0]).gameObject;
		// Lets the level's opening settle before speeds are measured.
		Run("wait 2.5");
		// Moving the enemy 100 above the booster takes it out of range, which ends a meeting.
		enemy.position = booster.transform.position + new Vector3(0, 100, 0);
		Program.Frames(1);
		float cruising = enemy.velocity.magnitude;
		for (int meeting = 1; meeting <= 2; meeting++)
		{
			for (int frame = 0; frame < 10; frame++)
			{
				enemy.position = booster.transform.position;
				Program.Frames(1);
			}
			// Ten frames held inside the booster add 16 only once. After meeting 1 the speed is
			// cruising+16, and after meeting 2 it is cruising+32.
			Assert.Equal(cruising + meeting * 16, enemy.velocity.magnitude, 1);
			enemy.position = booster.transform.position + new Vector3(0, 100, 0);
			Program.Frames(1);
		}
	}

	[Fact]
	public void GripsStoreBonusesForARedBloodCellAndElectrocuteAnEnemyForTriplePoints()
	{
		NewGame();
		Rigidbody cell = Particles(PARTICLE_TAG.Protect)[0];
		Particles(PARTICLE_TAG.DestroyHarmful)[1].position = cell.position;
		Player.transform.position = OutOfTheFlow;
		Run("l1 wait 1");
		foreach (Rigidbody bonus in Particles(PARTICLE_TAG.BonusMultiple))
		{
			foreach (Rigidbody near in Particles(PARTICLE_TAG.Bonus).Concat(Particles(PARTICLE_TAG.DestroyOther)))
				if (Vector3.Distance(near.position, bonus.position) < 15) near.position = -OutOfTheFlow;
			Face(bonus, 6);
			// After "wait 0.1 l2 l1", the player is moved out of the flow. The 3-second wait then
			// plays out the grip's effect away from the other particles.
			Run("wait 0.1 l2 l1");
			Player.transform.position = OutOfTheFlow;
			Run("wait 3");
			Assert.False(bonus.gameObject.activeSelf);
		}
		// Two stored multiples, one red blood cell bonus and 300 points in total.
		Assert.Equal((2, 1, 300), (Level.bonusMultipleStoreCount, Level.bonusRedBloodCellCount, Level.points + Level.score));
		// The bonus adds a cell: 99 + 1 = 100.
		Assert.Equal(100, Level.totalRedBloodCellsCount);
		Assert.Equal(Level.redBloodCellsCount, Particles(PARTICLE_TAG.Protect).Length);

		Rigidbody enemy = Particles(PARTICLE_TAG.DestroyHarmful)[0];
		Face(enemy, 6);
		Run("wait 0.1 l2 l2 wait 2");
		// Gripping the enemy twice electrocutes it. The total rises from 300 to 600, that is 3 ×
		// 100.
		Assert.Equal((1, 1, 600), (Level.destroyedByCapture, Level.harmfulCount, Level.points + Level.score));
		Assert.False(enemy.gameObject.activeSelf);
	}

	[Fact]
	public void EnemiesDestroyRedBloodCellsBoostersSpeedThemAndMagnetsHoldCholesterol()
	{
		NewGame();
		Rigidbody enemy = Particles(PARTICLE_TAG.DestroyHarmful)[0], cell = Particles(PARTICLE_TAG.Protect)[0];
		enemy.position = cell.position;
		Run("wait 0.1");
		Assert.False(cell.gameObject.activeSelf);
		// Cells close to the struck one may also be lost, so one to three are accepted. The
		// remaining count is 99 less the loss.
		Assert.InRange(Level.redBloodCellsDestroyedByHarmfulCount, 1, 3);
		Assert.Equal(99 - Level.redBloodCellsDestroyedByHarmfulCount, Level.redBloodCellsCount);

		GameObject booster = ((ParticleBooster)UnityEngine.Object.FindObjectsOfType(typeof(ParticleBooster))[0]).gameObject;
		enemy.position = booster.transform.position + new Vector3(0, 100, 0);
		Program.Frames(1);
		enemy.position = booster.transform.position;
		float speed = enemy.velocity.magnitude;
		Program.Frames(1);
		Assert.True(enemy.velocity.magnitude > speed + 10);

		GameObject magnet = ((ParticleMagnet)UnityEngine.Object.FindObjectsOfType(typeof(ParticleMagnet))[0]).gameObject;
		Rigidbody cholesterol = Particles(PARTICLE_TAG.DestroyMagnet)[0];
		// Repeats entering the magnet until it locks the particle's constraints, with at most 40
		// tries.
		for (int i = 0; i < 40 && cholesterol.constraints == RigidbodyConstraints.None; i++)
		{
			cholesterol.position = magnet.transform.position + new Vector3(0, 100, 0);
			Program.Frames(1);
			cholesterol.position = magnet.transform.position;
			Program.Frames(1);
		}
		Vector3 held = cholesterol.position;
		Run("wait 0.5");
		Assert.Equal(held, cholesterol.position);

		Run("wait 20");
		// After 20 seconds every tagged particle is still within 22 of the path.
		Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Where(r => r.tag != "Untagged"), r => Assert.InRange(FromThePath(r.position), 0, 22));
	}

	[Fact]
	public void ParticlesThatLeaveTheTunnelSoonAfterSetupAreBroughtBack()
	{
		NewGame();
		Rigidbody bonus = Particles(PARTICLE_TAG.Bonus)[0];
		bonus.position = new Vector3(5000, 0, 0);
		Program.Frames(1);
		// One frame after the jump to 5000 the particle is back, within 300 of the origin.
		Assert.True(bonus.position.magnitude < 300);
	}

	[Fact]
	public void LevelEndShowsTheSummarySavesAndOGoesOnToTheNextLevel()
	{
		NewGame();
		string summary = ClearLevel();
		Assert.Contains("Enemies Destroyed", summary);
		Assert.Contains("Red Blood Cells Remaining", summary);
		Assert.Contains("HINT:", summary);
		Assert.Contains("CONTINUE", summary);
		StatisticsGame game;
		StatisticsLevel next;
		Assert.True(Storage.Load(out game));
		// The level end saves the game at level 2, not over, along with level 2's statistics.
		Assert.True(Storage.Load(out next, 2));
		Assert.Equal((2, false, 2), (game.gameLevel, game.gameOver, next.level));
		Assert.Contains("levelNumber: 2", Run("o"));
		Assert.Equal(Level.redBloodCellsCount, Particles(PARTICLE_TAG.Protect).Length);
	}

	[Fact]
	public void UOnTheLevelSummaryPausesToTheMainMenu()
	{
		NewGame();
		ClearLevel();
		// "u" on the summary goes to the main menu, where Resume now names level 2.
		Assert.Contains("> Resume Game (Level 2)", Run("u"));
	}

	[Fact]
	public void FinishingTheLastFreeLevelUnpaidEndsTheGameWithTheUnlockPrompt()
	{
		// The saved game and level records make "o o" resume at level 5, the last free level.
		StatisticsGame game = new StatisticsGame { gameLevel = 5, crc = 5 };
		Storage.Save(game);
		Storage.Save(new StatisticsLevel { level = 5, crc = 5, redBloodCellsCount = 99, totalRedBloodCellsCount = 99 });
		Assert.Contains("levelNumber: 5", Run("o o"));
		string summary = ClearLevel();
		Assert.Contains("Game Over", summary);
		Assert.Contains("completed all FREE levels", summary);
		Assert.Contains("Unlock the Full Game", summary);
		Assert.Contains("MAIN MENU", summary);
		Assert.Contains("> New Game", Run("o"));
	}

	[Fact]
	public void MenuPausesThePlayAndResumeGameGoesOn()
	{
		NewGame();
		Run("wait 0.5");
		Vector3 enemy = Particles(PARTICLE_TAG.DestroyHarmful)[0].position;
		Assert.Contains("> Resume Game", Run("menu"));
		Run("wait 1");
		// While the menu is open, a full second passes with the enemy not moving.
		Assert.Equal(enemy, Particles(PARTICLE_TAG.DestroyHarmful)[0].position);
		Assert.Contains("levelNumber: 1", Run("o wait 0.5"));
		Assert.NotEqual(enemy, Particles(PARTICLE_TAG.DestroyHarmful)[0].position);
	}

	[Fact]
	public void ConsoleEventsReachPlayerMove()
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		// The finally block restores the console even if Run throws.
		try { Run("menu pause resume"); }
		finally { Console.SetOut(console); }
		Assert.Contains("OuyaMenuButtonUp", log.ToString());
		Assert.Contains("OuyaMenuAppearing", log.ToString());
		Assert.Contains("OuyaOnPause", log.ToString());
		Assert.Contains("OuyaOnResume", log.ToString());
	}

	[Fact]
	public void ParticleTexturesAreFoundByNameParsedAndShuffled()
	{
		// Texture names carry their scales after "--": "1_2-2_1" parses to (1,2) and (2,1).
		Assert.Equal("green__bacterium--1_2-2_1", ParticleTextures.Find("green__bacterium--1_2-2_1").name);
		Assert.Null(ParticleTextures.Find("missing"));
		Assert.Equal(new[] { "greenLight_yellow__chain--1_1-1_2", "green__bacterium--1_2-2_1" }, ParticleTextures.StartsWith("green").Select(t => t.name).Distinct().OrderBy(n => n, StringComparer.Ordinal));
		Assert.DoesNotContain(ParticleTextures.NotContain("red", "blue"), t => t.name.Contains("red") || t.name.Contains("blue"));
		Assert.Contains(ParticleTextures.NotContain("red"), t => t.name.Contains("blue"));
		Assert.Equal(10, ParticleTextures.All().Select(t => t.name).Distinct().Count());
		Assert.Equal(new[] { new Vector2(1, 2), new Vector2(2, 1) }, ParticleTextures.ExtractScaleFromName("green__bacterium--1_2-2_1"));
		var all = ParticleTextures.All();
		var shuffled = ParticleTextures.Randomize(all);
		// The shuffle happens in place: Randomize returns the same list with the same names.
		Assert.Same(all, shuffled);
		Assert.Equal(ParticleTextures.All().Select(t => t.name).OrderBy(n => n), shuffled.Select(t => t.name).OrderBy(n => n));
	}
}
