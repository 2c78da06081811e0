/*
 * Runs one player's session inside a blood-vessel tunnel. It loads a stored level definition and
 * the level's statistics, builds the tunnel and pools particle GameObjects, then lays them out
 * along the tunnel vertices. Each frame it moves the player from stick input, aims a crosshair and
 * handles the laser and gripper buttons. Particles move between levelParticles (prepared, not
 * placed), activeParticles (in play) and inactiveParticles (pooled for reuse). Collision,
 * fixed-update and booster callbacks feed ExplodeParticle and AddPointsAndStatisticsToLevel, which
 * update statisticsLevel. CheckEndOfLevel then opens the level menu, which saves the game and
 * next-level statistics, and pause or resume toggles time scale, HUD and menus.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Implements the OuyaSDK and GameSettings listener interfaces; Awake registers this instance and
/// OnDestroy unregisters it. The SceneLevelMenu, SceneMainMenu and PlayerInput components are
/// fetched from this same GameObject, so they must sit beside it.
/// </summary>
public class PlayerMove : MonoBehaviour, GameSettings.IGameSettingsListener, OuyaSDK.IMenuButtonUpListener, OuyaSDK.IMenuAppearingListener, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener {
	/// <summary>
	/// Rebuilt every playing frame from the left stick, so no movement carries over between frames.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;
	/// <summary>
	/// Only seeds maxDemoLevel, which EnableLevelMenu compares against the reached level when the
	/// full game is not purchased.
	/// </summary>
	private const int DEMOLEVELS = 5; // maximum levels available before buying game

	/// <summary>
	/// Explosion prefabs. ExplodeParticle picks the colour variants by matching colour words in the
	/// exploding particle's texture name, and uses explosion_red when no word matches.
	/// </summary>
	public ParticleSystem explosion_redBloodCell;
	public ParticleSystem explosion_redBloodCellDestroyed;
	public ParticleSystem explosion_red;
	public ParticleSystem explosion_green;
	public ParticleSystem explosion_greenLight;
	public ParticleSystem explosion_yellow;
	public ParticleSystem explosion_orange;
	public ParticleSystem explosion_purple;
	public ParticleSystem explosion_white;
	public ParticleSystem explosion_blue;
	public ParticleSystem explosion_blueLight;
	public ParticleSystem explosion_pink;	
	
	/// <summary>
	/// Particle prefabs. The three red blood cell prefabs hold the size groups GetLevelInformation
	/// splits the cells into. The rest are listed in allGO there, where their order must match the
	/// level creator's particleCounts array.
	/// </summary>
	public GameObject redBloodCell_1;
	public GameObject redBloodCell_2;
	public GameObject redBloodCell_3;
	public GameObject redBloodCellDestroyed;
	public GameObject whiteBloodCell;
	public GameObject cholesterol_1;
	public GameObject cholesterol_2;
	public GameObject bonus_1;
	public GameObject bonus_2;
	public GameObject bonus_3;
	public GameObject bonus_4;
	public GameObject bonus_5;
	public GameObject bacteria_1;
	public GameObject bacteria_2;
	public GameObject bacteria_3;
	public GameObject bacteria_4;
	public GameObject bacteria_5;
	public GameObject bacteria_6;
	public GameObject virus_1;
	public GameObject virus_2;
	public GameObject virus_3;
	public GameObject virus_4;
	public GameObject virus_5;
	public GameObject particleMagnetPrefab;
	public GameObject particleBoosterPrefab;
	public LineRenderer laserLine;
	public GameObject laserGun;
	public GameObject laserGunCoil;
	public GameObject crossHair;
	public GameObject hud;
	public GameObject guide;
	public GameObject levelTunnelPrefab;

	public AudioClip audioOtherExplosionClip;
	public AudioClip audioExplosionClip;
	public AudioClip audioCaptureExplosionClip;
	public AudioClip audioRBCExplosionClip;
	public AudioClip audioBonusExplosionClip;
	public AudioClip audioLaserClip;
	public AudioClip audioExtendRetractClip;
	public AudioClip audioStoreClip;
	public AudioClip audioBoltClip;
	public AudioClip audioBoostClip;
	public AudioClip audioMagnetClip;
	public AudioClip audioScoreCountClip;
	public AudioClip audioBloodFlow;

	/// <summary>
	/// levelMenuEnabled and gamePaused both gate Update, so input is read only while neither the
	/// level menu nor the main menu is up.
	/// </summary>
	private bool levelMenuEnabled = false;
	private bool gamePaused = true;
	private bool levelStarted = false;
	private float rotationY;
	private float rotationX;
	public float moveSpeed = 75;
	public float minimumX = -360;
	public float maximumX = 360;

	/// <summary>
	/// Pitch limits in degrees, compared against localEulerAngles.x (0 to 360). Pitches strictly
	/// between 70 and 290 are snapped in Update, which keeps the view within 70 degrees above or
	/// below level.
	/// </summary>
	private float minimumY = 70;
	private float maximumY = 290;
	/// <summary>
	/// Mirrors the last TurnOnLevelParticlesVelocity call; OnParticleFixedUpdateCallback does
	/// nothing while this is false, so paused particles are not pushed.
	/// </summary>
	private bool particlesHaveVelocity = false;
	/// <summary>
	/// Speed added per physics step along a particle's heading whenever it has fallen below the
	/// level's blood flow velocity.
	/// </summary>
	private float bloodFlowVelocityIncrement = 10.0f;
	private float particleAngularVelocity = 10.0f;
	/// <summary>
	/// Prepared for the level but not yet placed; ActivateLevelParticles drains this list from the
	/// front into activeParticles.
	/// </summary>
	private List<GameObject> levelParticles = new List<GameObject>();
	/// <summary>
	/// Pool of deactivated particles. SetupInactiveLevelParticles and SpawnBonusRedBloodCell take
	/// from it before instantiating new objects.
	/// </summary>
	private List<GameObject> inactiveParticles = new List<GameObject>();
	private List<GameObject> activeParticles = new List<GameObject>();
	private List<GameObject> particleMagnets = new List<GameObject>();
	private List<GameObject> particleBoosters = new List<GameObject>();
	/// <summary>
	/// Number of placement passes over the tunnel; each pass uses one offset zone of
	/// GetVector3offset (0 to 6).
	/// </summary>
	private int maxTunnelVerticeParticleOffsets = 7;
	/// <summary>
	/// Cap on red blood cells. A new game starts with this many, destroyed-cell decoys fill the gap
	/// up to it, and bonuses cannot spawn cells beyond it.
	/// </summary>
	public int maxRedBloodCells = 99;
	/// <summary>
	/// Lifetime in seconds of each spawned laser line before it is destroyed.
	/// </summary>
	public float laserLineTime = 0.13f;
	public float boltDestroyTime = 1.0f;
	public float volumeBolt = 0.14f;

	public float volumeScoreCount = 0.3f;	

	private CharacterController controller;
	private Camera playerCamera;
	private GameObject player1;
	/// <summary>
	/// True during the timed destroy phase of OnGripperButton2ndDown; makes OnGripperButtonDown
	/// ignore presses.
	/// </summary>
	private bool gripperBoltDestroyON = false;
	private SphereCollider gripperTriggerCollider;
	private GameObject levelTunnel;
	private GameObject gripperLeft;
	private GameObject gripperRight;
	private GameObject grippers;
	/// <summary>
	/// True while the bolts are extended. OnGripperButtonDown flips it only after its animations
	/// and waits finish.
	/// </summary>
	private bool gripperBoltON = false;
	/// <summary>
	/// The single particle held between the grippers, set by OnTriggerEnter. Update moves it each
	/// frame, and it is cleared on retract or after a store.
	/// </summary>
	private GameObject capturedBoltParticle = null;
	/// <summary>
	/// The captured particle's velocity at capture, given back to it when the grippers retract
	/// without storing or destroying it.
	/// </summary>
	private Vector3 capturedBoltParticleVelocity;
	/// <summary>
	/// True for the whole store animation. While set, the laser is blocked and a second trigger
	/// press is ignored.
	/// </summary>
	private bool gripperStoreON = false;
	private GameObject playerInfoText;
	private GameObject gripperBoltLeft;
	private GameObject gripperBoltLeftDestroy; 
	private GameObject gripperBoltRight;
	private GameObject gripperBoltRightDestroy;
	private tunnelPathExtrusion tpeScript;
	/// <summary>
	/// Distance from the tunnel collider's bounds centre beyond which a particle counts as outside
	/// the tunnel; set in SetupTunnel.
	/// </summary>
	private float tunnelRadius = 0.0f;
	/// <summary>
	/// Time until which OnParticleFixedUpdateCallback checks particles against tunnelRadius.
	/// </summary>
	private float tunnelCheckTime = 0.0f;

	/// <summary>
	/// Extra push for harmful particles on top of bloodFlowVelocityIncrement when they are slower
	/// than their target speed.
	/// </summary>
	private float destroyVelocityBoost = 5.0f;
	/// <summary>
	/// Speed ceiling for harmful particles; both the fixed-update clamp and the booster use it.
	/// </summary>
	private float maxParticleVelocity = 100.0f;

	/// <summary>
	/// Set on level or tunnel setup failures; nothing in this class reads it back.
	/// </summary>
	private string guiErrorString = string.Empty;
	private StatisticsGame statisticsGame = new StatisticsGame();
	private StatisticsLevel statisticsLevel = new StatisticsLevel();

	/// <summary>
	/// Undoes Awake's registrations so the SDK and settings stop calling back into this destroyed
	/// component. It also destroys every pooled particle and forgets the magnet and booster
	/// objects.
	/// </summary>
	public void OnDestroy() 
	{
		OuyaSDK.unregisterMenuButtonUpListener(this);
		OuyaSDK.unregisterMenuAppearingListener(this);		
		OuyaSDK.unregisterPauseListener(this);
		OuyaSDK.unregisterResumeListener(this);
		GameSettings.unregisterListener(this);
		
		CleanupLevelParticles();		
		particleMagnets.Clear();
		particleBoosters.Clear();
	}

	// Pause Game when Gui Button is pressed
	public void OuyaMenuButtonUp()
	{
		// Guard keeps a menu press during an existing pause from running PauseGame again.
		if(!gamePaused) 
		{
			PauseGame();
		}
		Debug.Log(MethodInfo.GetCurrentMethod().ToString());		
	}
	
	public void OuyaMenuAppearing()
	{
		Debug.Log(MethodInfo.GetCurrentMethod().ToString());		
	}
	
	public void OuyaOnPause() 
	{
		Debug.Log(MethodInfo.GetCurrentMethod().ToString());		
	}
	
	public void OuyaOnResume() 
	{
		Debug.Log(MethodInfo.GetCurrentMethod().ToString());		
	}	
	
	#region Global Variables

	/// <summary>
	/// Set while OnGripperButtonDown runs so overlapping presses, including the laser's call, are
	/// dropped instead of toggling twice.
	/// </summary>
	private bool gripperButtonBusy = false;
	/// <summary>
	/// Voice hints tied to particle types play only on levels up to this number.
	/// </summary>
	private const int maxVoiceHintLevel = 2;
	
	/// <summary>
	/// hintFlag alternates between the two "other destroyed" voice hints; lastHintTime holds the
	/// earliest time another may play (30 seconds apart).
	/// </summary>
	private bool hintFlag = false;
	private float lastHintTime = 0f;
	/// <summary>
	/// Shows text on playerInfoText for time seconds and then hides it. A priority hint overwrites
	/// whatever is showing, while a normal hint is dropped if any text is already visible. Each
	/// call hides the text when its own wait ends, regardless of later calls.
	/// </summary>
	private IEnumerator ShowPlayerHintText(string text, float time, bool priority = false) 
	{
		if(priority) 
		{
			playerInfoText.GetComponent<TextMesh>().text = text;
			playerInfoText.SetActive(true);
			yield return new WaitForSeconds(time);
			playerInfoText.SetActive(false);
		}
		else 
		{
			if(!playerInfoText.activeSelf) //only gets added if blank
			{
				playerInfoText.GetComponent<TextMesh>().text = text;
				playerInfoText.SetActive(true);
				yield return new WaitForSeconds(time);
				playerInfoText.SetActive(false);
			}
		}
	}	
	
	/// <summary>
	/// Reloads game statistics from storage on every call, replacing the in-memory object this
	/// class also uses.
	/// </summary>
	public StatisticsGame GetGameStatistics()
	{
		Storage.Load(out statisticsGame);
		return statisticsGame;
	}
	
	public StatisticsLevel GetLevelStatistics() 
	{
		return statisticsLevel;
	}
	public int DemoLevels() 
	{
		return maxDemoLevel;
	}
	#endregion
	
	#region Level Setup	
	/// <summary>
	/// Viewport points for the targeting rays: the screen centre followed by points within 0.05 of
	/// it on each side, 21 in all. TargetClosestParticle casts one ray through each, and targetRays
	/// is sized from this array in Start.
	/// </summary>
	static Vector3[] targetRayViewPortPoints = new Vector3[] {	new Vector3(0.5f, 0.5f, 0.0f),
															new Vector3(0.475f, 0.5f, 0.0f), new Vector3(0.525f, 0.5f, 0.0f),
															new Vector3(0.5f, 0.475f, 0.0f), new Vector3(0.5f, 0.525f, 0.0f),
															new Vector3(0.4875f, 0.4875f, 0.0f), new Vector3(0.4875f, 0.5125f, 0.0f), 
															new Vector3(0.5125f, 0.475f, 0.0f), new Vector3(0.5125f,  0.5125f, 0.0f),
															new Vector3(0.5f, 0.55f, 0.0f), new Vector3(0.5333f, 0.5417f, 0.0f), 
															new Vector3(0.5417f, 0.5333f, 0.0f), new Vector3(0.55f, 0.5f, 0.0f), new Vector3(0.5417f, 0.4667f, 0.0f), 
															new Vector3(0.5333f, 0.4583f, 0.0f), new Vector3(0.5f, 0.45f, 0.0f), new Vector3(0.4917f, 0.4583f, 0.0f), new Vector3(0.4583f, 0.4667f, 0.0f),
															new Vector3(0.45f, 0.5f, 0.0f), new Vector3(0.4583f, 0.5333f, 0.0f), new Vector3(0.4917f, 0.5417f, 0.0f) };
	/// <summary>
	/// Reused ray buffer filled every frame by TargetClosestParticle.
	/// </summary>
	private Ray[] targetRays;		
	private int maxDemoLevel = DEMOLEVELS;
	private Camera mapCamera;
	private LevelInformation levelInformation;
	/// <summary>
	/// Viewport position of the last targeted particle. TargetClosestParticle writes it and
	/// ProcessPlayerLaserOnTarget aims through it while the crosshair is shown.
	/// </summary>
	private Vector3 targetClosestParticleHitViewPortPoint = new Vector3();
	
	/// <summary>
	/// Builds levelInformation for a level from the stored creator data and that level's stored
	/// statistics. levelInformation.level stays 0 when the statistics CRC does not match the
	/// current game's, and StartLevel treats that as failure. Otherwise it fills particleList: red
	/// cells first, then destroyed-cell decoys, then one entry per non-zero creator category.
	/// Category totals are added to statisticsLevel's total and "missed" or remaining counters,
	/// which gameplay then decrements.
	/// </summary>
	private void GetLevelInformation(int levelNumber) 
	{
		levelInformation = new LevelInformation();
		levelInformation.level = 0;
			
		CreatorLevelInformation cli = new CreatorLevelInformation();
		Storage.Load(out cli, levelNumber);		
		statisticsLevel = new StatisticsLevel();
		Storage.Load(out statisticsLevel, levelNumber);
		// The CRC ties level statistics to the game that wrote them; StartNewGame draws a fresh
		// random CRC, so statistics left from an older game are rejected here.
		if(statisticsLevel.crc != statisticsGame.crc) 
		{
			Debug.Log("ERROR: GetLevelInformation: Invalid CRC for level");
			return;			
		}
		levelInformation.level = cli.level;
		levelInformation.levelResourceName = string.Format("level_{0}", (cli.levelResourceNameIdx + 1));
		levelInformation.bloodFlowVelocity = cli.bloodFlowVelocity;
		levelInformation.harmfulBoostVelocity = cli.harmfulBoostVelocity;
		levelInformation.tunnelColor = TUNNEL_COLOR.colorsList[cli.tunnelColorIdx];
		levelInformation.laserColor = TUNNEL_COLOR.colorsList[cli.laserColorIdx];
		levelInformation.pointScale = cli.pointScale;
		levelInformation.magnets = cli.magnets;
		levelInformation.boosters = cli.boosters;
		levelInformation.tunnelDetails = null;
		levelInformation.particleList = new List<ParticleInformation>();
			
		ParticleInformation pi;
		List<Texture2D> textureList = ParticleTextures.All();
		if(levelInformation.level < 6) // early levels exclude "red" and the tunnel color from texture choices
		{
			textureList = ParticleTextures.NotContain("red", TUNNEL_COLOR.colorNames[TUNNEL_COLOR.ColorIndex(levelInformation.tunnelColor)]);
		}
		// Shuffled so each category draws a random texture in the loop below.
		textureList = ParticleTextures.Randomize(textureList);
			
		// RedBloodCells...
		List<Vector2> scaleList;
		string textureName;
		int textureIdx;
		int particleCount;
		// Cells are split 30/30/40 when there are enough. For example, 99 cells give split =
		// round(29.7) = 30, so the groups are 30, 30 and 39. With 1 cell, round(0.3) = 0 and a
		// single group is made; 2 cells give round(0.6) = 1, so the groups are 1, 1 and 0.
		int split = Mathf.RoundToInt(statisticsLevel.redBloodCellsCount * 0.3f);
		if(0==split) // not enough to break into group
		{
			//smallest group...
			pi = new ParticleInformation(redBloodCell_1, statisticsLevel.redBloodCellsCount, PARTICLE_TAG.Protect, 4.0f, 0.0f, string.Empty, Vector2.zero);
			// SpawnBonusRedBloodCell relies on particleList[0] being a red blood cell entry, which
			// both branches guarantee.
			levelInformation.particleList.Add(pi);
		}
		else // break into three groups....
		{
			//smallest group...
			particleCount = split;
			pi = new ParticleInformation(redBloodCell_1, particleCount, PARTICLE_TAG.Protect, 4.0f, 0.0f, string.Empty, Vector2.zero);
			levelInformation.particleList.Add(pi);
			//middle group...
			pi = new ParticleInformation(redBloodCell_2, particleCount, PARTICLE_TAG.Protect, 3.8f, 0.0f, string.Empty, Vector2.zero);
			levelInformation.particleList.Add(pi);
			//balance...
			particleCount = statisticsLevel.redBloodCellsCount - (particleCount * 2);
			pi = new ParticleInformation(redBloodCell_3, particleCount, PARTICLE_TAG.Protect, 3.6f, 0.0f, string.Empty, Vector2.zero);
			levelInformation.particleList.Add(pi);
		}
		// destroyed red blood cells
		int destCount = maxRedBloodCells - statisticsLevel.redBloodCellsCount;
		// Decoys make up the shortfall from the cap. A level starting with 99 of 99 cells gets 0
		// decoys, while 80 cells get 19.
		pi = new ParticleInformation(redBloodCellDestroyed, destCount, PARTICLE_TAG.ProtectDestroyed, 4.0f, 0.0f, string.Empty, Vector2.zero);
		levelInformation.particleList.Add(pi);
					
		// Add all other particles
		GameObject[] allGO = new GameObject[] { whiteBloodCell, 
			bonus_1, bonus_2, bonus_3, bonus_4, bonus_5,
			cholesterol_1, cholesterol_2, 
			bacteria_1, bacteria_4, virus_3, 
			bacteria_2, bacteria_3, bacteria_5, bacteria_6, 
			virus_1, virus_2, virus_4, virus_5 };
					
		// A mismatch is only logged. The loop runs over the creator's count and indexes allGO with
		// it, so both arrays must keep the same order and length.
		if(allGO.Length != cli.particleCounts.Length) 
		{
			Debug.Log(string.Format("ERROR: Particle prefabs count does not match level creator count. prefabs:{0} creator:{1}", allGO.Length, cli.particleCounts.Length));
		}
		for(int categoryIdx=0;categoryIdx<cli.particleCounts.Length;categoryIdx++) 
		{
			particleCount = cli.particleCounts[categoryIdx];
			// Categories with no particles consume no texture, which leaves more choices for later
			// categories.
			if(particleCount==0) 
				continue;
				
			// The chosen texture is removed, so no two categories in one level share a texture.
			// Bonus and magnet categories still consume one even though they pass an empty texture
			// name.
			textureIdx = UnityEngine.Random.Range(0, textureList.Count);
			textureName = textureList[textureIdx].name;
			textureList.RemoveAt(textureIdx);
				
			// Scale options come from the texture name; one is picked at random and passed on as
			// the particle's material texture scale.
			scaleList = ParticleTextures.ExtractScaleFromName(textureName);
			int scaleIdx = UnityEngine.Random.Range(0, scaleList.Count);
				
			// The case number is the allGO index: 0 white blood cell (Bonus), 1 to 5 bonus prefabs
			// (BonusMultiple), 6 and 7 cholesterol (DestroyMagnet), 8 to 10 bacteria_1, bacteria_4
			// and virus_3 (DestroyHarmful). Then 11 to 15 and 17 are DestroyOther, 16 is
			// DestroyLaser and 18 is DestroyCapture. Reordering allGO silently changes each
			// prefab's role.
			switch(categoryIdx) 
			{
                case 0: // Bonus
			    pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.Bonus, 4.0f, 0.0f, string.Empty, Vector2.zero);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalBonusCount += particleCount;
				statisticsLevel.bonusMissedCount += particleCount;
				break;
				case 1: // BonusMultiple
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.BonusMultiple, 1.5f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalBonusMultipleCount += particleCount;
				statisticsLevel.bonusMultipleMissedCount += particleCount;
				break;
				case 2: // BonusMultiple
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.BonusMultiple, 3.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalBonusMultipleCount += particleCount;
				statisticsLevel.bonusMultipleMissedCount += particleCount;
				break;
				case 3: // BonusMultiple
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.BonusMultiple, 1.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalBonusMultipleCount += particleCount;
				statisticsLevel.bonusMultipleMissedCount += particleCount;
				break;
				case 4: // BonusMultiple
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.BonusMultiple, 5.5f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalBonusMultipleCount += particleCount;
				statisticsLevel.bonusMultipleMissedCount += particleCount;
				break;
				case 5: // BonusMultiple
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.BonusMultiple, 9.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalBonusMultipleCount += particleCount;
				statisticsLevel.bonusMultipleMissedCount += particleCount;
				break;
				case 6: // DestroyMagnet
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyMagnet, 3.0f, 0.0f, string.Empty, Vector2.zero);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;
				case 7: // DestroyMagnet
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyMagnet, 3.0f, 0.0f, string.Empty, Vector2.zero);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;
				case 8: // DestroyHarmful
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyHarmful, 5.0f, 8.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalHarmfulCount += particleCount;
				// harmfulCount holds the harmful particles still alive; CheckEndOfLevel ends the
				// level when it reaches 0.
				statisticsLevel.harmfulCount += particleCount;
				break;
				case 9: // DestroyHarmful
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyHarmful, 5.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalHarmfulCount += particleCount;
				statisticsLevel.harmfulCount += particleCount;
				break;
				case 10: // DestroyHarmful
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyHarmful, 1.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalHarmfulCount += particleCount;
				statisticsLevel.harmfulCount += particleCount;
				break;
				case 11: // DestroyOther
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyOther, 3.5f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;
				case 12: // DestroyOther
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyOther, 1.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;
				case 13: // DestroyOther
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyOther, 5.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;
				case 14: // DestroyOther
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyOther, 5.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;
				case 15: // DestroyOther
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyOther, 6.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;
                case 16: // DestroyLaser
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyLaser, 5.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;
				case 17: // DestroyOther
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyOther, 3.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;								
                case 18: // DestroyCapture 
				pi = new ParticleInformation(allGO[categoryIdx], particleCount, PARTICLE_TAG.DestroyCapture, 5.0f, 0.0f, textureName, scaleList[scaleIdx]);
				levelInformation.particleList.Add(pi);
				statisticsLevel.totalOtherCount += particleCount;
				statisticsLevel.otherMissed += particleCount;
				break;								
			} // switch
		} // for		
	}		
		
	/// <summary>
	/// Casts one ray through each targeting viewport point and keeps the nearest hit on a rigidbody
	/// that is not a red or destroyed red cell, so protected cells are never targeted. The
	/// crosshair is hidden when nothing qualifies.
	/// </summary>
	private void TargetClosestParticle() 
	{
		RaycastHit closest = new RaycastHit();
		float minDistance = Mathf.Infinity;
		RaycastHit hit;
		for (int i = 0; i < targetRayViewPortPoints.Length; i++) 
		{
			targetRays[i] = playerCamera.ViewportPointToRay(targetRayViewPortPoints[i]);
			if( Physics.Raycast(targetRays[i], out hit) && null != hit.rigidbody && 
				hit.rigidbody.tag != PARTICLE_TAG.Protect && hit.rigidbody.tag != PARTICLE_TAG.ProtectDestroyed &&
				hit.distance < minDistance) 
			{
				minDistance = hit.distance;
				closest = hit;
			}
		}	
		if(minDistance == Mathf.Infinity) 
		{
			crossHair.SetActive(false);
		}
		else 
		{
			crossHair.SetActive(true);
			// White warns that the target is a bonus; other targets use the level's laser colour.
			if(closest.rigidbody.tag == PARTICLE_TAG.Bonus || closest.rigidbody.tag == PARTICLE_TAG.BonusMultiple) 
			{
				crossHair.renderer.material.color = Color.white;
			}
			else 
			{
				crossHair.renderer.material.color = levelInformation.laserColor;
			}
			// Projects the particle's centre to the viewport and places the crosshair 0.55 units
			// along the camera ray through that point, so it sits just in front of the camera over
			// the target.
			targetClosestParticleHitViewPortPoint = playerCamera.WorldToViewportPoint(closest.rigidbody.position);
			Ray r = playerCamera.ViewportPointToRay(targetClosestParticleHitViewPortPoint);
			crossHair.transform.position = r.GetPoint(0.55f);
		}
	}
			
	/// <summary>
	/// Fires the laser once. It aims through the targeted particle's viewport point when the
	/// crosshair is shown and through the screen centre otherwise. Firing is blocked while a store
	/// animation runs.
	/// </summary>
	public void ProcessPlayerLaserOnTarget() 
	{
		if(gripperStoreON==true) 
			return;
		
		Ray nextRay;
		if(crossHair.activeInHierarchy) 
		{
			nextRay = playerCamera.ViewportPointToRay(targetClosestParticleHitViewPortPoint);
		}
		else 
		{
			nextRay = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
		}
		RaycastHit hit;
		LineRenderer line = null;
		// The beam is drawn and sounds only when the ray hits something; a miss does nothing.
		if(Physics.Raycast(nextRay, out hit)) 
		{
			line = Instantiate(laserLine, Vector3.zero, (transform.rotation)) as LineRenderer;
			line.GetComponent<LaserLine>().Track(laserGun, hit.point, laserLineTime, levelInformation.laserColor);
			laserGun.audio.Play();
			if(null != hit.rigidbody ) 
			{						
				switch (hit.rigidbody.tag) 
            	{
                	// DestroyCapture particles are not destroyed by the laser; the player only
                	// gets a hint to capture them.
                	case PARTICLE_TAG.DestroyCapture :
					if(GameSettings.showHints) 
					{
						StartCoroutine(ShowPlayerHintText("Capture It", 1, true));
					}
					AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.captureIt_AudioClip, false);
                	break;
                	// Red and destroyed red cells still explode when hit directly;
                	// AddPointsAndStatisticsToLevel counts a red cell lost this way against the
                	// player.
                	case PARTICLE_TAG.Protect :
					ExplodeParticle(hit.rigidbody, DESTROYED_BY.Laser, audioRBCExplosionClip);
                	break;
                	case PARTICLE_TAG.ProtectDestroyed :
					ExplodeParticle(hit.rigidbody, DESTROYED_BY.Laser, audioRBCExplosionClip);
                	break;
       				case PARTICLE_TAG.Bonus :
					ExplodeParticle(hit.rigidbody, DESTROYED_BY.Laser, audioBonusExplosionClip);
                	break;
                	case PARTICLE_TAG.BonusMultiple :
					ExplodeParticle(hit.rigidbody, DESTROYED_BY.Laser, audioBonusExplosionClip);
                	break;
                	case PARTICLE_TAG.DestroyHarmful :
					ExplodeParticle(hit.rigidbody, DESTROYED_BY.Laser, audioOtherExplosionClip);
                	break;
                	case PARTICLE_TAG.DestroyLaser :
					ExplodeParticle(hit.rigidbody, DESTROYED_BY.Laser, audioOtherExplosionClip);
                	break;
                	case PARTICLE_TAG.DestroyMagnet :
					ExplodeParticle(hit.rigidbody, DESTROYED_BY.Laser, audioOtherExplosionClip);
                	break;
                	case PARTICLE_TAG.DestroyOther :
					ExplodeParticle(hit.rigidbody, DESTROYED_BY.Laser, audioOtherExplosionClip);
                	break;
					}
			}
			// Firing with the bolts extended retracts them, because OnGripperButtonDown takes its
			// retract branch while gripperBoltON is true.
			if(true == gripperBoltON)
				StartCoroutine(OnGripperButtonDown());
			}
		if(line != null) 
		{
			Destroy(line.gameObject, laserLineTime);
		}
	}
	
	/// <summary>
	/// Returns the first pooled particle tagged as a red blood cell, or null when none is pooled.
	/// </summary>
	GameObject FindInactiveRedBloodCell() 
	{
		foreach(GameObject go in inactiveParticles) 
		{
			if(go.tag == PARTICLE_TAG.Protect) 
				return go;
		}
		return null;
	}
	
	/// <summary>
	/// Destroys every particle in all three lists and empties them, then clears the
	/// harmful-particle display copies.
	/// </summary>
	private void CleanupLevelParticles() 
	{
		for(int i = 0; i < levelParticles.Count; i++) 
		{
			GameObject.Destroy(levelParticles[i]);
		}		
		levelParticles.Clear();
		
		for(int i = 0; i < activeParticles.Count; i++) 
		{
			GameObject.Destroy(activeParticles[i]);
		}
		activeParticles.Clear();
		
		for(int i = 0; i < inactiveParticles.Count; i++) 
		{
			GameObject.Destroy(inactiveParticles[i]);
		}
		inactiveParticles.Clear();
		
		CleanupDisplayParticles();
	}
	
	/// <summary>
	/// Empties the three destroyParticle_N scene holders that show copies of the level's harmful
	/// particles. Unity destroys objects at the end of the frame, so DetachChildren is what makes
	/// childCount read 0 right away; SetupInactiveLevelParticles relies on that to find an empty
	/// holder during the same frame.
	/// </summary>
	private void CleanupDisplayParticles() 
	{
		const int limit = 3; // changing this requires changing prefabs with same number
		GameObject go;
		Transform trans;
		for(int i=1; i<=limit; i++) 
		{
			go = GameObject.Find(string.Format("destroyParticle_{0}", i));
			if(null != go && go.transform.childCount != 0) {
				for(int q=0; q<go.transform.childCount; q++) {
					trans = go.transform.GetChild(q);
					trans.gameObject.SetActive(false);
					GameObject.Destroy(trans.gameObject);
				}
				go.transform.DetachChildren();
			}
		}
	}
	
	/// <summary>
	/// Matches pooled objects by name prefix. An instantiated copy keeps the prefab name with
	/// Unity's "(Clone)" suffix, so a prefab's clones match its name.
	/// </summary>
	GameObject FindInactiveParticle(GameObject prefab) 
	{
		foreach(GameObject go in inactiveParticles) 
		{
			if(go.name.StartsWith(prefab.name))
				return go;
		}
		return null;
	}
	
	/// <summary>
	/// Prepares pi.count particles for one ParticleInformation entry and appends them, inactive, to
	/// levelParticles. Pooled objects of the same prefab are reused, and the rest are instantiated.
	/// Every object is re-tagged from the entry, so a pooled object can change role between levels.
	/// </summary>
	private void SetupInactiveLevelParticles(ParticleInformation pi) 
	{
		GameObject go;
		for(int i = 0; i < pi.count; i++) 
		{
			go = FindInactiveParticle(pi.go);
			if(null == go) 
			{
				go = Instantiate(pi.go, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			} 
			else 
			{
				inactiveParticles.Remove(go);
				// Clears any rigidbody constraints the object carried in the pool.
				go.rigidbody.constraints = RigidbodyConstraints.None;
			}
			go.tag = pi.tag;
			// A scale of 0 or less keeps the prefab's own scale.
			if(pi.scale>0.0f) 
			{
				go.transform.localScale = new Vector3(pi.scale, pi.scale, pi.scale);
			}
			
			if(null != go.renderer) 
			{
				// Both components must be non-zero; the zero vector passed for untextured entries
				// leaves the material scale untouched.
				if(pi.materialScale.x != 0.0f && pi.materialScale.y != 0.0f) 
				{
					go.renderer.material.mainTextureScale = new Vector2(pi.materialScale.x, pi.materialScale.y);
				}
				if(pi.textureName != null && pi.textureName.Length>0) 
				{
					go.renderer.material.mainTexture = ParticleTextures.Find(pi.textureName);
				}
			}				
			go.SetActive(false);
			levelParticles.Add(go);
		} // for
		// For harmful entries it also makes one static display copy under the first empty holder,
		// trying 1, then 2, then 3. If all three are occupied the copy still goes under holder 3,
		// and if holder 1 is missing no copy is made.
		if(pi.tag == PARTICLE_TAG.DestroyHarmful) 
		{
			GameObject parent = GameObject.Find("destroyParticle_1");
			if(null != parent && parent.transform.childCount != 0) 
			{
				parent = GameObject.Find("destroyParticle_2");
			}
			if(null != parent && parent.transform.childCount != 0) 
			{
				parent = GameObject.Find("destroyParticle_3");
			}
			if(null != parent) 
			{
				go = Instantiate(pi.go, new Vector3(0,0,0), Quaternion.identity) as GameObject;
				// The display copy has its collider, collisions and gravity off and is kinematic,
				// so it never takes part in gameplay.
				go.collider.enabled = false;				
				go.rigidbody.detectCollisions = false;
				go.rigidbody.useGravity = false;
				go.rigidbody.isKinematic = true;
				go.transform.parent = parent.transform;
				if(pi.materialScale.x != 0.0f && pi.materialScale.y != 0.0f) 
				{
					go.renderer.material.mainTextureScale = new Vector2(pi.materialScale.x, pi.materialScale.y);
				}
				if(pi.textureName != null && pi.textureName.Length>0) 
				{
					go.renderer.material.mainTexture = ParticleTextures.Find(pi.textureName);
				}
								// Adjust scale values..
				float scale;
				// Fixed local scale for the display copy: 1.0 for bacteria_1, 0.2 for names
				// starting with "virus", and 1.0 otherwise.
				if(go.name.StartsWith("bacteria_1"))
				{
					scale = 1.0f;
				}
				else if(go.name.StartsWith("virus"))
				{
					scale = 0.2f;
				}
				else
				{
					scale = 1.0f;
				}
				go.transform.localScale = new Vector3(scale, scale, scale);
				
				go.SetActive(true);
				go.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
		} // if
	} // method
	
	
	/// <summary>
	/// Replaces any previous tunnel with a fresh instance built from the named level resource and
	/// tinted through its shared material. It also sets the bounds radius and check window, then
	/// moves the player to the tunnel's first vertex.
	/// </summary>
	private void SetupTunnel(string levelResourceName, Color tunnelColor) 
	{
		if(null != levelTunnel) 
		{
			levelTunnel.SetActive(false);
			GameObject.Destroy(levelTunnel);
		}
		levelTunnel = Instantiate(levelTunnelPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		if(null == levelTunnel) 
		{
			guiErrorString = "Unable to load Level Tunnel prefab";
			return;
		}
		tpeScript = levelTunnel.GetComponent(typeof(tunnelPathExtrusion)) as tunnelPathExtrusion;
		tpeScript.BuildLevel(levelResourceName);
		levelTunnel.renderer.sharedMaterial.color = tunnelColor;
		// Larger horizontal half-extent of the collider bounds plus a 20-unit margin. For example,
		// a max x of 100 and a max z of 80 give a radius of 120.
		tunnelRadius = Mathf.Max(levelTunnel.collider.bounds.max.x, levelTunnel.collider.bounds.max.z) + 20.0f;
		// check levelTunnel extents for 2 seconds after setup
		tunnelCheckTime = Time.time + 2.0f;
		player1.transform.position = tpeScript.GetTunnelVertice(0);
		// Rotation is taken from the second-to-last vertex, not vertex 0.
		player1.transform.rotation = tpeScript.GetTunnelVerticeRotation(tpeScript.GetTunnelVerticeCount() - 2);
	}
	
	/// <summary>
	/// Loads and populates a level. Active particles go back to the pool, display copies and
	/// magnets or boosters are cleared, and the level data is read; on success the tunnel,
	/// particles, magnets and boosters are set up and play starts. The body contains no wait, so
	/// all of it runs inside the StartCoroutine call.
	/// </summary>
	private IEnumerator StartLevel(int levelNumber, bool loadParticles = true) 
	{
						
		for(int i = 0; i < activeParticles.Count; i++) 
		{
			GameObject go = activeParticles[i];
			inactiveParticles.Add(go);
			go.SetActive(false);
		}
		activeParticles.Clear();
		CleanupDisplayParticles();
		
		EnableLevelAdditions(false);
		
		GetLevelInformation(levelNumber);
		// level is 0 when GetLevelInformation rejected the stored statistics.
		if(levelInformation.level>0) 
		{
			crossHair.renderer.material.color = levelInformation.laserColor;
			laserGunCoil.renderer.material.color = levelInformation.laserColor;
			SetupTunnel(levelInformation.levelResourceName, levelInformation.tunnelColor);
			foreach(ParticleInformation pi in levelInformation.particleList) 
			{
				SetupInactiveLevelParticles(pi);
			}
			if(levelParticles.Count>0) 
			{
				RandomizeInactiveParticles();
				Vector3 pos;
				if(levelInformation.magnets>0) 
				{
					// Magnets are spaced evenly from vertex 1. With 100 vertices and 3 magnets the
					// increment is 33, giving vertices 1, 34 and 67. Existing magnet objects are
					// reused by index before new ones are made.
					int verticeInc = Mathf.FloorToInt(tpeScript.GetTunnelVerticeCount() / levelInformation.magnets);
					for(int i=0;i<levelInformation.magnets;i++) 
					{
						pos = tpeScript.GetTunnelVertice((i * verticeInc) + 1);
						GameObject pm;
						if(i<particleMagnets.Count) 
						{
							pm = particleMagnets[i];
							pm.transform.position = pos;
							pm.gameObject.SetActive(true);
							pm.audio.Play();
						}
						else
						{
							pm = Instantiate(particleMagnetPrefab, pos, Quaternion.identity) as GameObject;
							pm.audio.Play();
							particleMagnets.Add(pm);
						}
					}
				}
				if(levelInformation.boosters>0) 
				{
					int verticeInc = Mathf.FloorToInt(tpeScript.GetTunnelVerticeCount() / levelInformation.boosters);
					for(int i=0;i<levelInformation.boosters;i++) 
					{
						// Boosters are placed backwards from the tunnel end. With 100 vertices and
						// 2 boosters the increment is 50: i=0 gives vertex 98 and i=1 gives vertex
						// 48. Each is turned to face along its vertex.
						int vertice = (levelInformation.boosters - i) * verticeInc - 2;
						pos = tpeScript.GetTunnelVertice(vertice);
						GameObject pb;
						if(i<particleBoosters.Count) 
						{
							pb = particleBoosters[i];
							pb.transform.position = pos;
							pb.gameObject.SetActive(true);
							pb.audio.Play();
						}
						else 
						{
							pb = Instantiate(particleBoosterPrefab, pos, Quaternion.identity) as GameObject;
							pb.audio.Play();
							particleBoosters.Add(pb);
						}
						pb.transform.rotation = tpeScript.GetTunnelVerticeRotation(vertice);
					}
				}
				ActivateLevelParticles(true);

				// Only this path sets levelStarted, which ResumePreviousGame checks to decide
				// whether a level still needs loading.
				levelStarted = true;
			}
			else 
			{
				guiErrorString = "Unable to create inactive particles";
			}
		}
		else 
		{
			guiErrorString = "Unable to get level '" + levelNumber + "' information";
		}
		// Plays on every start attempt, including the error paths above.
		AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.destroyHarmful_AudioClip, true, true);
		yield break;
	}

	
	/// <summary>
	/// Starts the repeating score HUD loop, restores the velocities stored on placed particles and
	/// turns the player camera on. On level 1 the harmful-enemies voice hint follows after three
	/// seconds.
	/// </summary>
	private IEnumerator StartGame() 
	{
		StartCoroutine(UpdateScoreHUD());
		StartCoroutine(TurnOnLevelParticlesVelocity());		
		
		playerCamera.enabled = true;
		
		//hint voice, only Level 1
		if(statisticsLevel.level == 1) 
		{
			yield return new WaitForSeconds(3);
			AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.HUD_harmfulEnemies_AudioClip, true);
		}
		
	}
	
	/// <summary>
	/// Freezes or restores one particle through its ParticleCollision component, which must be
	/// present. Turning off saves the linear and angular velocity there, zeroes them and makes the
	/// body kinematic; turning on reverses that with the saved values. Newly placed particles get
	/// their starting velocities this way, because ActivateLevelParticles only stores them.
	/// </summary>
	private void TurnOnParticleVelocity(GameObject go, bool on = true) 
	{
		if(null != go) 
		{
			ParticleCollision pc = go.GetComponent<ParticleCollision>();
			if(on == true) 
			{
				go.rigidbody.isKinematic = false;
				go.rigidbody.velocity = pc.velocityStored;
				go.rigidbody.angularVelocity = pc.angularVelocityStored;
			}
			else 
			{
				pc.velocityStored = go.rigidbody.velocity;
				go.rigidbody.velocity = Vector3.zero;
				pc.angularVelocityStored = go.rigidbody.angularVelocity;
				go.rigidbody.angularVelocity = Vector3.zero;
				go.rigidbody.isKinematic = true;
			}
		}		
	}
	
	/// <summary>
	/// Applies TurnOnParticleVelocity to active particles only; pooled and unplaced ones are left
	/// as they are.
	/// </summary>
	private IEnumerator TurnOnLevelParticlesVelocity(bool on = true) 
	{
		for(int i=0;i < activeParticles.Count; i++) 
		{
			GameObject go = activeParticles[i];
			TurnOnParticleVelocity(go, on);
		}
		particlesHaveVelocity = on;
		yield return null;
	}

	/// <summary>
	/// Moves particles from levelParticles into the tunnel. Each pass walks the tunnel segments
	/// from vertex 1 and places items 12 units apart along each segment. The pass number selects
	/// the GetVector3offset zone, so later passes fill positions around the centre line. It stops
	/// when the list is empty or after maxTunnelVerticeParticleOffsets passes.
	/// </summary>
	private void ActivateLevelParticles(bool startGame = true) 
	{
		GameObject go;
		int vertices = tpeScript.GetTunnelVerticeCount() - 1;
		Vector3 position0, position1, direction;
		Ray ray;
		float distance;
		ParticleCollision pc;
		int itemCount = 0;
		const float distanceIncrement = 12.0f;
		// MAIN LOOP
		for(int offset = 0; maxTunnelVerticeParticleOffsets > offset && levelParticles.Count > 0; offset++) 
		{
			for(int verticeIdx=1;verticeIdx < vertices && levelParticles.Count > 0; verticeIdx++)
			{
				position0 = tpeScript.GetTunnelVertice(verticeIdx);
				position1 = tpeScript.GetTunnelVertice(verticeIdx+1);
				direction = tpeScript.GetTunnelVerticeDirection(verticeIdx-1).normalized;
				ray = new Ray(position0, direction);
				distance = Vector3.Distance(position0, position1);	
				// One fewer item than fits in the segment. A 60-unit segment gives floor(5) - 1 =
				// 4 items at 0, 12, 24 and 36 units, while segments under 24 units get none.
				itemCount = Mathf.FloorToInt(distance / distanceIncrement) - 1;
				for(int item=0;item < itemCount;item++) 
				{
					if(levelParticles.Count > 0) 
					{
						// Always takes the head of the list; RandomizeInactiveParticles shuffled
						// it beforehand so particle types interleave.
						go = levelParticles[0];
						activeParticles.Add(go);
						levelParticles.Remove(go);
						Vector3 nextPosition = ray.GetPoint(item * distanceIncrement);
						go.transform.position = GetVector3offset(nextPosition, offset, verticeIdx);
						go.rigidbody.velocity = Vector3.zero;
						pc = go.GetComponent<ParticleCollision>();
						// Stored only. The body stays kinematic and still until
						// TurnOnParticleVelocity applies this value.
						pc.velocityStored = direction * levelInformation.bloodFlowVelocity;
						// Random yaw from 0 to 358 degrees, turned into a horizontal unit vector
						// and scaled by particleAngularVelocity to give the particle's stored
						// spin.
						float yAngleDirection = UnityEngine.Random.Range(0, 359); 
						direction = new Vector3(Mathf.Sin(Mathf.Deg2Rad * yAngleDirection), 0.0f ,Mathf.Cos(Mathf.Deg2Rad * yAngleDirection));
						pc.angularVelocityStored = direction * particleAngularVelocity;
						go.rigidbody.isKinematic = true;
						go.SetActive(true);
					}
					else
						break;
				}
			}
		}
		
		// Leftovers mean the tunnel had fewer slots than the level has particles; the count is
		// logged and stored as a user message.
		if(levelParticles.Count>0) 
		{
			string message = "ERROR: Too Many Particles: " + levelParticles.Count;
			Debug.Log(message);
			Information.putGameData("ImportantUserMessage", message);
		}
		// SpawnBonusRedBloodCell passes false so placing one extra cell does not start another
		// StartGame.
		if(activeParticles.Count>0 && startGame) 
		{
			StartCoroutine(StartGame());
		}
	}
	
	/// <summary>
	/// Returns the spawn point for placement pass nextOffsetZone around a point on the tunnel's
	/// centre line. Zone 0 keeps the point, and zones 1 and 2 move it 14 units up or down. The
	/// other zones raise or lower it by 7.5 and shift it 8 units sideways, perpendicular to the
	/// tunnel direction at that vertex. Cross(direction, up) and Cross(up, direction) point to
	/// opposite sides, which gives four corners: 3 up and to one side, 4 down and to the other, 5
	/// down and to the first, 6 up and to the other.
	/// </summary>
	private Vector3 GetVector3offset(Vector3 center, int nextOffsetZone, int verticeIdx) 
	{
		Vector3 corner, direction;
		Ray ray;
		// tracked for movement offsets
		const float yOffset = 7.5f;
		const float xzOffset = 8.0f;
		
		corner = new Vector3();
		switch(nextOffsetZone) 
		{
		case 0: 
			corner.x = center.x; corner.y = center.y; corner.z = center.z;
			break;
		case 1: 
			corner.x = center.x; corner.y = center.y + 14f; corner.z = center.z;
			break;
		case 2: 
			corner.x = center.x; corner.y = center.y - 14f; corner.z = center.z;
			break;
		case 3: 
			direction = tpeScript.GetTunnelVerticeDirection(verticeIdx);
			center.y += yOffset; // localTransform
			direction = Vector3.Cross(direction, Vector3.up);
			direction = direction.normalized;
			ray = new Ray(center, direction);
			corner = ray.GetPoint(xzOffset);
			break;
		case 4: 
			direction = tpeScript.GetTunnelVerticeDirection(verticeIdx);
			center.y -= yOffset;
			direction = Vector3.Cross(Vector3.up, direction);
			direction = direction.normalized;
			ray = new Ray(center, direction);
			corner = ray.GetPoint(xzOffset);
			break;
		case 5:
			direction = tpeScript.GetTunnelVerticeDirection(verticeIdx);
			center.y -= yOffset;
			direction = Vector3.Cross(direction, Vector3.up);
			direction = direction.normalized;
			ray = new Ray(center, direction);
			corner = ray.GetPoint(xzOffset);
			break;
		default:
			direction = tpeScript.GetTunnelVerticeDirection(verticeIdx);
			center.y += yOffset;
			direction = Vector3.Cross(Vector3.up, direction);
			direction = direction.normalized;
			ray = new Ray(center, direction);
			corner = ray.GetPoint(xzOffset);
			break;
		}
		return corner;
	}
	
	
	/// <summary>
	/// Handles a particle's collision. Only an active, rigidbody-carrying harmful particle counts
	/// as the other party. A red cell hit this way is exploded with DESTROYED_BY.Harmful, which
	/// lowers the cell count without awarding points. A destroyed-cell decoy is exploded with
	/// DESTROYED_BY.None, which skips statistics entirely.
	/// </summary>
	public void OnParticleCollisionEnterCallback(Collision col, Rigidbody rb) 
	{
	    GameObject particle = rb.gameObject;

		if(particle == null) 
		{		
			return;
		}
		GameObject collidedWith = (null != col.gameObject && null != col.gameObject.rigidbody &&
				col.gameObject.activeSelf) ? col.gameObject : null;
		if(collidedWith == null)  
		{
			return;
		}
		if(particle.tag == PARTICLE_TAG.Protect && collidedWith.tag == PARTICLE_TAG.DestroyHarmful) 
		{
			ExplodeParticle(particle.rigidbody, DESTROYED_BY.Harmful, audioRBCExplosionClip);
		} 
		else if(particle.tag == PARTICLE_TAG.ProtectDestroyed && collidedWith.tag == PARTICLE_TAG.DestroyHarmful) 
		{
			ExplodeParticle(particle.rigidbody, DESTROYED_BY.None, audioRBCExplosionClip);
		}
	}
	
	
	/// <summary>
	/// Per-physics-step speed upkeep for one particle, skipped while particles are frozen or the
	/// body is kinematic. A zero velocity normalises to zero, so a stopped particle gets no push.
	/// </summary>
	public void OnParticleFixedUpdateCallback(Rigidbody particleRigidbody) 
	{
		if(null == particleRigidbody || particlesHaveVelocity == false || particleRigidbody.isKinematic == true) 
			return;
		
		// handle blood cell destroyed particle
		if(particleRigidbody.tag == PARTICLE_TAG.DestroyHarmful) 
		{
			// Harmful target speed is flow plus boost. For example, with flow 20 and boost 15 the
			// target is 35: a particle moving at 30 gets 10 + 5 added and reaches 45. It is then
			// left alone until it exceeds 100, at which point it is cut back to 35.
			float velocity = levelInformation.bloodFlowVelocity + levelInformation.harmfulBoostVelocity;
			if(particleRigidbody.velocity.magnitude < velocity) 
			{
				particleRigidbody.velocity += (particleRigidbody.velocity.normalized * (bloodFlowVelocityIncrement + destroyVelocityBoost));
			}
			else if(particleRigidbody.velocity.magnitude > (maxParticleVelocity) ) 
			{
				particleRigidbody.velocity = particleRigidbody.velocity.normalized * velocity;
			}
		}		
		else 
		{
			// handle sticky particle in magnet well
			if(particleRigidbody.velocity.magnitude < levelInformation.bloodFlowVelocity) 
			{
				particleRigidbody.velocity += (particleRigidbody.velocity.normalized * bloodFlowVelocityIncrement);
			}
		}
		//make sure particle is staying in tunnel, checked during the 2 seconds after tunnel setup
		
		if(Time.time < tunnelCheckTime) 
		{
			// During the two seconds after tunnel setup, a particle farther than tunnelRadius from
			// the bounds centre is moved to a random vertex. Random.Range with ints excludes the
			// maximum, so the vertex is between 1 and count - 3, and the particle's speed is reset
			// to the flow speed.
			float dist = Vector3.Distance(levelTunnel.collider.bounds.center, particleRigidbody.transform.position);
			if(dist > tunnelRadius)
			{
				Vector3 tunnelPoint = tpeScript.GetTunnelVertice(UnityEngine.Random.Range(1,(tpeScript.GetTunnelVerticeCount() - 2)));
				particleRigidbody.velocity = particleRigidbody.velocity.normalized * levelInformation.bloodFlowVelocity;
				particleRigidbody.transform.position = tunnelPoint;
			}
		}
	}
	
	/// <summary>
	/// Called when something enters a booster. Only harmful particles slower than 100 are sped up,
	/// by twice the level's harmful boost along their heading. The sound plays for every harmful
	/// particle that enters, even one already at full speed.
	/// </summary>
	public void OnParticleBoosterCallback(Collider other) 
	{
		if(null != other.rigidbody && other.tag == PARTICLE_TAG.DestroyHarmful) 
		{		
			if(other.rigidbody.velocity.magnitude < maxParticleVelocity) 
			{			
				other.rigidbody.velocity += (other.rigidbody.velocity.normalized * (levelInformation.harmfulBoostVelocity * 2.0f));
			}
			this.audio.Play(); 
		}
	}
	
	/// <summary>
	/// Toggles the gripper bolts. Presses while a store or destroy is running only wait 0.1 seconds
	/// and change nothing. Retracting first drops any held particle with its saved velocity and
	/// gravity back on. Extending waits for the extend clip before showing the bolts and arming the
	/// capture trigger. gripperBoltON flips only at the end, after the waits.
	/// </summary>
	private IEnumerator OnGripperButtonDown() 
	{
		if(gripperButtonBusy) 
			yield break;
		
		gripperButtonBusy = true;
		if(gripperBoltDestroyON || gripperStoreON) 
		{
			yield return new WaitForSeconds(0.1f);
		}
		else 
		{
			if(gripperBoltON) 
			{
				gripperTriggerCollider.enabled = false;
				if(capturedBoltParticle != null)
				{
					capturedBoltParticle.rigidbody.useGravity = true;
					capturedBoltParticle.rigidbody.velocity = capturedBoltParticleVelocity;
					capturedBoltParticle = null;
				}
				grippers.audio.Stop();
				gripperBoltLeft.SetActive(false);
				gripperBoltRight.SetActive(false);
				grippers.animation.Play("Retract");
				gripperLeft.audio.Play();
				yield return new WaitForSeconds(0.1f);
			}
			else 
			{
				grippers.animation.Play("Extend");
				gripperLeft.audio.Play();

				yield return new WaitForSeconds(audioExtendRetractClip.length);
				grippers.audio.volume = volumeBolt;
				grippers.audio.Play();
				gripperBoltLeft.SetActive(true);
				gripperBoltRight.SetActive(true);
				gripperTriggerCollider.enabled = true;
				
			}
			gripperBoltON = !gripperBoltON;
		}
		gripperButtonBusy = false;
	}

	/// <summary>
	/// Acts on the held particle when the trigger is pressed. Bonus-tagged particles run Store,
	/// StoreRetract and the gripper sounds, then are scored, pooled and released while the bolts
	/// stay extended. Harmful, Other and Capture types are shown the destroy bolts for
	/// boltDestroyTime, exploded with capture scoring, and then the grippers are retracted.
	/// </summary>
	private IEnumerator OnGripperButton2ndDown() 
	{
		if(null == capturedBoltParticle) 
			yield break;	
		
		if(capturedBoltParticle.tag.StartsWith("Bonus")) 
		{
			// Bonus particles...
			gripperStoreON = true;
			AnimationClip clip = grippers.animation.GetClip("Store");
			grippers.animation.Play("Store");
			gripperLeft.audio.Play();
			yield return new WaitForSeconds(clip.length);
				
			// Points are added after the Store animation, so scoring lines up with the end of the
			// visible store.
			AddPointsAndStatisticsToLevel(capturedBoltParticle, DESTROYED_BY.Store);			
			capturedBoltParticle.SetActive(false);
			inactiveParticles.Add(capturedBoltParticle);
			activeParticles.Remove(capturedBoltParticle);
			
			gripperRight.audio.Play();
			yield return new WaitForSeconds(gripperRight.audio.clip.length);
			clip = grippers.animation.GetClip("StoreRetract");
			grippers.animation.Play("StoreRetract");
			gripperLeft.audio.Play();
			yield return new WaitForSeconds(clip.length);
			grippers.audio.volume = volumeBolt;
			gripperStoreON = false;
			// Re-arms capture, which OnTriggerEnter turned off when the particle was caught.
			gripperTriggerCollider.enabled = true;
			capturedBoltParticle = null;
		}	
		else if(capturedBoltParticle.tag.StartsWith("Destroy") && 
				capturedBoltParticle.tag != PARTICLE_TAG.DestroyLaser && capturedBoltParticle.tag != PARTICLE_TAG.DestroyMagnet) {
			grippers.audio.volume = volumeBolt * 12.0f;
			gripperBoltLeftDestroy.SetActive(true);
			gripperBoltRightDestroy.SetActive(true);
			gripperBoltLeft.SetActive(false);
			gripperBoltRight.SetActive(false);
			gripperBoltDestroyON = true;

			yield return new WaitForSeconds(boltDestroyTime);

			ExplodeParticle(capturedBoltParticle.rigidbody, DESTROYED_BY.Capture, audioBonusExplosionClip);

			gripperBoltLeft.SetActive(true);
			gripperBoltRight.SetActive(true);
			gripperBoltLeftDestroy.SetActive(false);
			gripperBoltRightDestroy.SetActive(false);

			gripperBoltDestroyON = false;
			// gripperBoltON is still true here, so this call runs the retract branch and clears
			// capturedBoltParticle.
			StartCoroutine(OnGripperButtonDown());
		}
	}


	// check for end level by pause time
	private IEnumerator CheckEndOfLevel(float pauseTime = 0.0f) 
	{
		// The level ends when no red cells or no harmful particles remain. The state is checked
		// again after waiting pauseTime, because it can change meanwhile. levelMenuEnabled is also
		// re-checked, so overlapping checks started by several explosions open the menu only once.
		if(!levelMenuEnabled) 
		{
			if(statisticsLevel.redBloodCellsCount == 0 || statisticsLevel.harmfulCount == 0) 
			{
				yield return new WaitForSeconds(pauseTime);
				if(!levelMenuEnabled) 
				{
					if(statisticsLevel.redBloodCellsCount == 0 || statisticsLevel.harmfulCount == 0) 
					{
						// Velocity stays on, so time keeps running under the level menu.
						EnableGamePlaying(false, true);
						EnableLevelMenu(true);
					}
				}
			}
		}	
		yield return null;
	}
		
	/// <summary>
	/// Enabling folds pending points into the score and decides whether the game is over. It then
	/// advances the level, updates the high score, queues the voice clips, saves the game and seeds
	/// the next level's statistics. Disabling only clears levelStarted. The level counter advances
	/// even on game over.
	/// </summary>
	private void EnableLevelMenu(bool enable = true) 
	{
		// Scene Level Menu
		((SceneLevelMenu)GetComponent(typeof(SceneLevelMenu))).enabled = enable;		
		levelMenuEnabled = enable;
		if(enable) 
		{
			List<AudioClip> audioList = new List<AudioClip>();
			
			statisticsLevel.score += statisticsLevel.points;
			statisticsLevel.points = 0;
			statisticsGame.gameScore = statisticsLevel.score;
			
			// Game-over rules. Losing every red cell always ends the game. With the full game
			// purchased, or below the demo limit, the game ends only when no creator level
			// follows. Otherwise the demo limit has been reached, so with a limit of 5 an
			// unpurchased game ends after level 5.
			if(statisticsLevel.redBloodCellsCount==0) 
			{ // game over, destroyed all ....
				statisticsGame.gameOver = true;
			}
			else if(OuyaGameObject.Singleton.FullGamePurchased() || statisticsGame.gameLevel < maxDemoLevel) 
			{ // continue if more levels...
				statisticsGame.gameOver = !Storage.CreatorLevelExists(statisticsGame.gameLevel + 1);	
			}
			else 
			{
				statisticsGame.gameOver = true; 
			}

			if(statisticsGame.gameOver) 
			{
				audioList.Add(AudioDirector.Singleton.gameOver_AudioClip);
			}
			else 
			{
				audioList.Add(AudioDirector.Singleton.enemiesDestroyed_AudioClip);
				audioList.Add(AudioDirector.Singleton.protected_AudioClip);
			}

			statisticsGame.gameLevel++;
			
			if(statisticsGame.gameScore > statisticsGame.gameHighScore) 
			{
				statisticsGame.gameHighScore = statisticsGame.gameScore;
				if(statisticsGame.gameOver) 
				{
					audioList.Add(AudioDirector.Singleton.newHighScore_AudioClip);
				}
			}

			if(statisticsGame.gameOver) 
			{
				if(statisticsLevel.redBloodCellsCount==0) 
				{
					audioList.Add(AudioDirector.Singleton.allDestroyed_AudioClip);
				}			
				else if(OuyaGameObject.Singleton.FullGamePurchased()) 
				{
					audioList.Add(AudioDirector.Singleton.allLevels_AudioClip);
					audioList.Add(AudioDirector.Singleton.awesomeBioBot_AudioClip);
				}
				else 
				{
					audioList.Add(AudioDirector.Singleton.allFREELevels_AudioClip);
					audioList.Add(AudioDirector.Singleton.unlock_AudioClip);
				}
			}
			AudioDirector.Singleton.PlayAList(audioList, true);

			Storage.Save(statisticsGame);
			
			// The next level inherits the CRC, the score, the surviving red cell count (as both
			// current and total) and the partial BonusMultiple progress; LevelMenuDone loads these
			// values back.
			StatisticsLevel nextLevel = new StatisticsLevel();
			nextLevel.crc = statisticsGame.crc;
			nextLevel.level = statisticsGame.gameLevel;
			nextLevel.score = statisticsGame.gameScore;
			nextLevel.totalRedBloodCellsCount = statisticsLevel.redBloodCellsCount;
			nextLevel.redBloodCellsCount = statisticsLevel.redBloodCellsCount;
			nextLevel.bonusMultipleCount = statisticsLevel.bonusMultipleCount;
			Storage.Save(nextLevel);
		} 
		else 
		{
			levelStarted = false;
		}		
	}
	
	/// <summary>
	/// Closes the level menu and saves the finished level's statistics. If the game ended it
	/// returns to the main menu through PauseGame; otherwise it loads the statistics
	/// EnableLevelMenu seeded for the next level and starts that level.
	/// </summary>
	public void LevelMenuDone() 
	{
		EnableLevelMenu(false);
		Storage.Save(statisticsLevel);
		
		if(statisticsLevel.redBloodCellsCount==0) 
		{
			PauseGame();
		}
		else if(statisticsGame.gameOver) 
		{
			PauseGame();
		} 
		else 
		{
			statisticsLevel = new StatisticsLevel();
			Storage.Load(out statisticsLevel, statisticsGame.gameLevel);
			
			EnableGamePlaying(true);
			StartCoroutine(StartLevel(statisticsLevel.level));
		}
	}	
	
	/// <summary>
	/// Destroys one particle. It records statistics unless destroyedBy is None, spawns coloured
	/// explosions, returns the particle to the pool and plays the sound on the first explosion.
	/// After losing a red cell or a harmful particle it schedules an end-of-level check delayed by
	/// the explosion's duration. A null rigidbody does nothing.
	/// </summary>
	private void ExplodeParticle(Rigidbody rb, DESTROYED_BY destroyedBy, AudioClip ac) 
	{
		if(null != rb) 
		{
			// instantiate all the colors on the particle...
			// remove color and texture names, split by colors
			// modify statistics

			if(destroyedBy != DESTROYED_BY.None) {
				AddPointsAndStatisticsToLevel(rb.gameObject, destroyedBy);
			}

			ParticleSystem[] particleSystem = new ParticleSystem[2];
			if(rb.tag == PARTICLE_TAG.Protect) 
			{
				particleSystem[0] = Instantiate(explosion_redBloodCell, rb.transform.position, rb.transform.rotation) as ParticleSystem;
			}
			else if(rb.tag == PARTICLE_TAG.ProtectDestroyed) 
			{
				particleSystem[0] = Instantiate(explosion_redBloodCellDestroyed, rb.transform.position, rb.transform.rotation) as ParticleSystem;
			}
			else 
			{
				string textureName = string.Empty;
				if(null == rb.gameObject.renderer) 
				{
					Renderer childRenderer = rb.gameObject.GetComponentInChildren<Renderer>();
					if(null != childRenderer) // should not happen
					{
						textureName = childRenderer.material.mainTexture.name;
					}
				}
				else 
				{
					textureName = rb.gameObject.renderer.material.mainTexture.name;
				}
				// Colour words come from the texture name up to the first "__", split on "_". For
				// example, "green_yellow__x" gives green and yellow, which makes two explosions.
				string[] srcDel = new string[] {"__"};
				char[] mainDel = "_".ToCharArray();
				string[] colorNames = textureName.Split(srcDel, StringSplitOptions.None);
				colorNames = colorNames[0].Split(mainDel);

				// create particle system for each color name...
				for(int i = 0; i < colorNames.Length; i++)
				{
					// greenLight and blueLight are tested before green and blue because "green"
					// and "blue" are prefixes of them; unmatched words fall back to the red
					// explosion.
					if(colorNames[i].StartsWith("greenLight"))
					{
						particleSystem[i] = Instantiate(explosion_greenLight, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else if(colorNames[i].StartsWith("blueLight"))
					{
						particleSystem[i] = Instantiate(explosion_blueLight, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else if(colorNames[i].StartsWith("green"))
					{
						particleSystem[i] = Instantiate(explosion_green, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else if(colorNames[i].StartsWith("orange"))
					{
						particleSystem[i] = Instantiate(explosion_orange, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else if(colorNames[i].StartsWith("blue"))
					{
						particleSystem[i] = Instantiate(explosion_blue, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else if(colorNames[i].StartsWith("yellow"))
					{
						particleSystem[i] = Instantiate(explosion_yellow, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else if(colorNames[i].StartsWith("white") || colorNames[i].StartsWith("grey"))
					{
						particleSystem[i] = Instantiate(explosion_white, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else if(colorNames[i].StartsWith("purple"))
					{
						particleSystem[i] = Instantiate(explosion_purple, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else if(colorNames[i].StartsWith("pink"))
					{
						particleSystem[i] = Instantiate(explosion_pink, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
					else
					{
						particleSystem[i] = Instantiate(explosion_red, rb.transform.position, rb.transform.rotation) as ParticleSystem;
					}
				} // for
			} // else
		
			rb.gameObject.SetActive(false);
			inactiveParticles.Add(rb.gameObject);
			activeParticles.Remove(rb.gameObject);
		
			for(int i = 0; i < particleSystem.Length; i++)
			{
				if(null != particleSystem[i]){ 
					// Each explosion object lives for its duration plus the particles' start
					// lifetime, long enough for the last particles to fade.
					GameObject.Destroy(particleSystem[i].gameObject, particleSystem[i].duration+ particleSystem[i].startLifetime);
				}
			}
			if(null != particleSystem[0].audio) 
			{
				float dist = Vector3.Distance(player1.transform.position, rb.transform.position);
				// Volume falls off with distance from the player, as 100 divided by the distance:
				// 200 units gives 0.5 and 50 units gives 2.
				particleSystem[0].audio.volume = (1/dist) * 100;
				particleSystem[0].audio.clip = ac;
				particleSystem[0].audio.Play();
			}	
							
			if(rb.tag == PARTICLE_TAG.DestroyHarmful || rb.tag == PARTICLE_TAG.Protect) 
			{
				StartCoroutine(CheckEndOfLevel(particleSystem[0].duration));
			}
		} // null rigid body
	}
	
	/// <summary>
	/// Adds one red cell during play. A pooled red cell is reused if there is one; otherwise one is
	/// built from particleList[0], which GetLevelInformation always fills with red cells. The
	/// placement loop then puts it at the first slot it reaches, and its velocity starts at once
	/// because the game is already running.
	/// </summary>
	private void SpawnBonusRedBloodCell() 
	{
		GameObject go = FindInactiveRedBloodCell();
		if(null != go) 
		{
			levelParticles.Add(go);
			inactiveParticles.Remove(go);
		}
		else 
		{
			ParticleInformation newParticle = new ParticleInformation(levelInformation.particleList[0]);
			newParticle.count = 1;
			SetupInactiveLevelParticles(newParticle);
			// SetupInactiveLevelParticles appends, so the new cell is the last element.
			go = levelParticles[levelParticles.Count - 1];
		}
        statisticsLevel.redBloodCellsCount++;
        statisticsLevel.totalRedBloodCellsCount++;
		ActivateLevelParticles(false);
		TurnOnParticleVelocity(go, true);

		if(GameSettings.showHints) 
		{
			StartCoroutine(ShowPlayerHintText("Bonus Red Blood Cell", 2, true));
		}
		AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.newRBC_AudioClip, true);
	}
	
	/// <summary>
	/// Updates statisticsLevel for one destroyed or stored particle and then awards points. Red
	/// cells lower the count and record the cause. Stored bonuses can spawn red cells. Captures and
	/// laser kills lower the matching missed or remaining counters and may play hints. Objects
	/// without a rigidbody are ignored.
	/// </summary>
	private void AddPointsAndStatisticsToLevel(GameObject go, DESTROYED_BY destroyedBy) 
	{
		if(null == go.rigidbody) 
			return;
	
		if(go.tag == PARTICLE_TAG.Protect) 
		{ 
			statisticsLevel.redBloodCellsCount--;
			statisticsLevel.lastChange = Time.time;
			if(destroyedBy == DESTROYED_BY.Harmful) 
			{
				statisticsLevel.redBloodCellsDestroyedByHarmfulCount++;
			}
			else if(destroyedBy == DESTROYED_BY.Laser) 
			{
				statisticsLevel.redBloodCellsDestroyedByPlayerCount++;
				if(GameSettings.showHints) 
				{
					StartCoroutine(ShowPlayerHintText("Protect the Red Blood Cells", 1, false));
				}
				// Plays the protect-cells reminder on every fifth red cell lost to any cause,
				// counted when the player's shot is the loss. For example, 3 losses to harmful
				// particles plus 2 shots make 5 and trigger it.
				if( (statisticsLevel.redBloodCellsDestroyedByPlayerCount + statisticsLevel.redBloodCellsDestroyedByHarmfulCount) % 5 == 0) 
				{
					AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.protectRBCs_AudioClip, true);
				}
			}
		}
		else 
		{
			if(destroyedBy == DESTROYED_BY.Store) 
			{
				if(go.tag == PARTICLE_TAG.Bonus) 
				{
					// At the red cell cap a stored bonus is still removed, but no cell spawns and
					// the store and missed counters are left as they were.
					if(statisticsLevel.redBloodCellsCount < maxRedBloodCells) 
					{
						statisticsLevel.bonusStoreCount++;
						statisticsLevel.bonusMissedCount--;
						SpawnBonusRedBloodCell();
					}
					else 
					{
						StartCoroutine(ShowPlayerHintText("Maximum Red Blood Cells", 2, true));
					}
				}			
				else if(go.tag == PARTICLE_TAG.BonusMultiple) 
				{
					statisticsLevel.bonusMultipleCount++;
					statisticsLevel.bonusMultipleStoreCount++;
					statisticsLevel.bonusMultipleMissedCount--;
					// Each stored BonusMultiple advances a counter; reaching bonusMultipleMax
					// spawns a red cell and restarts the counter at 0, as long as the cap allows.
					if(statisticsLevel.bonusMultipleCount == statisticsLevel.bonusMultipleMax) 
					{
						if(statisticsLevel.redBloodCellsCount < maxRedBloodCells) 
						{
							SpawnBonusRedBloodCell();
							statisticsLevel.bonusRedBloodCellCount++;
							statisticsLevel.bonusMultipleCount = 0;
						}
						else 
						{
							StartCoroutine(ShowPlayerHintText("Maximum Red Blood Cells", 2, true));
						}
					}
					else 
					{
						if(GameSettings.showHints) 
						{
							StartCoroutine(ShowPlayerHintText("Bonus Collected", 2, true));
						}
						AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.bonusCollected_AudioClip, false);
					} // else
				} // else
			} // store action	
			else if(destroyedBy == DESTROYED_BY.Capture) 
			{
				if(go.tag == PARTICLE_TAG.DestroyOther || go.tag == PARTICLE_TAG.DestroyCapture) 
				{
					statisticsLevel.destroyedOtherByCapture++;
					statisticsLevel.otherMissed--;
				}
				else 
				{
					statisticsLevel.destroyedByCapture++;
					if(go.tag == PARTICLE_TAG.DestroyHarmful) 
					{
						statisticsLevel.harmfulCount--;
					}
				}
			} // destroyed by capture
			else if(destroyedBy == DESTROYED_BY.Laser) 
			{ // laser destroyed...
				if(go.tag == PARTICLE_TAG.DestroyHarmful) 
				{
					statisticsLevel.harmfulCount--;
					if(GameSettings.showHints && statisticsLevel.harmfulCount == 1) 
					{
						StartCoroutine(ShowPlayerHintText("1 Enemy Left", 3, true));
						AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.ememyLeft_AudioClip, true);
					}
				}
				if(go.tag != PARTICLE_TAG.Protect) 
				{
					if(go.tag == PARTICLE_TAG.Bonus) 
					{
						statisticsLevel.destroyedBonusByLaser++;
						statisticsLevel.bonusMissedCount--;
						if(GameSettings.showHints) 
						{
							StartCoroutine(ShowPlayerHintText("Bonus Destroyed", 1, false));
						}
						AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.bonusDestroyed_AudioClip, false);
						if( statisticsLevel.level <= maxVoiceHintLevel) 
						{
							AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.whiteBloodCells_AudioClip, true);
						}
					} 
					else if(go.tag == PARTICLE_TAG.BonusMultiple) 
					{
						statisticsLevel.destroyedBonusMultipleByLaser++;
						statisticsLevel.bonusMultipleMissedCount--;
						if(GameSettings.showHints) 
						{
							StartCoroutine(ShowPlayerHintText("Bonus Destroyed", 1, false));
						}
						AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.bonusDestroyed_AudioClip, false);
						if( statisticsLevel.level <= maxVoiceHintLevel) 
						{
							AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.multipleBonuses_AudioClip, false);
						}
					}
					else if(go.tag == PARTICLE_TAG.DestroyOther || go.tag == PARTICLE_TAG.DestroyLaser ||
							go.tag == PARTICLE_TAG.DestroyMagnet) 
					{
						statisticsLevel.destroyedOtherByLaser++;
						statisticsLevel.otherMissed--;
						// These voice hints alternate between two clips, play on early levels
						// only, and wait at least 30 seconds between plays.
						if( statisticsLevel.level <= maxVoiceHintLevel && lastHintTime < Time.time) 
						{
							bool randB = (UnityEngine.Random.Range(0, 2) == 0) ? false : true;
							hintFlag = !hintFlag;
							lastHintTime = Time.time + 30;
							if(hintFlag) 
							{
								AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.locateBonuses_AudioClip, randB);
							}
							else 
							{
								AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.maximizePoints_AudioClip, randB);
							}
						}
					}
					else 
					{
						statisticsLevel.destroyedByLaser++;
					}
				} // not a protect, not a bonus
			} // destroyed by laser
		} // else rbc protect
		
		int points = 0;
		// Losses caused by harmful particles award nothing.
		if(destroyedBy == DESTROYED_BY.Harmful) 
			return; // no points if destroyed by harmful
		
		if(go.tag == PARTICLE_TAG.DestroyHarmful) 
		{
			// Captured harmful and Other particles score the base points times
			// captureDestroyPointScale, rounded up: for instance a base of 10 and a scale of 1.25
			// give 13. Laser kills score the base. Red cells and decoys fall through with 0
			// points.
			points = (destroyedBy == DESTROYED_BY.Capture) ? 
				Mathf.CeilToInt(PARTICLE_POINTS.DestroyHarmful * statisticsLevel.captureDestroyPointScale) : PARTICLE_POINTS.DestroyHarmful;
			if(destroyedBy == DESTROYED_BY.Capture) 
			{
				if(GameSettings.showHints) 
				{
					StartCoroutine(ShowPlayerHintText("Bonus Points", 2, false));
				}
				AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.bonusPoints_AudioClip, false);
			}
		}
		else if(go.tag == PARTICLE_TAG.DestroyOther) 
		{
			points = (destroyedBy == DESTROYED_BY.Capture) ? 
				Mathf.CeilToInt(PARTICLE_POINTS.DestroyOther * statisticsLevel.captureDestroyPointScale) : PARTICLE_POINTS.DestroyOther;
			if(destroyedBy == DESTROYED_BY.Capture) 
			{
				if(GameSettings.showHints) 
				{
					StartCoroutine(ShowPlayerHintText("Bonus Points", 2, false));
				}
				AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.bonusPoints_AudioClip, false);
			}
		}	
		else if(go.tag == PARTICLE_TAG.DestroyLaser) 
		{
			points = PARTICLE_POINTS.DestroyLaser;
		}	
		else if(go.tag == PARTICLE_TAG.DestroyMagnet) 
		{
			points = PARTICLE_POINTS.DestroyMagnet;
		}	
		else if(go.tag == PARTICLE_TAG.DestroyCapture) 
		{
			points = PARTICLE_POINTS.DestroyCapture;
		}	
		else if(go.tag == PARTICLE_TAG.Bonus) 
		{
			points = PARTICLE_POINTS.Bonus;
		}	
		else if(go.tag == PARTICLE_TAG.BonusMultiple) 
		{
			points = PARTICLE_POINTS.BonusMultiple;
		}
		if(points > 0) 
		{
			statisticsLevel.points += points;
			statisticsLevel.lastChange = Time.time;
		}
	}
	
	/// <summary>
	/// Every 0.25 seconds it moves pending points into the score and plays the looping count sound
	/// while points remain. Each tick moves 75 points, or ceil(points / 300) × 75 above 300: for
	/// example 1000 pending moves 300 per tick, while 200 pending takes 75, 75 and then the last
	/// 50. It restarts itself instead of looping, and its scaled-time wait makes it stall while
	/// time scale is 0.
	/// </summary>
	private IEnumerator UpdateScoreHUD() 
	{
		int pointsPerUpdate = 75;
		if(statisticsLevel.points > 0) 
		{
			if(!hud.audio.isPlaying) 
			{
				hud.audio.loop = true;
				hud.audio.time = 0;
				hud.audio.Play();
			}
			if(statisticsLevel.points > 300) 
			{
				pointsPerUpdate = Mathf.CeilToInt(statisticsLevel.points / 300f) * pointsPerUpdate;
			}
			
			if(statisticsLevel.points > pointsPerUpdate) 
			{
				statisticsLevel.points -= pointsPerUpdate;
				statisticsLevel.score += pointsPerUpdate;
			} 
			else 
			{
				statisticsLevel.score += statisticsLevel.points;
				statisticsLevel.points = 0;
			}
			
			statisticsLevel.lastChange = Time.time;
		}
		else if(hud.audio.isPlaying) 
		{
			hud.audio.Stop();
		}
		yield return new WaitForSeconds(0.25f);
		StartCoroutine(UpdateScoreHUD());
	}

	/// <summary>
	/// Reads input only while the game is neither paused nor showing the level menu. It moves and
	/// turns the player, handles the laser, gripper and replay buttons, keeps a held particle in
	/// front of the grippers and retargets the crosshair.
	/// </summary>
	void Update() 
	{
		if(!gamePaused && !levelMenuEnabled) // track camera & player while playing the game
		{
			moveDirection = new Vector3(Input.GetAxisRaw(PlayerInput.LSTICK_X) * PlayerInput.lStickInvertX, 0.0f, Input.GetAxisRaw(PlayerInput.LSTICK_Y) * PlayerInput.lStickInvertY);
			// Stick input is converted from local to world space, so movement follows where the
			// player faces, at moveSpeed units per second.
			moveDirection = transform.TransformDirection(moveDirection);			
			moveDirection *= moveSpeed;
			controller.Move(moveDirection * Time.deltaTime);
			
			rotationY = transform.localEulerAngles.y + (Input.GetAxisRaw(PlayerInput.RSTICK_X) * GameSettings.rightXAxisSensitivity) * PlayerInput.rStickInvertX;
			rotationX = transform.localEulerAngles.x + (Input.GetAxisRaw(PlayerInput.RSTICK_Y) * GameSettings.rightYAxisSensitivity) * PlayerInput.rStickInvertY;
			// ensure we stay in the tunnel
			if(rotationX < maximumY && rotationX > minimumY) 
			{
				// A forbidden pitch snaps to the nearer limit. For example, 75 degrees gives 290 -
				// 75 = 215, which is at least 90, so it snaps to 70. 250 degrees gives 40, so it
				// snaps to 290.
				if( (maximumY - rotationX) < 90) 
				{
					rotationX = maximumY;
				}
				else 
				{
					rotationX = minimumY;
				}
			}		
			transform.localEulerAngles = new Vector3(rotationX, rotationY, 0);
			
			// shoot laser to destroy particle
			if(Input.GetKeyDown(PlayerInput.BUTTON_RB))
			{
				ProcessPlayerLaserOnTarget();
			}
			
			// bolt extend, retract or destroy bonus and destroy particles (separate area of tunnel...)
			if(Input.GetKeyDown(PlayerInput.BUTTON_LB)) 
			{
				StartCoroutine(OnGripperButtonDown());
			}	
			
			// if LT is pressed, we store the bonus item or destroy the captured particle...
			if(Input.GetKeyDown(PlayerInput.BUTTON_LT)) 
			{
				// A second press is accepted only with the bolts out, a particle held and no store
				// running.
				if(gripperBoltON && capturedBoltParticle != null && gripperStoreON == false) 
				{
					StartCoroutine(OnGripperButton2ndDown());
				}
			}		
			if(Input.GetKeyDown(PlayerInput.BUTTON_U)) 
			{
				AudioDirector.Singleton.PlayLastClip();
			}	
			// update the captured (particle in grippers) particle position
			if(gripperBoltON && capturedBoltParticle != null) 
			{
				// The hold point is four gripper spans from the left gripper along the
				// left-to-right vector, then 10 units along the right gripper's forward.
				Vector3 centerOfGrips = (gripperRight.transform.position - gripperLeft.transform.position);
				centerOfGrips = gripperLeft.transform.position + (centerOfGrips * 4);
				Ray r = new Ray(centerOfGrips, gripperRight.transform.forward);
				Vector3 pos = centerOfGrips + ((r.direction) * 10);
				capturedBoltParticle.transform.position = pos;
			}
			// target the closest particle
			TargetClosestParticle();
		}
	}
	
	/// <summary>
	/// The gripper trigger catches the first particle with a rigidbody that is not a red cell,
	/// decoy, tunnel, player, laser-only or magnet-only object. It then turns itself off, so only
	/// one particle is held, stops the particle and saves its velocity for release. Laser-only and
	/// magnet-only particles get a "Use Laser" hint instead.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		if(null != other.rigidbody && capturedBoltParticle == null && 
			other.tag != PARTICLE_TAG.Protect && other.tag != PARTICLE_TAG.ProtectDestroyed &&
			!other.name.StartsWith("tunnel") && other.tag != PARTICLE_TAG.DestroyLaser && other.tag != PARTICLE_TAG.DestroyMagnet && 
			!other.name.StartsWith("player"))
		{
			gripperTriggerCollider.enabled = false;
			other.gameObject.rigidbody.useGravity = false;
			capturedBoltParticle = other.gameObject;
			capturedBoltParticleVelocity = capturedBoltParticle.rigidbody.velocity;
			other.gameObject.rigidbody.velocity = new Vector3(0f,0f,0f);
			grippers.audio.volume = volumeBolt * 2;
			grippers.audio.Play();
		}
		if(other.tag == PARTICLE_TAG.DestroyLaser || other.tag == PARTICLE_TAG.DestroyMagnet) 
		{
			if(GameSettings.showHints) 
			{
				StartCoroutine(ShowPlayerHintText("Use Laser", 1, true));
			}	
			AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.useLaser_AudioClip,false);			
		}
	}
	
	/// <summary>
	/// Finds the scene objects by exact name and caches them, hides the bolts and registers the
	/// listeners. GameObject.Find only returns active objects, so the named objects, bolts
	/// included, must be active when the scene loads.
	/// </summary>
	void Awake() 
	{
		player1 = GameObject.Find("player01");
		controller = player1.GetComponent<CharacterController>();
		
		((SceneLevelMenu)GetComponent(typeof(SceneLevelMenu))).enabled = false;
		
		gripperTriggerCollider = player1.GetComponent<SphereCollider>();
		gripperTriggerCollider.enabled = false;	
		GameObject mainCamera = GameObject.FindWithTag("MainCamera");
		playerCamera = mainCamera.camera;
		
		playerInfoText = GameObject.Find("playerInfoText");
		playerInfoText.SetActive(false);
		gripperLeft = GameObject.Find("gripperLeft");
		gripperRight = GameObject.Find("gripperRight");
		grippers = GameObject.Find("manipulatorsFinal");
		gripperBoltLeft = GameObject.Find("boltLeft").gameObject;
		gripperBoltLeftDestroy = GameObject.Find("boltLeftDestroy").gameObject;
		gripperBoltRight = GameObject.Find("boltRight").gameObject;
		gripperBoltRightDestroy = GameObject.Find("boltRightDestroy").gameObject;
		gripperBoltLeft.SetActive(false);
		gripperBoltLeftDestroy.SetActive(false);
		gripperBoltRight.SetActive(false);
		gripperBoltRightDestroy.SetActive(false);
		
		OuyaSDK.registerMenuButtonUpListener(this);
		OuyaSDK.registerMenuAppearingListener(this);
		OuyaSDK.registerPauseListener(this);
		OuyaSDK.registerResumeListener(this);
		GameSettings.registerListener(this);		
	}
	
	void Start() 
	{
		// Ensure we set a value for InstallTime (only when none is stored yet)
		string installTime = Information.getGameData("InstallTime");
		if (string.IsNullOrEmpty(installTime)) 
		{
			// InstallTime is written only when no value is stored yet.
			Information.putGameData("InstallTime", Time.time.ToString());
		}
		// Sized to match the viewport point table, which TargetClosestParticle indexes in step.
		targetRays = new Ray[targetRayViewPortPoints.Length];

		// Defaults stand in case the stored game cannot be loaded.
		statisticsGame = new StatisticsGame();
		statisticsGame.gameLevel = 1;
		statisticsGame.gameOver = true;
		Storage.Load(out statisticsGame);
		GameSettingsChange();
		
		if(!player1.audio.isPlaying) 
		{
			player1.audio.volume = GameSettings.soundVolume * 0.1f;
			player1.audio.Play();
		}
		
		gamePaused = false;
		levelStarted = false;
		// Starts in the paused state with the main menu shown; a tunnel is built so the view is
		// not empty behind it.
		PauseGame();
		// create dummy tunnel for after intro screen..
		SetupTunnel("level_1", TUNNEL_COLOR.Blue);
	}
	
	/// <summary>
	/// Swaps each position with a randomly chosen one so particle types interleave when
	/// ActivateLevelParticles takes them from the front.
	/// </summary>
	private void RandomizeInactiveParticles() 
	{
		GameObject temp;
		int idx;
		for(int i = 0; i < levelParticles.Count; i++) 
		{
			temp = levelParticles[i];
			idx = UnityEngine.Random.Range(0, levelParticles.Count);
			levelParticles[i] = levelParticles[idx];
			levelParticles[idx] = temp;
		}
	}
	
	/// <summary>
	/// Starts at level 1 with a full set of red cells, keeping only the previous high score. The
	/// fresh random CRC written to both the game and the level-1 statistics is what
	/// GetLevelInformation checks.
	/// </summary>
	public void StartNewGame() 
	{
		EnableLevelMenu(false);
		ResumeGame();
		StatisticsGame sgTemp = statisticsGame;
		statisticsGame = new StatisticsGame();
		statisticsGame.gameHighScore = sgTemp.gameHighScore;
		statisticsGame.gameLevel = 1;
		statisticsGame.gameScore = 0;
		statisticsGame.crc = UnityEngine.Random.Range(1, int.MaxValue);
		Storage.Save(statisticsGame);
		
		statisticsLevel = new StatisticsLevel();
		statisticsLevel.crc = statisticsGame.crc;
		statisticsLevel.level = statisticsGame.gameLevel;
		statisticsLevel.totalRedBloodCellsCount = maxRedBloodCells;
		statisticsLevel.redBloodCellsCount = maxRedBloodCells;
		statisticsLevel.score = 0;
		statisticsLevel.points = 0;
		Storage.Save(statisticsLevel);
		
		StartCoroutine(StartLevel(statisticsGame.gameLevel));
	}
	
	/// <summary>
	/// Continues the stored game. A finished game or level 0 is ignored, and a level already
	/// running is simply resumed. Otherwise the stored statistics for the saved level are loaded
	/// and, if that succeeds, the level is started.
	/// </summary>
	public void ResumePreviousGame() 
	{
		Storage.Load(out statisticsGame);
		if(statisticsGame.gameOver || statisticsGame.gameLevel == 0) 
		{
			return;
		}
		if(levelStarted) 
		{
			ResumeGame();
			return;
		}
		
		levelStarted = true;
		statisticsLevel = new StatisticsLevel();
		statisticsLevel.level = statisticsGame.gameLevel;
		if(Storage.Load(out statisticsLevel, statisticsGame.gameLevel)) 
		{
			ResumeGame();
			StartCoroutine(StartLevel(statisticsLevel.level));
		}
	}
	
	/// <summary>
	/// Shows or hides every magnet and booster; magnet sounds follow visibility.
	/// </summary>
	private void EnableLevelAdditions(bool enable = true) 
	{
		foreach(GameObject go in particleMagnets) 
		{
			go.SetActive(enable);
			if(enable) {
				go.audio.Play();
			}
			else {
				go.audio.Stop();
			}
		}
		foreach(GameObject go in particleBoosters) 
		{
			go.SetActive(enable);
		}
		
	}
	
	/// <summary>
	/// Switches gameplay objects on or off and freezes or releases the particles. The time scale is
	/// set to 1 before anything else when velocity is enabled, and to 0 only at the end when it is
	/// disabled. Disabling also forces a retract by clearing the busy flag first, but under a zero
	/// time scale that retract's wait completes only after time runs again.
	/// </summary>
	private void EnableGamePlaying(bool enable = true, bool enableVelocity = true) 
	{
		if(enableVelocity) 
		{
			Time.timeScale = 1;
		}
		
		
		hud.SetActive(enable);
		if(false == enable) 
		{
			if(gripperBoltON) 
			{
				gripperButtonBusy = false;
				StartCoroutine(OnGripperButtonDown());
			}			
			playerInfoText.SetActive(false);
		}
		grippers.SetActive(enable);
		laserGun.SetActive(enable);
		crossHair.SetActive(enable);
		guide.SetActive(enable);
		EnableLevelAdditions(enable);
		StartCoroutine(TurnOnLevelParticlesVelocity(enableVelocity));
		if(!enableVelocity) 
		{
			Time.timeScale = 0;
		}
	}
	
	public void GameSettingsChange() 
	{
		// Sound volume is scaled by 0.1: a setting of 5 gives 0.5.
		player1.audio.volume = GameSettings.soundVolume * 0.1f;
		
		GetComponent<PlayerInput>().InvertLeftJoystickY(GameSettings.invertLeftYAxis);
		GetComponent<PlayerInput>().InvertRightJoystickY(GameSettings.invertRightYAxis);
	}
	
	/// <summary>
	/// Stops play, freezes time and shows the main menu. The level menu is hidden without clearing
	/// levelMenuEnabled, so ResumeGame can bring it back.
	/// </summary>
	public void PauseGame() 
	{
		gamePaused = true;
		EnableGamePlaying(false, false);
		// Scene Main Menu
		((SceneMainMenu)GetComponent(typeof(SceneMainMenu))).enabled = true;
		// in case we're pausing during level end...
		if(levelMenuEnabled) 
		{
			((SceneLevelMenu)GetComponent(typeof(SceneLevelMenu))).enabled = false;
		}
	}

	/// <summary>
	/// Hides the main menu. If a level menu was pending, time runs again but gameplay objects stay
	/// hidden and the level menu returns; otherwise play resumes.
	/// </summary>
	private void ResumeGame() 
	{
		((SceneMainMenu)GetComponent(typeof(SceneMainMenu))).enabled = false;
		if(levelMenuEnabled) 
		{
			EnableGamePlaying(false);
			((SceneLevelMenu)GetComponent(typeof(SceneLevelMenu))).enabled = true;
		}
		else 
		{
			EnableGamePlaying(true);
		}
		gamePaused = false;		
	}
	#endregion

}
