/*
 * Test helpers: a fresh scene from the start's own builder, over a fresh data folder, driven by
 * the start's own input words. The engine stand-in is static, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "tunnelgame-tests", Guid.NewGuid().ToString("N"));

	protected Play()
	{
		Application.persistentDataPath = data;
		Program.Start();
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}

	protected static string Run(string words) { Program.Run(words); return Program.Screen(); }
	protected static string Screen { get { return Program.Screen(); } }
	protected static GameObject Player { get { return GameObject.Find("player01"); } }
	protected static PlayerMove Move { get { return Player.GetComponent<PlayerMove>(); } }
	protected static StatisticsLevel Level { get { return Move.GetLevelStatistics(); } }
	protected static AudioSource Voice { get { return GameObject.Find("AudioDirector").audio; } }

	/// <summary>The scene's active particles that carry the tag.</summary>
	protected static Rigidbody[] Particles(string tag)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Where(r => r.tag == tag).ToArray();
	}

	/// <summary>The point of the tunnel's path nearest to this one: the path is the loop through
	/// Levels/level_1's vertices, and the tunnel reaches 20 from it, a little more on the inside of
	/// its bends.</summary>
	protected static Vector3 OnThePath(Vector3 point)
	{
		Vector3[] v = ((GameObject)Resources.Load("Levels/level_1")).GetComponent<MeshFilter>().sharedMesh.vertices;
		Vector3 nearest = v[0];
		for (int i = 0; i < v.Length; i++)
		{
			Vector3 a = v[i], ab = v[(i + 1) % v.Length] - a;
			Vector3 on = a + ab * Math.Clamp(Vector3.Dot(point - a, ab) / Vector3.Dot(ab, ab), 0, 1);
			if (Vector3.Distance(point, on) < Vector3.Distance(point, nearest)) nearest = on;
		}
		return nearest;
	}

	protected static float FromThePath(Vector3 point) { return Vector3.Distance(point, OnThePath(point)); }

	/// <summary>From How to Play to a new game at level 1.</summary>
	protected static string NewGame() { return Run("o up o"); }

	/// <summary>High above the tunnel, where the grippers catch nothing while they wait.</summary>
	protected static readonly Vector3 OutOfTheFlow = new Vector3(0, 500, 0);

	/// <summary>Puts the player level with the particle, some way behind it on its course, and turns
	/// it to face the particle, so that the particle keeps in the line of sight as it moves. Where
	/// that spot is near or past the tunnel's wall, the player goes ahead of the particle instead,
	/// or else toward the path, so that no wall stands between them.</summary>
	protected static void Face(Rigidbody target, float distance = 8)
	{
		Vector3 away = target.velocity.magnitude > 1 ? target.velocity : Player.transform.forward;
		away.y = 0;
		Player.transform.position = target.position - away.normalized * distance;
		if (FromThePath(Player.transform.position) > 19) Player.transform.position = target.position + away.normalized * distance;
		if (FromThePath(Player.transform.position) > 19) Player.transform.position = target.position + (OnThePath(target.position) - target.position).normalized * distance;
		Player.transform.rotation = Quaternion.LookRotation(target.position - Player.transform.position);
	}

	/// <summary>Aims at the particle for a frame, so the cross hair finds it, then fires.</summary>
	protected static void Shoot(Rigidbody target)
	{
		Face(target);
		Program.Frames(1);
		Face(target);
		Run("r1");
	}

	/// <summary>Shoots every harmful particle, then waits out the end-of-level pause.</summary>
	protected static string ClearLevel()
	{
		for (int shot = 0; shot < 60 && Particles(PARTICLE_TAG.DestroyHarmful).Length > 0; shot++)
		{
			Shoot(Particles(PARTICLE_TAG.DestroyHarmful)[0]);
		}
		return Run("wait 2");
	}
}
