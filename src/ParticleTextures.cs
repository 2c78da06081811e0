/*
 * Loads every texture under the Textures/Particles resource folder into a static list on Start,
 * then answers lookups from that list. Textures can be found by exact name, by name prefix, by
 * names lacking one or two substrings, or all at once. ExtractScaleFromName parses scale pairs
 * from the suffix of a texture name, and Randomize shuffles a list in place. Lookups find nothing
 * until Start has run. The list is static and Start fills it afresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleTextures : MonoBehaviour 
{
    static List<Texture2D> particleTextures = new List<Texture2D>();
	
	private static ParticleTextures m_instance = null;
	
	// Use this for initialization
	void Start () 
	{
        particleTextures.Clear();
        Object[] particleTexturesArray = Resources.LoadAll("Textures/Particles");
        Texture2D rTexture2D = (Texture2D)particleTexturesArray[Random.Range(0, particleTexturesArray.Length)];
        
        for (int i = 0; i < particleTexturesArray.Length; i++)
        {
            rTexture2D = (Texture2D)particleTexturesArray[i];
            particleTextures.Add(rTexture2D);
        }
	}

    /// <summary>
    /// Returns the first texture whose name equals resourceName, or null if there is none.
    /// </summary>
    public static Texture2D Find(string resourceName)
	{
        foreach (Texture2D t in particleTextures)
		{
			if (t.name == resourceName)
			{
                return t;
			}
		}
		
		return null;
	}

    /// <summary>
    /// Builds a new list of the textures whose names begin with resourceName, in load order.
    /// </summary>
    public static List<Texture2D> StartsWith(string resourceName)
	{
        List<Texture2D> list = new List<Texture2D>();
		
		for (int i = 0; i < ParticleTextures.particleTextures.Count; i++)
		{
            if (ParticleTextures.particleTextures[i].name.StartsWith(resourceName))
			{
                list.Add(ParticleTextures.particleTextures[i]);
			}
		}
		
		return list;
	}

    /// <summary>
    /// Keeps the textures whose names contain neither text nor, when given, text2. When text2 is
    /// null, only text is checked.
    /// </summary>
    public static List<Texture2D> NotContain(string text, string text2 = null)
    {
        List<Texture2D> list = new List<Texture2D>();

        for (int i = 0; i < ParticleTextures.particleTextures.Count; i++)
        {
            if (!ParticleTextures.particleTextures[i].name.Contains(text))
            {
                if (text2 != null)
                {
                    if (!ParticleTextures.particleTextures[i].name.Contains(text2))
                    {
                        list.Add(ParticleTextures.particleTextures[i]);
                    }
                }
                else
                {
                    list.Add(ParticleTextures.particleTextures[i]);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Returns a new list, so callers can shuffle or change it without altering the cached
    /// textures.
    /// </summary>
    public static List<Texture2D> All()
	{
        List<Texture2D> list = new List<Texture2D>();
		
		for (int i = 0; i < ParticleTextures.particleTextures.Count; i++)
		{
            list.Add(ParticleTextures.particleTextures[i]);
		}
		
		return list;
	}

    /// <summary>
    /// Takes the part after the last "--" and splits it at '-' into x_y pairs. For the sample name
    /// below, this gives (1,3), (2,4), (3,3), (4,2), (5,1) and (6,1). Without "--", LastIndexOf
    /// returns -1, so parsing starts at the second character of the whole name. int.Parse then
    /// throws unless that text is numeric.
    /// </summary>
    public static List<Vector2> ExtractScaleFromName(string textureName)
    {
        //BlackHole_Harmful::particle_1_white-8x8--1_3-2_4-3_3-4_2-5_1-6_1
        List<Vector2> v = new List<Vector2>();

        string[] array = textureName.Substring(textureName.LastIndexOf("--") + 2).Split('-');

        foreach (string item in array)
        {
            string[] scaleStrings = item.Split('_');
            Vector2 myVector2 = new Vector2(int.Parse(scaleStrings[0]), int.Parse(scaleStrings[1]));
            v.Add(myVector2);
        }

        return v;
    }

    /// <summary>
    /// Swaps each position with a random position anywhere in the list. It returns the same list
    /// object, so the caller's list is shuffled in place.
    /// </summary>
    public static List<Texture2D> Randomize(List<Texture2D> list)
    {
        Texture2D t;
        int rand;
        for (int i = 0; i < list.Count; i++)
        {
            t = list[i];
            rand = Random.Range(0, list.Count);

            list[i] = list[rand];
            list[rand] = t;
        }

        return list;
    }

    /// <summary>
    /// Finds the component on the object named ParticleTextures on first use and caches it. While
    /// no such object exists it returns null and tries again on the next call.
    /// </summary>
    public static ParticleTextures Singleton
	{
	    get
	    {
	        if (null == m_instance)
	        {
				GameObject GO = GameObject.Find("ParticleTextures");
				if (GO)
				{
					m_instance = GO.GetComponent<ParticleTextures>();
				}
			}

			return m_instance;
	    }
	}
}
