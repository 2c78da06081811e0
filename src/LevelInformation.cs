/*
 * Plain data holder for one level's settings: its speeds, scoring scale, colours, magnet and
 * booster counts, tunnel detail and particle spawn list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInformation {
	
	public int level;
	public string levelResourceName;
	public float bloodFlowVelocity;
	public float harmfulBoostVelocity;
	public float pointScale;
	public string storyLine;
	
	public Color tunnelColor;
	public Color laserColor;
	
	public int magnets;
	public int boosters;
	
	public TunnelDetails tunnelDetails;
	
	public List<ParticleInformation> particleList;
	
}
