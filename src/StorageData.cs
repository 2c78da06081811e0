/*
 * Defines three binary-serialized records and Storage: player settings, overall game statistics
 * and per-level statistics. Storage saves and loads them under Application.persistentDataPath, in
 * files named after the current player, and keeps designer level files as XML. Each record writes
 * its fields by name in GetObjectData and reads the same names back in its deserialization
 * constructor, so the two lists must stay in step. Every Load returns false and leaves a fresh
 * default instance in its out parameter when anything fails, while Save failures are only logged.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Player options are saved as {user}_Settings.srl, and these initializers are what a player gets
/// when no file loads.
/// </summary>
[Serializable]
public class Settings : ISerializable
{
	public int    version                =   1;
	public bool   showHints				=	true;
	public bool   invertLeftYAxis       =   true;
	public bool   invertRightYAxis      =   false;
	public float  soundVolume			=	5.0f;
	public float  rightXAxisSensitivity	=	5.0f;
	public float  rightYAxisSensitivity	=	5.0f;
    public float voiceVolume = 5.0f;
	
	
	public Settings()
	{
	}
	
	/// <summary>
	/// BinaryFormatter calls this on load. Every key must be present, because GetValue throws for a
	/// missing name; a file written without, for example, voiceVolume fails here, and Storage.Load
	/// then falls back to defaults.
	/// </summary>
	public Settings(SerializationInfo info, StreamingContext ctxt)
	{
		version					= (int)info.GetValue("version", typeof(int));
		showHints				= (bool)info.GetValue("showHints", typeof(bool));
		invertLeftYAxis			= (bool)info.GetValue("invertLeftYAxis", typeof(bool));
		invertRightYAxis		= (bool)info.GetValue("invertRightYAxis", typeof(bool));
		soundVolume				= (float)info.GetValue("soundVolume", typeof(float));		
		rightXAxisSensitivity	= (float)info.GetValue("rightXAxisSensitivity", typeof(float));
		rightYAxisSensitivity	= (float)info.GetValue("rightYAxisSensitivity", typeof(float));
        voiceVolume           = (float)info.GetValue("voiceVolume", typeof(float));
	}
	
	private static AudioDirector m_instance = null;
	
	#region ISerializable members
	
	/// <summary>
	/// The key names must match those read in the constructor above; their order does not matter.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue("version", version);
		info.AddValue("showHints", showHints);
		info.AddValue("invertLeftYAxis", invertLeftYAxis);
		info.AddValue("invertRightYAxis", invertRightYAxis);
		info.AddValue("soundVolume", soundVolume);
		info.AddValue("rightXAxisSensitivity", rightXAxisSensitivity);
		info.AddValue("rightYAxisSensitivity", rightYAxisSensitivity);
        info.AddValue("voiceVolume", voiceVolume);
	}
	
	#endregion
}

/// <summary>
/// Overall progress for one player, stored as {user}_StatisticsGame.srl.
/// </summary>
[Serializable]
public class StatisticsGame : ISerializable
{
    public int    crc                     =   0;
    public int    version                 =   1;
    /// <summary>
    /// VERSION is a const, so this copies the literal and does not run the static constructor of
    /// GameSettings, which would load the settings.
    /// </summary>
    public string gameVersion             =   GameSettings.VERSION;
    public int    gameLevel               =   0;
	public int    gameHighScore           =   0;
	public int    gameScore	        	=	0;
	public bool   gameOver                =   false;

	
	public StatisticsGame()
	{
	}
	
	/// <summary>
	/// The same rule as Settings applies: all seven keys must exist in the stream.
	/// </summary>
	public StatisticsGame(SerializationInfo info, StreamingContext ctxt)
	{
        crc						= (int)info.GetValue("crc", typeof(int));
        version                 = (int)info.GetValue("version", typeof(int));
        gameVersion             = (string)info.GetValue("gameVersion", typeof(string));
        gameLevel               = (int)info.GetValue("gameLevel", typeof(int));
		gameHighScore			= (int)info.GetValue("gameHighScore", typeof(int));
		gameScore				= (int)info.GetValue("gameScore", typeof(int));
		gameOver				= (bool)info.GetValue("gameOver", typeof(bool));
	}
	
	#region ISerializable members
	
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
        info.AddValue("crc", crc);
		info.AddValue("version", version);
        info.AddValue("gameVersion", gameVersion);
		info.AddValue("gameLevel", gameLevel);
		info.AddValue("gameHighScore", gameHighScore);
		info.AddValue("gameScore", gameScore);
		info.AddValue("gameOver", gameOver);
	}
	
	#endregion
}

/// <summary>
/// Statistics for one level, stored per player as {user}_StatisticsLevel_{level}.srl.
/// </summary>
[Serializable]
public class StatisticsLevel : ISerializable
{
    public int crc = 0;
    // data version     
	public int    version                         =   1;
	public string levelName                       = string.Empty;
	public int    level                           =   0;
	public int    score							=	0;
    public int    points                          =   0;
	public int    bonusMultipleCount              =   0;
    public int    bonusMultipleMax                =   2;  
	
	// counts the amount particles for this level.
	public int    totalParticleCount		        =	0;
	public int    totalRedBloodCellsCount		    =	0;
	public int    totalBonusCount		            =	0;
	public int    totalBonusMultipleCount         =	0;
	public int    totalHarmfulCount		        =	0;
	public int    totalOtherCount   	    		=	0;

	
	// count for red blood cells
	public int    redBloodCellsCount				=	0;
	public int    redBloodCellsDestroyedByHarmfulCount	=	0;
	public int    redBloodCellsDestroyedByPlayerCount	=	0;
	
	// count for bonus stats
	public int    bonusStoreCount					=	0;
	public int    bonusMissedCount			        =	0;
	
	// count for bonus multiple stats
	public int    bonusMultipleStoreCount	        =	0;
	public int    bonusMultipleMissedCount	        =	0;
	
	// count for bonus red blood cell stats
	public int    bonusRedBloodCellCount	        =	0;

	// count for how many other things are destroyed depending on how.
	public int    destroyedByCapture				=	0;
	public int    destroyedByLaser	    			=	0;
	public int    destroyedBonusByLaser	    		=	0;
	public int    destroyedBonusMultipleByLaser     =	0;
	public int    destroyedOtherByCapture			=	0;
	public int    destroyedOtherByLaser				=	0;

	// count for how many other things are missed
	public int    otherMissed	    					=	0;
	public int    harmfulCount							=	0;
	
    // parameters to store score for destroyed things
	public float captureDestroyPointScale	    		=	3.0f;
    
    /// <summary>
    /// GetObjectData does not write lastChange, so it is never persisted and reads back as 0 after
    /// a load.
    /// </summary>
    public float lastChange = 0.0f;

	
	public StatisticsLevel()
	{
		
	}
	
	public StatisticsLevel(SerializationInfo info, StreamingContext ctxt)
	{
        crc						= (int)info.GetValue("crc", typeof(int));
        version                 = (int)info.GetValue("version", typeof(int));
		level					= (int)info.GetValue("level", typeof(int));
		levelName				= (string)info.GetValue("levelName", typeof(string));
		score					= (int)info.GetValue("score", typeof(int));
		points					= (int)info.GetValue("points", typeof(int));
		bonusMultipleCount      = (int)info.GetValue("bonusMultipleCount", typeof(int));
		bonusMultipleMax	    = (int)info.GetValue("bonusMultipleMax", typeof(int));

		totalParticleCount		= (int)info.GetValue("totalParticleCount", typeof(int));
		totalRedBloodCellsCount	= (int)info.GetValue("totalRedBloodCellsCount", typeof(int));
		totalBonusCount			= (int)info.GetValue("totalBonusCount", typeof(int));
		totalBonusMultipleCount	= (int)info.GetValue("totalBonusMultipleCount", typeof(int));
		totalHarmfulCount		= (int)info.GetValue("totalHarmfulCount", typeof(int));
		totalOtherCount			= (int)info.GetValue("totalOtherCount", typeof(int));
		
		redBloodCellsCount		= (int)info.GetValue("redBloodCellsCount", typeof(int));
		redBloodCellsDestroyedByHarmfulCount	= (int)info.GetValue("redBloodCellsDestroyedByHarmfulCount", typeof(int));
		redBloodCellsDestroyedByPlayerCount		= (int)info.GetValue("redBloodCellsDestroyedByPlayerCount", typeof(int));

		bonusStoreCount			= (int)info.GetValue("bonusStoreCount", typeof(int));
		bonusMissedCount		= (int)info.GetValue("bonusMissedCount", typeof(int));
		
		bonusMultipleStoreCount = (int)info.GetValue("bonusMultipleStoreCount", typeof(int));
		bonusMultipleMissedCount= (int)info.GetValue("bonusMultipleMissedCount", typeof(int));
		
		bonusRedBloodCellCount	= (int)info.GetValue("bonusRedBloodCellCount", typeof(int));

		destroyedByCapture		= (int)info.GetValue("destroyedByCapture", typeof(int));
		destroyedByLaser 		= (int)info.GetValue("destroyedByLaser", typeof(int));
		destroyedBonusByLaser	= (int)info.GetValue("destroyedBonusByLaser", typeof(int));
		destroyedBonusMultipleByLaser	= (int)info.GetValue("destroyedBonusMultipleByLaser", typeof(int));
		destroyedOtherByCapture	= (int)info.GetValue("destroyedOtherByCapture", typeof(int));
		destroyedOtherByLaser	= (int)info.GetValue("destroyedOtherByLaser", typeof(int));

		otherMissed				= (int)info.GetValue("otherMissed", typeof(int));
		harmfulCount				= (int)info.GetValue("harmfulCount", typeof(int));

		captureDestroyPointScale = (float)info.GetValue("captureDestroyPointScale", typeof(float));
	}
	
	#region ISerializable members
	
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
        info.AddValue("crc", crc);
		info.AddValue("version", version);
		info.AddValue("levelName", levelName);
		info.AddValue("level", level);
		info.AddValue("score", score);
		info.AddValue("points", points);
		info.AddValue("bonusMultipleCount", bonusMultipleCount);
        info.AddValue("bonusMultipleMax", bonusMultipleMax);

		info.AddValue("totalParticleCount", totalParticleCount);
		info.AddValue("totalRedBloodCellsCount", totalRedBloodCellsCount);
		info.AddValue("totalBonusCount", totalBonusCount);
		info.AddValue("totalBonusMultipleCount", totalBonusMultipleCount);
		info.AddValue("totalHarmfulCount", totalHarmfulCount);
		info.AddValue("totalOtherCount", totalOtherCount);

		info.AddValue("redBloodCellsCount", redBloodCellsCount);
		info.AddValue("redBloodCellsDestroyedByHarmfulCount", redBloodCellsDestroyedByHarmfulCount);
		info.AddValue("redBloodCellsDestroyedByPlayerCount", redBloodCellsDestroyedByPlayerCount);

		info.AddValue("bonusStoreCount", bonusStoreCount);
		info.AddValue("bonusMissedCount", bonusMissedCount);

		info.AddValue("bonusMultipleStoreCount", bonusMultipleStoreCount);
		info.AddValue("bonusMultipleMissedCount", bonusMultipleMissedCount);

		info.AddValue("bonusRedBloodCellCount", bonusRedBloodCellCount);

		info.AddValue("destroyedByCapture", destroyedByCapture);
		info.AddValue("destroyedByLaser", destroyedByLaser);
		info.AddValue("destroyedBonusByLaser", destroyedBonusByLaser);
		info.AddValue("destroyedBonusMultipleByLaser", destroyedBonusMultipleByLaser);
		info.AddValue("destroyedOtherByCapture", destroyedOtherByCapture);
		info.AddValue("destroyedOtherByLaser", destroyedOtherByLaser);

		info.AddValue("otherMissed", otherMissed);
		info.AddValue("harmfulCount", harmfulCount);

		info.AddValue("captureDestroyPointScale", captureDestroyPointScale);
	}
	
	#endregion
}

/// <summary>
/// Each Save or Load overload picks its file from the record type, the current user name and, for
/// levels, the level number.
/// </summary>
public class Storage
{
	
	public static string LAST_USER_KEY			= "LastUserName";
	
	/// <summary>
	/// In these patterns {0} is the user name from UserName() and {1} the level number, so user
	/// Default with level 3 gives Default_StatisticsLevel_3.srl. Creator level names use only the
	/// level number, so all users share them.
	/// </summary>
	public static string settingsFilePath		= "{0}_Settings.srl";
	public static string statisticsLevelFilePath	= "{0}_StatisticsLevel_{1}.srl";
	public static string statisticsGameFilePath	= "{0}_StatisticsGame.srl";
    public static string creatorLevelFilePath   = "CreatorLevelInformation_{0}.xml";
    /// <summary>
    /// This is the resource name looked up under StreamingAssets/ with Resources.Load when no saved
    /// creator file exists. It has no extension because Resources names omit it.
    /// </summary>
    public static string creatorLevelAssetFile = "CreatorLevelInformation_{0}";

    /// <summary>
    /// Reads the last user name from the OUYA game data; a null or empty value becomes Default, so
    /// every file name gets a non-empty prefix.
    /// </summary>
    static string UserName()
    {
        // for now: check if the override value set in OUYA
        string userName = OuyaSDK.getGameData(LAST_USER_KEY);
        
        if(string.IsNullOrEmpty(userName))
        {
            userName = "Default";
        }
        
        return userName;
    }
    
	#region Platform Integration support
	
	static string PlatformDataPath()
	{
		// The path ends with a separator so the file name patterns can be appended directly.
		return Application.persistentDataPath + "/";
	}
	#endregion

	public static void Save(Settings data)
	{
		string filePath = PlatformDataPath()+string.Format(settingsFilePath,UserName());
		Save(data,filePath);
	}
	
	/// <summary>
	/// data is filled with a fresh Settings first, so the out value is defined even when File.Open
	/// or Deserialize throws. The bare catch turns every failure into a log line and false.
	/// </summary>
	public static bool Load(out Settings data)
	{
		data = new Settings();
		// Check if we have a save game
		
		string filePath = PlatformDataPath()+string.Format(settingsFilePath,UserName());
		Stream stream = null;
		
		try
		{
			stream = File.Open(filePath, FileMode.Open);
			BinaryFormatter bf = new BinaryFormatter();
			
			// The binder resolves stored type names against the running assembly and rejects any
			// type other than the three records.
			bf.Binder = new VersionDeserializationBinder();
				
			// The cast throws if the stream holds another record type, and the catch handles that
			// like any other failure.
			data = (Settings)bf.Deserialize(stream);
			
			stream.Close();
			return true;
		}
		catch
		{
			if(null != stream) stream.Close();
			Debug.Log("Unable to load settings. User: "+UserName());
		}
		
		return false;
	}
	
	public static void Save(StatisticsGame data)
	{
		string filePath = PlatformDataPath()+string.Format(statisticsGameFilePath,UserName());
        Save(data,filePath);
	}
	
	/// <summary>
	/// Follows the same pattern as the Settings overload, for {user}_StatisticsGame.srl.
	/// </summary>
	public static bool Load(out StatisticsGame data)
	{
        data = new StatisticsGame();
		Stream stream = null;

		try
		{
	        // Check if we have a save game
            string filePath = PlatformDataPath()+string.Format(statisticsGameFilePath,UserName());
			
			stream = File.Open(filePath, FileMode.Open);
			BinaryFormatter bf = new BinaryFormatter();
			
			bf.Binder = new VersionDeserializationBinder();
			data = (StatisticsGame)bf.Deserialize(stream);
			
			stream.Close();
			return true;			
		}
		catch
		{
			if(null != stream) stream.Close();
			Debug.Log("Unable to load game statistics data. User: "+UserName());			
		}
						
		return false;
	}

	public static void Save(StatisticsLevel data)
	{
		// The file is chosen by data.level, so saving two records with the same level for the same
		// user keeps only the later one.
		string filePath = PlatformDataPath()+string.Format(statisticsLevelFilePath,UserName(),data.level);
        Save(data,filePath);
	}
	
	/// <summary>
	/// The level comes from the argument, not from stored data. On failure data is a default
	/// StatisticsLevel whose level field stays 0, not the requested level.
	/// </summary>
	public static bool Load(out StatisticsLevel data,int level)
	{
        data = new StatisticsLevel();
		Stream stream = null;
		
		// Check if we have a save game

		try
		{
            string filePath = PlatformDataPath()+string.Format(statisticsLevelFilePath,UserName(),level);
			
			stream = File.Open(filePath, FileMode.Open);
			BinaryFormatter bf = new BinaryFormatter();
			
			bf.Binder = new VersionDeserializationBinder();
			data = (StatisticsLevel)bf.Deserialize(stream);
			
			stream.Close();

			return true;						
			
		}
		catch
		{
			if(null != stream) stream.Close();
    		Debug.Log("Unable to load statistics data for level "+level+". User: "+UserName());
		}

		return false;
	}

    /// <summary>
    /// Errors from opening or serializing are logged and swallowed, so the caller gets no signal.
    /// </summary>
    public static void Save(CreatorLevelInformation data)
    {
        // the file is overwritten if it already exists
        string filePath = PlatformDataPath() + string.Format(creatorLevelFilePath, data.level);
        
        try
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(CreatorLevelInformation));
            FileStream file = new FileStream(filePath, FileMode.Create);
            
            xmlSerializer.Serialize(file, data);
            file.Close();
        }
        catch
        {
            Debug.Log("Unable to save creator level information for level: "+data.level);
        }
    }

    /// <summary>
    /// Looks for a saved file first and only then for a bundled resource. data.level is set before
    /// either attempt, so a failed load still returns an object for the requested level. A
    /// successful load replaces that object entirely.
    /// </summary>
    public static bool Load(out CreatorLevelInformation data, int level)
    {
        bool assetFile = false;
        string filePath = string.Empty;
        
        data = new CreatorLevelInformation();
        data.level = level;
        FileStream file = null;
        
        // Check if we have a save game
        try
        {
            filePath = PlatformDataPath()+ string.Format(creatorLevelFilePath, level);

            try
            {
                file = new FileStream(filePath, FileMode.Open);
            }
            catch
            {
                // Any exception from opening the saved file, such as a missing file or denied
                // access, switches to the bundled resource instead of failing.
                assetFile = true;
            }
            
            if (assetFile)
            {
                filePath = "StreamingAssets/"+string.Format(creatorLevelAssetFile, level);
                // Resources.Load returns null for an absent resource. textAsset.text then throws,
                // and the outer catch reports failure with this resource path in the log.
                TextAsset textAsset = (TextAsset) Resources.Load(filePath);
                XmlSerializer xml = new XmlSerializer(typeof(CreatorLevelInformation));
                TextReader reader = new StringReader(textAsset.text);
                
                data = xml.Deserialize(reader) as CreatorLevelInformation;
            }
            else
            {
                XmlSerializer xml = new XmlSerializer(typeof(CreatorLevelInformation));
                data = xml.Deserialize(XmlReader.Create(file)) as CreatorLevelInformation;
                
                file.Close();
            }
            
            return true;
        }
        catch
        {
            if(null != file) file.Close();
            Debug.Log("Unable to load creator level information for level:" + level +" path:"+filePath);
        }
        
        return false;
    }

    /// <summary>
    /// Checks in the same order as Load: the saved file, then the bundled resource. A missing
    /// resource leaves textAsset null, and the empty catch keeps exists false; an empty asset also
    /// counts as absent.
    /// </summary>
    public static bool CreatorLevelExists(int level)
    {
        string filePath = PlatformDataPath()+string.Format(creatorLevelFilePath, level);
        
        bool exists = File.Exists(filePath);

        if(!exists)
        {
            try
            {
                filePath = "StreamingAssets/"+string.Format(creatorLevelAssetFile, level);
                TextAsset textAsset = (TextAsset) Resources.Load(filePath);
                
                exists = textAsset.bytes.Length > 0;
            }
            catch
            {
            }
        }
        
        return exists;
    }
    
    // serializes a class to a specified file. file is overwritten if it already exists!
	static void Save(ISerializable data, string filePath)
	{
	
		try
		{
			Stream stream = File.Open(filePath, FileMode.Create);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new VersionDeserializationBinder();
			
			bf.Serialize(stream, data);
			stream.Close();
		}
		catch
		{
			Debug.Log("Unable to save file: "+filePath);
		}
	}
}

/// <summary>
/// Binds every type name read from a stream to the same name in the running assembly, whatever
/// assembly name the stream recorded.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder
{
	// only the game's own save data types may be deserialized
	static readonly Type[] allowedTypes = { typeof(Settings), typeof(StatisticsGame), typeof(StatisticsLevel) };
	
    public override Type BindToType(string assemblyName, string typeName)
    {
		// With an empty assembly or type name, null is returned and this binder chooses no type.
		if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
		{
        Type typeToDeserialize = null;
 		
		// For each assemblyName/typeName that you want to deserialize to
			assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
             
			// To the latest version of the type that you have deserialized
			typeToDeserialize = Type.GetType(string.Format("{0}, {1}",typeName, assemblyName));
			
			// Type.GetType returns null for an unknown name. Null is not in allowedTypes, so an
			// unknown name also throws.
			if (Array.IndexOf(allowedTypes, typeToDeserialize) < 0)
				throw new SerializationException("Type not allowed: " + typeName);
		
			return typeToDeserialize;
		}
		return null;
	}
}
