/*
 * Describes one kind of particle to spawn: the object to use, how many, its tag, size, speed
 * boost, texture resource name and material scale.
 */
using UnityEngine;

public class ParticleInformation {
	
	public GameObject 	go;
	public int 			count;
	public string 		tag;
	public float 		scale;
	public float 		velocityBoost;
	public Vector2 		materialScale;
	public string 		textureName; // this is resource name, not actual material name

	/// <summary>
	/// Copies every field except textureName, which stays null in the copy. The go reference is
	/// shared, not duplicated.
	/// </summary>
	public ParticleInformation(ParticleInformation ipi) {
		go 			= ipi.go;
		count 		= ipi.count;
		tag 		= ipi.tag;
		scale 		= ipi.scale;
		velocityBoost = ipi.velocityBoost;
		materialScale = ipi.materialScale;
	}

	public ParticleInformation(
			GameObject igo, 
			int icount, 
			string itag, 
			float iscale, 
			float ivelocityBoost,
			string itextureName,
			Vector2 imaterialScale){
		go 			= igo;
		count 		= icount;
		tag 		= itag;
		scale 		= iscale;
		velocityBoost = ivelocityBoost;
		materialScale = imaterialScale;
		textureName = itextureName;
	}
	
}
