/*
 * Holds a tunnel detail texture and its tile counts along x and y.
 */
using UnityEngine;

public class TunnelDetails {
	
	public Texture detail;
	public int tile_x;
	public int tile_y;
	
}
