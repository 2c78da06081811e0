/*
 * Stand-in for the OUYA console SDK (not the SDK): one controller's map of buttons to key codes
 * and sticks to axis names, the console's event listeners, which the start raises as the console
 * would, and game data kept as key/value pairs in a file under Application.persistentDataPath.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class OuyaSDK
{
	public enum OuyaPlayer { player1 }

	public enum KeyEnum
	{
		AXIS_LS_X, AXIS_LS_Y, AXIS_RS_X, AXIS_RS_Y,
		BUTTON_O, BUTTON_U, BUTTON_Y, BUTTON_A,
		BUTTON_L1, BUTTON_L2, BUTTON_R1, BUTTON_R2,
		BUTTON_DPAD_UP, BUTTON_DPAD_DOWN, BUTTON_DPAD_LEFT, BUTTON_DPAD_RIGHT,
	}

	public interface IJoystickCalibrationListener { void OuyaOnJoystickCalibration(); }
	public interface IMenuButtonUpListener { void OuyaMenuButtonUp(); }
	public interface IMenuAppearingListener { void OuyaMenuAppearing(); }
	public interface IPauseListener { void OuyaOnPause(); }
	public interface IResumeListener { void OuyaOnResume(); }

	public class Product
	{
		public string identifier;
		public string name;
		public string description;
		public double localPrice;
	}

	static readonly List<IJoystickCalibrationListener> calibrationListeners = new List<IJoystickCalibrationListener>();
	static readonly List<IMenuButtonUpListener> menuButtonUpListeners = new List<IMenuButtonUpListener>();
	static readonly List<IMenuAppearingListener> menuAppearingListeners = new List<IMenuAppearingListener>();
	static readonly List<IPauseListener> pauseListeners = new List<IPauseListener>();
	static readonly List<IResumeListener> resumeListeners = new List<IResumeListener>();

	public static void registerJoystickCalibrationListener(IJoystickCalibrationListener l) { calibrationListeners.Add(l); }
	public static void unregisterJoystickCalibrationListener(IJoystickCalibrationListener l) { calibrationListeners.Remove(l); }
	public static void registerMenuButtonUpListener(IMenuButtonUpListener l) { menuButtonUpListeners.Add(l); }
	public static void unregisterMenuButtonUpListener(IMenuButtonUpListener l) { menuButtonUpListeners.Remove(l); }
	public static void registerMenuAppearingListener(IMenuAppearingListener l) { menuAppearingListeners.Add(l); }
	public static void unregisterMenuAppearingListener(IMenuAppearingListener l) { menuAppearingListeners.Remove(l); }
	public static void registerPauseListener(IPauseListener l) { pauseListeners.Add(l); }
	public static void unregisterPauseListener(IPauseListener l) { pauseListeners.Remove(l); }
	public static void registerResumeListener(IResumeListener l) { resumeListeners.Add(l); }
	public static void unregisterResumeListener(IResumeListener l) { resumeListeners.Remove(l); }

	/// <summary>The console's menu button: button up, then its menu appearing.</summary>
	public static void RaiseMenuButton()
	{
		foreach (var l in menuButtonUpListeners.ToArray()) l.OuyaMenuButtonUp();
		foreach (var l in menuAppearingListeners.ToArray()) l.OuyaMenuAppearing();
	}
	public static void RaisePause() { foreach (var l in pauseListeners.ToArray()) l.OuyaOnPause(); }
	public static void RaiseResume() { foreach (var l in resumeListeners.ToArray()) l.OuyaOnResume(); }

	/// <summary>Tells the calibration listeners that the controllers are known.</summary>
	public static void UpdateJoysticks() { foreach (var l in calibrationListeners.ToArray()) l.OuyaOnJoystickCalibration(); }

	public static KeyCode GetUnityKeyCode(KeyEnum key, OuyaPlayer player)
	{
		return key < KeyEnum.BUTTON_O ? KeyCode.None : KeyCode.JoystickButton0 + (key - KeyEnum.BUTTON_O);
	}

	public static string GetUnityAxisName(KeyEnum key, OuyaPlayer player)
	{
		return key <= KeyEnum.AXIS_RS_Y ? "Joy1 Axis " + ((int)key + 1) : null;
	}

	/// <summary>No axis is inverted: a stick pushed up reads -1 on its Y axis.</summary>
	public static bool GetAxisInverted(KeyEnum key, OuyaPlayer player) { return false; }

	static string GameDataFile { get { return Path.Combine(Application.persistentDataPath, "ouya_game_data.json"); } }

	static Dictionary<string, string> GameData()
	{
		return File.Exists(GameDataFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(GameDataFile)) : new Dictionary<string, string>();
	}

	/// <summary>The stored value, or an empty string when the key has none.</summary>
	public static string getGameData(string key)
	{
		string value;
		return GameData().TryGetValue(key, out value) ? value : string.Empty;
	}

	public static void putGameData(string key, string value)
	{
		Dictionary<string, string> data = GameData();
		data[key] = value;
		File.WriteAllText(GameDataFile, JsonSerializer.Serialize(data));
	}
}
