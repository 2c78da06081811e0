/*
 * Describes one designer level as XML attributes on a CreatorLevelInformation root element, which
 * Storage writes and reads with XmlSerializer. Because XmlSerializer builds the object with the
 * parameterless constructor, any attribute absent from the XML keeps the initializer value shown
 * here.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRootAttribute("CreatorLevelInformation")]
public class CreatorLevelInformation
{
	
	[XmlAttributeAttribute("tunnelColorIdx")]
	public int tunnelColorIdx = 0;
	
	[XmlAttributeAttribute("laserColorIdx")]
	public int laserColorIdx = 0;
	
	[XmlAttributeAttribute("harmfulBoostVelocity")]
	public float harmfulBoostVelocity = 0;
	
	[XmlAttributeAttribute("magnets")]
	public int magnets = 0;
	
	[XmlAttributeAttribute("boosters")]
	public int boosters = 0;
	
	[XmlAttributeAttribute("version")]
	public int version = 1;
	
	/// <summary>
	/// Storage names the file after this value, as CreatorLevelInformation_{level}.xml.
	/// </summary>
	[XmlAttributeAttribute("level")]
	public int level = 1;
	
	[XmlAttributeAttribute("levelResourceNameIdx")]
	public int levelResourceNameIdx = 1;
	
	[XmlAttributeAttribute("pointScale")]
	public float pointScale = 1.0f;
	
	[XmlAttributeAttribute("bloodFlowVelocity")]
	public float bloodFlowVelocity = 20.0f;
	
	// allow 19 particle types
	[XmlAttributeAttribute("particleCounts")]
	public int[] particleCounts = new int[19];
}
