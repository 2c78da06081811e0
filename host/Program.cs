/*
 * The start: plays the engine's part. It builds the scene, runs frames of 1/30 s, turns each line
 * of standard input into controller buttons, stick axes, waits and console events, and prints
 * the screen after each line: the GUI text of the last frame and the active text meshes. Sounds
 * print as they start. End of input or Application.Quit ends it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 30f;

	static readonly Dictionary<string, OuyaSDK.KeyEnum> buttons = new Dictionary<string, OuyaSDK.KeyEnum>
	{
		{ "o", OuyaSDK.KeyEnum.BUTTON_O }, { "u", OuyaSDK.KeyEnum.BUTTON_U }, { "y", OuyaSDK.KeyEnum.BUTTON_Y }, { "a", OuyaSDK.KeyEnum.BUTTON_A },
		{ "up", OuyaSDK.KeyEnum.BUTTON_DPAD_UP }, { "down", OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN },
		{ "left", OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT }, { "right", OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT },
		{ "l1", OuyaSDK.KeyEnum.BUTTON_L1 }, { "l2", OuyaSDK.KeyEnum.BUTTON_L2 }, { "r1", OuyaSDK.KeyEnum.BUTTON_R1 }, { "r2", OuyaSDK.KeyEnum.BUTTON_R2 },
	};

	static readonly Dictionary<string, OuyaSDK.KeyEnum> axes = new Dictionary<string, OuyaSDK.KeyEnum>
	{
		{ "lx", OuyaSDK.KeyEnum.AXIS_LS_X }, { "ly", OuyaSDK.KeyEnum.AXIS_LS_Y }, { "rx", OuyaSDK.KeyEnum.AXIS_RS_X }, { "ry", OuyaSDK.KeyEnum.AXIS_RS_Y },
	};

	public static void Main()
	{
		Start();
		Console.WriteLine(Screen());
		string line;
		while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Run(line);
			Console.WriteLine(Screen());
		}
	}

	/// <summary>Builds the scene, wakes it and runs its first frame.</summary>
	public static void Start()
	{
		Engine.Reset();
		GameScene.Build();
		Engine.Awaken();
		Engine.Frame(FrameTime);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Application.QuitRequested; i++) Engine.Frame(FrameTime);
	}

	/// <summary>Carries out one line of input words.</summary>
	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < words.Length && !Application.QuitRequested; i++)
		{
			string word = words[i].ToLowerInvariant();
			string[] pair = word.Split('=');
			if (buttons.ContainsKey(word))
			{
				Input.PressKey(OuyaSDK.GetUnityKeyCode(buttons[word], PlayerInput.Player));
				Frames(2);
			}
			else if (pair.Length == 2 && axes.ContainsKey(pair[0]))
			{
				Input.SetAxis(OuyaSDK.GetUnityAxisName(axes[pair[0]], PlayerInput.Player), float.Parse(pair[1], CultureInfo.InvariantCulture));
				Frames(1);
			}
			else if (word == "wait" && i + 1 < words.Length)
			{
				Frames((int)Math.Round(float.Parse(words[++i], CultureInfo.InvariantCulture) / FrameTime));
			}
			else if (word == "menu" || word == "pause" || word == "resume")
			{
				if (word == "menu") OuyaSDK.RaiseMenuButton();
				if (word == "pause") OuyaSDK.RaisePause();
				if (word == "resume") OuyaSDK.RaiseResume();
				Frames(1);
			}
			else Console.WriteLine("unknown word: " + word);
		}
	}

	/// <summary>The GUI text of the last frame, then the text of each active text mesh.</summary>
	public static string Screen()
	{
		List<string> lines = new List<string> { "==== screen ====" };
		lines.AddRange(GUI.Recorded());
		GameObject player = GameObject.Find("player01"), crossHair = GameObject.Find("crossHair");
		if (player != null) lines.Add(string.Format("  view: player at {0} turned {1}; cross hair {2}", player.transform.position, player.transform.eulerAngles, crossHair != null ? "on a target" : "off"));
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			if (!string.IsNullOrEmpty(t.text)) lines.Add("  " + t.name + ": " + t.text);
		}
		return string.Join(Environment.NewLine, lines);
	}
}
