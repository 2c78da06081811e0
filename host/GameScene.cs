/*
 * The game's one scene, built in code as the engine would load it: the player with its scripts,
 * camera, grippers and laser, the HUD, the voice prompts, the store stand-in and the prefabs that
 * PlayerMove spawns. Art and sound are blank placeholders: clips with a name and a length,
 * textures with a name.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class GameScene
{
	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static T With<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	static AudioClip Clip(string name, float length = 1.5f) { return new AudioClip(name, length); }

	static AudioSource Sound(GameObject go, string clip, bool loop = false)
	{
		AudioSource a = With<AudioSource>(go);
		a.clip = clip == null ? null : Clip(clip);
		a.loop = loop;
		return a;
	}

	/// <summary>A named placeholder for every public AudioClip and Texture2D field left empty.</summary>
	static void Placeholders(object script)
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(script) != null) continue;
			if (f.FieldType == typeof(AudioClip)) f.SetValue(script, Clip(f.Name.Replace("_AudioClip", "")));
			if (f.FieldType == typeof(Texture2D)) f.SetValue(script, new Texture2D(1, 1) { name = f.Name });
		}
	}

	static GameObject Particle(string name)
	{
		GameObject go = Make(name);
		With<Rigidbody>(go).useGravity = false;
		With<SphereCollider>(go);
		With<Renderer>(go).sharedMaterial.mainTexture = new Texture2D(1, 1) { name = "white__placeholder--1_1" };
		With<ParticleCollision>(go);
		return go.MakeTemplate();
	}

	static ParticleSystem Explosion(string name)
	{
		GameObject go = Make(name);
		Sound(go, null);
		ParticleSystem explosion = With<ParticleSystem>(go);
		go.MakeTemplate();
		return explosion;
	}

	static GameObject Trigger<T>(string name, float radius, string clip) where T : MonoBehaviour, new()
	{
		GameObject go = Make(name);
		SphereCollider c = With<SphereCollider>(go);
		c.isTrigger = true;
		c.radius = radius;
		Sound(go, clip, true);
		With<T>(go);
		return go.MakeTemplate();
	}

	/// <summary>A flat disc of the given radius around the Z axis: the tunnel's cross-section.</summary>
	static Mesh Disc(float radius, int sides)
	{
		Vector3[] v = new Vector3[sides + 1];
		int[] t = new int[sides * 3];
		for (int i = 0; i < sides; i++)
		{
			float a = i * 2 * (float)System.Math.PI / sides;
			v[i + 1] = new Vector3(radius * Mathf.Cos(a), radius * Mathf.Sin(a), 0);
			t[i * 3 + 1] = i + 1;
			t[i * 3 + 2] = (i + 1) % sides + 1;
		}
		return new Mesh { name = "tunnelSection", vertices = v, triangles = t };
	}

	public static void Build()
	{
		GameObject director = Make("AudioDirector");
		Sound(director, null);
		Placeholders(With<AudioDirector>(director));
		With<ParticleTextures>(Make("ParticleTextures"));
		OuyaGameObject store = With<OuyaGameObject>(Make("OuyaGameObject"));
		store.products.Add(new OuyaSDK.Product { identifier = "full_game", name = "Full Game", description = "Unlocks every level.", localPrice = 2.99 });
		store.products.Add(new OuyaSDK.Product { identifier = "full_game_thanks", name = "Full Game and Thanks", description = "Unlocks every level and thanks the makers.", localPrice = 4.99 });
		Sound(Make("MainAudio"), null);
		for (int i = 1; i <= 3; i++) Make("destroyParticle_" + i);

		GameObject player = Make("player01");
		With<CharacterController>(player).radius = 1;
		SphereCollider catcher = With<SphereCollider>(player);
		catcher.isTrigger = true;
		catcher.radius = 4;
		catcher.center = new Vector3(0, 0, 6);
		catcher.enabled = false;
		Sound(player, "heartbeat", true);
		With<PlayerInput>(player);
		PlayerMove move = With<PlayerMove>(player);
		Placeholders(With<SceneMainMenu>(player));
		SceneLevelMenu levelMenu = With<SceneLevelMenu>(player);
		Placeholders(levelMenu);
		levelMenu.enabled = false;

		GameObject view = Make("playerCamera", player);
		view.tag = "MainCamera";
		With<Camera>(view);
		Make("playerInfoText", player).AddComponent<TextMesh>();
		GameObject grippers = Make("manipulatorsFinal", player);
		grippers.transform.localPosition = new Vector3(0, -1, 2);
		Animation anim = With<Animation>(grippers);
		foreach (string clip in new[] { "Extend", "Retract", "Store", "StoreRetract" }) anim.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
		Sound(grippers, "bolt");
		Sound(Make("gripperLeft", grippers), "gripperExtendRetract").transform.localPosition = new Vector3(-0.5f, 0, 0);
		Sound(Make("gripperRight", grippers), "gripperStore").transform.localPosition = new Vector3(0.5f, 0, 0);
		foreach (string bolt in new[] { "boltLeft", "boltLeftDestroy", "boltRight", "boltRightDestroy" }) Make(bolt, grippers);

		move.laserGun = Make("laserGun", player);
		Sound(move.laserGun, "laser");
		move.laserGunCoil = Make("laserGunCoil", move.laserGun);
		move.crossHair = Make("crossHair", player);
		move.guide = Make("guide", player);
		foreach (GameObject go in new[] { move.laserGunCoil, move.crossHair, move.guide }) With<Renderer>(go);
		move.hud = Make("hud");
		Sound(move.hud, "scoreCount");
		With<HUDScore>(move.hud);
		foreach (string text in new[] { "gameScore", "gamePoints", "levelNumber", "bonusOfText", "redBloodCellCount" }) Make(text, move.hud).AddComponent<TextMesh>();

		foreach (FieldInfo f in typeof(PlayerMove).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.FieldType == typeof(ParticleSystem)) f.SetValue(move, Explosion(f.Name));
			else if (f.FieldType == typeof(GameObject) && f.GetValue(move) == null && !f.Name.StartsWith("particle") && f.Name != "levelTunnelPrefab") f.SetValue(move, Particle(f.Name));
		}
		move.particleMagnetPrefab = Trigger<ParticleMagnet>("particleMagnet", 12, "magnet");
		move.particleBoosterPrefab = Trigger<ParticleBooster>("particleBooster", 12, "booster");
		GameObject line = Make("laserLine");
		move.laserLine = With<LineRenderer>(line);
		With<LaserLine>(line);
		line.MakeTemplate();
		GameObject tunnel = Make("tunnel");
		With<MeshFilter>(tunnel).sharedMesh = Disc(20, 16);
		With<MeshCollider>(tunnel);
		With<Renderer>(tunnel);
		With<tunnelPathExtrusion>(tunnel);
		move.levelTunnelPrefab = tunnel.MakeTemplate();
		Placeholders(move);
		move.audioExtendRetractClip.length = 0.5f;
	}
}
