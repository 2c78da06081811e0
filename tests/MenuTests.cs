/*
 * The start and the menus, through the start's scene and input words (jobs 1 to 9).
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the start scene and menus with input words and checks the text on screen.
/// </summary>
public class MenuTests : Play
{
	[Fact]
	public void StartShowsHowToPlayWithHeartbeatTitleAndTunnel()
	{
		Assert.Contains("How to Play", Screen);
		Assert.Contains("Fire Laser", Screen);
		Assert.True(Player.audio.isPlaying);
		Assert.Equal(("bioBotTitle", true), (Voice.clip.name, Voice.isPlaying));
		// The tunnel's path has 8 vertices. The player starts on the first one, (196, 0, 0).
		tunnelPathExtrusion tunnel = (tunnelPathExtrusion)UnityEngine.Object.FindObjectsOfType(typeof(tunnelPathExtrusion))[0];
		Assert.Equal(8, tunnel.GetTunnelVerticeCount());
		Assert.Equal(new Vector3(196, 0, 0), tunnel.GetTunnelVertice(0));
		Assert.Equal(Player.transform.position, tunnel.GetTunnelVertice(0));
	}

	[Fact]
	public void HowToPlayLeadsToTheMainMenuFocusedOnResume()
	{
		// On How to Play, "a" opens the main menu with focus on Resume Game.
		Assert.Contains("> Resume Game", Run("a"));
		Assert.Contains("Play 5 FREE Levels", Screen);
	}

	[Fact]
	public void MainMenuFocusFollowsDpadAndStickAndTitleShowsSavedGame()
	{
		Assert.Contains("> Options", Run("o down"));
		// From Options, pushing the stick with ly=1 moves the focus to How to Play. After ly=0
		// releases it, ly=-1 moves the focus back to Options.
		Assert.Contains("> How to Play", Run("ly=1"));
		Assert.Contains("> Options", Run("ly=0 ly=-1"));

		Storage.Save(new StatisticsGame { gameLevel = 3, gameHighScore = 1200 });
		// Restarting rebuilds the scene, so the title reads the statistics saved just above.
		Program.Start();
		string menu = Run("o");
		Assert.Contains("High Score:  1200", menu);
		Assert.Contains("> Resume Game (Level 3)", menu);

		// A saved game marked as over offers New Game in place of Resume.
		Storage.Save(new StatisticsGame { gameLevel = 3, gameOver = true });
		Program.Start();
		Assert.Contains("> New Game", Run("o"));
	}

	[Fact]
	public void BuyMenuListsProductsAndAPurchaseAttemptLeavesTheGameUnpaid()
	{
		string buy = Run("o up up o");
		Assert.Contains("> Full Game 2.99", buy);
		Assert.Contains("Full Game and Thanks 4.99", buy);
		// "o" on the focused Full Game entry records one attempt for "full_game" and returns to
		// the main menu. The game still counts as unpaid.
		Assert.Contains("> Resume Game", Run("o"));
		Assert.Equal(new[] { "full_game" }, OuyaGameObject.Singleton.purchaseAttempts);
		Assert.False(OuyaGameObject.Singleton.FullGamePurchased());
		Assert.Contains("Play 5 FREE Levels", Screen);
		// Reopening the buy menu and backing out with "a" leaves the focus on Unlock FULL Game.
		Assert.Contains("> Unlock FULL Game", Run("up up o a"));
	}

	[Fact]
	public void APaidGameHidesTheUnlockEntry()
	{
		// Sets the private paid flag directly. Without the unlock entry, two ups from Resume land
		// on New Game.
		typeof(OuyaGameObject).GetField("purchased", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(OuyaGameObject.Singleton, true);
		string menu = Run("o up up");
		Assert.Contains("Main Menu", menu);
		Assert.DoesNotContain("Unlock FULL Game", menu);
		Assert.Contains("> New Game", menu);
	}

	[Fact]
	public void BuyMenuWithoutProductsSaysWhyAndAReturns()
	{
		// With no products, the buy menu says it is fetching them. Once there is also no
		// connection, "o" asks for the Internet instead.
		OuyaGameObject.Singleton.products.Clear();
		Assert.Contains("Getting Product List...", Run("o up up o"));
		OuyaGameObject.Singleton.haveInternetConnection = false;
		Assert.Contains("Please connect to the Internet", Run("o"));
		Assert.Contains("Play 5 FREE Levels", Run("a"));
	}

	[Fact]
	public void NewGameStartsLevelOneWithItsParticlesAndHud()
	{
		// A new level 1 has 99 red blood cells, 2 enemies, one magnet and one booster, and nothing
		// is left over from the GUI.
		string screen = NewGame();
		Assert.Contains("levelNumber: 1", screen);
		Assert.Contains("redBloodCellCount: 99", screen);
		Assert.Contains("gameScore: 0", screen);
		Assert.Equal("destroyHarmful", Voice.clip.name);
		Assert.Equal(99, Particles(PARTICLE_TAG.Protect).Length);
		Assert.Equal(2, Particles(PARTICLE_TAG.DestroyHarmful).Length);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ParticleMagnet)));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ParticleBooster)));
		Assert.Empty(GUI.Recorded());
	}

	[Fact]
	public void ResumeGameAfterARestartGoesOnWithTheSavedLevel()
	{
		NewGame();
		Program.Start();
		// The first "o" leaves How to Play and the second resumes the saved level 1.
		string screen = Run("o o");
		Assert.Contains("levelNumber: 1", screen);
		Assert.Equal(99, Particles(PARTICLE_TAG.Protect).Length);
	}

	[Fact]
	public void OptionsChangeToggleAndSaveThroughTheListeners()
	{
		Run("o down o down right");
		// Pushing lx right while the volume item is focused raises it to 5.50.
		Assert.Contains("Heartbeat Volume  5.50", Run("lx=1 lx=0"));
		// Two downs reach the invert toggle and "o" turns it OFF.
		Assert.Contains("[ ] OFF", Run("down down o"));
		// "a" leaves Options, and that saves the settings file and tells the listeners.
		Run("a");
		Settings saved;
		Assert.True(File.Exists(Path.Combine(data, "Default_Settings.srl")));
		Assert.True(Storage.Load(out saved));
		Assert.Equal((5.5f, false), (saved.soundVolume, saved.invertLeftYAxis));
		// The heartbeat source plays at a tenth of the setting: 5.5 gives 0.55.
		Assert.Equal(0.55f, Player.audio.volume, 3);
		// With invert OFF, the left stick's Y factor is 1.
		Assert.Equal(1, PlayerInput.lStickInvertY);
	}

	[Fact]
	public void CreditsShowThePurchaseCodeWhenOneIsStored()
	{
		string credits = Run("o down down down o");
		Assert.Contains("Sam Rivera", credits);
		Assert.DoesNotContain("PURCHASE CODE", credits);
		Information.putGameData("UserPurchaseReceipt", "R-42");
		// The receipt is stored after Credits opened. It appears after 0.1 seconds, so Credits
		// reads it again while it is open.
		Assert.Contains("PURCHASE CODE: R-42", Run("wait 0.1"));
		// Backing out returns the focus to Credits.
		Assert.Contains("> Credits", Run("a"));
	}

	[Fact]
	public void YOnTheMainMenuQuits()
	{
		Run("o y");
		Assert.True(Application.QuitRequested);
	}
}
