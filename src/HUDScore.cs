/*
 * Shows the running score, pending points, level, bonus progress and red blood cell count on five
 * text meshes. It rewrites them only when the player's level statistics carry a new change stamp.
 * Awake finds the player's movement component and each text mesh by object name, so all of those
 * objects must exist when the scene loads.
 */
using UnityEngine;

public class HUDScore : MonoBehaviour {
	
	private TextMesh gameScore;
	private TextMesh gamePoints;
	private TextMesh levelNumber;
	private TextMesh bonusOfText;
	private TextMesh redBloodCellCount;
	
	private PlayerMove playerMoveScript;
	private StatisticsGame statisticsGame;

	private float lastChange ;
	
	void OnGUI () {
			
		statisticsGame = playerMoveScript.GetGameStatistics();
		StatisticsLevel statisticsLevel = playerMoveScript.GetLevelStatistics();
		
		if (statisticsLevel.lastChange != lastChange) {
		
			// The score shown is the game total plus the current level's score, so it keeps rising
			// within a level.
			gameScore.text = string.Format("{0}", statisticsGame.gameScore + statisticsLevel.score);
			// Zero pending points show nothing rather than "+0"; for example, 120 points show as
			// "+120".
			gamePoints.text = statisticsLevel.points == 0 ? string.Empty : "+" + statisticsLevel.points;
			levelNumber.text = string.Format("{0}", statisticsLevel.level);
			bonusOfText.text = string.Format("{0} of {1}", statisticsLevel.bonusMultipleCount, statisticsLevel.bonusMultipleMax);
			redBloodCellCount.text = string.Format("{0}", statisticsLevel.redBloodCellsCount);
				
			lastChange = statisticsLevel.lastChange;
		}
	}
	
	void Awake(){
		// Starts at -1 so the first OnGUI pass writes the texts unless a stamp is also -1.
		lastChange = -1;
		playerMoveScript = GameObject.Find("player01").GetComponent(typeof(PlayerMove)) as PlayerMove;
		gameScore 			= GameObject.Find("gameScore").GetComponent<TextMesh>();
		gamePoints 			= GameObject.Find("gamePoints").GetComponent<TextMesh>();
		levelNumber 		= GameObject.Find("levelNumber").GetComponent<TextMesh>();
		bonusOfText 		= GameObject.Find("bonusOfText").GetComponent<TextMesh>();
		redBloodCellCount 	= GameObject.Find("redBloodCellCount").GetComponent<TextMesh>();
	}

}
