/*
 * Holds game-wide constants: the tunnel colour palette, the tag strings given to particle objects
 * and the points each particle kind is worth. The colour names and the colour list are parallel
 * arrays, so a name and its colour share an index. ColorIndex maps a colour back to that index.
 */
using UnityEngine;

public static class TUNNEL_COLOR
{
   	public static Color Green 		= new Color	( 0.00f, 0.83f, 0.09f, 1);
   	public static Color Purple 		= new Color	( 0.65f, 0.00f, 1.00f, 1);
   	public static Color Red 		= new Color	( 1.00f, 0.00f, 0.00f, 1);
   	public static Color Orange 		= new Color	( 1.00f, 0.39f, 0.00f, 1);
   	public static Color GreenLime 	= new Color	( 0.29f, 0.79f, 0.00f, 1);
   	public static Color BlueSteel 	= new Color	( 0.00f, 0.46f, 0.79f, 1);
   	public static Color BlueGreen 	= new Color	( 0.00f, 0.79f, 0.63f, 1);
   	public static Color Violet 		= new Color	( 0.79f, 0.00f, 0.74f, 1);
   	public static Color Yellow	 	= new Color	( 0.68f, 0.75f, 0.00f, 1);
   	public static Color Grey 		= new Color	( 0.55f, 0.55f, 0.55f, 1);
   	public static Color Blue	 	= new Color	( 0.14844f, 0.36328f, 1.0f, 1);
	
	/// <summary>
	/// The order must match colorsList entry for entry, because a name is looked up by the index
	/// that ColorIndex returns.
	/// </summary>
	public static string[] colorNames = new string[] {
		"Green",
		"Purple",
		"Red",
		"Orange",
		"GreenLime",
		"BlueSteel",
		"BlueGreen",
		"Violet",
		"Yellow",
		"Grey",
		"Blue",
	};
	
	public static Color[] colorsList = new Color[] {
		Green,
		Purple,
		Red,
		Orange,
		GreenLime,
		BlueSteel,
		BlueGreen,
		Violet,
		Yellow,
		Grey,
		Blue,
	};
	
	/// <summary>
	/// Walks the palette in order and returns the first entry equal to the colour under Color's ==
	/// operator. Red gives 2, and a colour not in the palette gives -1.
	/// </summary>
	public static int ColorIndex(Color color) {
		for (int i=0; i<colorsList.Length; ++i) { 
			if (colorsList[i] == color) {
				return i;
			}			
		}	
		
		return -1;
	}
}

public static class PARTICLE_TAG
{
	public const string Protect 				= "Protect";
	public const string DestroyOther 			= "DestroyOther";
	public const string DestroyHarmful 		= "DestroyHarmful";
	public const string DestroyLaser 			= "DestroyLaser";
	public const string DestroyCapture 		= "DestroyCapture";
	public const string DestroyMagnet 			= "DestroyMagnet";
	public const string Bonus 					= "Bonus";
	public const string BonusMultiple 			= "BonusMultiple";
	public const string ProtectDestroyed 		= "ProtectDestroyed";
}

/// <summary>
/// Keyed by the same names as the particle tags. Protect and ProtectDestroyed are worth nothing.
/// </summary>
public class PARTICLE_POINTS
{
	public static int Protect 			= 0;
	public static int ProtectDestroyed 	= 0;
	public static int DestroyOther 		= 120;
	public static int DestroyHarmful 	= 100;
	public static int DestroyLaser 		= 120;
	public static int DestroyCapture 	= 150;
	public static int DestroyMagnet 	= 75;
	public static int Bonus 			= 250;
	public static int BonusMultiple 	= 150;
}
