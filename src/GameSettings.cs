/*
 * Keeps one process-wide copy of the player settings, loaded from Storage the first time any
 * member of GameSettings is touched. The properties read and write that copy in memory only.
 * SaveSettings writes it to disk and then calls every registered listener, so a caller changes
 * several properties and then calls SaveSettings once to persist and announce them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public static class GameSettings
{
	// Game Settings Version
	public const string VERSION = "1.0.0.0";
	
	/// <summary>
	/// interface to receive notifications about game settings changes.
	/// </summary>
	public interface IGameSettingsListener
	{
		void GameSettingsChange();
	}
	/// <summary>
	/// Listeners are held in registration order, and each is called once per notification, by
	/// index.
	/// </summary>
	private static List<IGameSettingsListener> m_Listeners = new List<IGameSettingsListener>();
	
	/// <summary>
	/// The game is saved in this HideInInspector variable, this ensures the values
	/// as serialized by <see cref="Storage"/> and not the editor values.
	/// </summary>
	[HideInInspector]
	static Settings m_settings;
	
	
	/// <summary>
	/// The static constructor is automatically called just before the first access.
	/// </summary>
	static GameSettings()
	{
		m_settings = new Settings();
		// Load always assigns its out value, so if the file is missing or unreadable m_settings is
		// a fresh Settings holding its default values.
		Storage.Load(out m_settings);
		NotifyListeners();
	}
	
	/// <summary>
	/// Save this instance with Storage class.
	/// </summary>
	public static void SaveSettings()
	{
		// The property setters neither write nor notify, so changes stay unsaved and unannounced
		// until this runs.
		Storage.Save(m_settings);
		NotifyListeners();
	}
	
	/// <summary>
	/// Notify the game settings have changed
	/// </summary>
	static void NotifyListeners()
	{
		if (m_Listeners.Count > 0)
			for (int i = 0; i < m_Listeners.Count; i++)
			m_Listeners[i].GameSettingsChange();
	}
	
	
	// Properties
	public static bool showHints
	{
		get
		{
			return m_settings.showHints;
		}
		set
		{
			m_settings.showHints = value;
		}
	}
	
	public static bool invertLeftYAxis
	{
		get
		{
			return m_settings.invertLeftYAxis;
		}
		set
		{
			m_settings.invertLeftYAxis = value;
		}
	}
	
	public static bool invertRightYAxis
	{
		get
		{
			return m_settings.invertRightYAxis;
		}
		set
		{
			m_settings.invertRightYAxis = value;
		}
	}
	
    public static float soundVolume
	{
		get
		{
			return m_settings.soundVolume;
		}
		set
		{
			m_settings.soundVolume = value;
		}
	}
	
	public static float rightXAxisSensitivity
	{
		get
		{
			return m_settings.rightXAxisSensitivity;
		}
		set
		{
			m_settings.rightXAxisSensitivity = value;
		}
	}
	
	public static float rightYAxisSensitivity
	{
		get
		{
			return m_settings.rightYAxisSensitivity;
		}
		set
		{
			m_settings.rightYAxisSensitivity = value;
		}
	}

    public static float voiceVolume
    {
        get
        {
            return m_settings.voiceVolume;
        }
        set
        {
            m_settings.voiceVolume = value;
        }
    }
	
    /// <summary>
    /// registers the game settings listener.
    /// </summary>
    /// <param name="listener">
    /// A <see cref="IGameSettingsListener"/>
    /// </param>
    public static void registerListener(IGameSettingsListener listener)
	{
		// A listener already in the list is ignored, so it is never called twice for one change.
		if (!m_Listeners.Contains(listener))
				m_Listeners.Add (listener);
	}
	
	
    /// <summary>
    /// unregisters the game settings listener.
    /// </summary>
    /// <param name="listener">
    /// A <see cref="IGameSettingsListener"/>
    /// </param>
    public static void unregisterListener(IGameSettingsListener listener)
	{
		if (m_Listeners.Contains(listener))
				m_Listeners.Remove(listener);
	}
}
