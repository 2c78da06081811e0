/*
 * Stand-in for the Unity engine's assets and renderers (not a renderer): meshes, materials,
 * textures, text, lines, particle systems, sound, animation, and Resources loading from a
 * Resources folder beside the program (.obj meshes, .xml/.txt text, .png textures). Nothing is
 * drawn; AudioSource.Play prints the clip it starts, as the stand-in's speaker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds { get { return Bounds.Of(vertices); } }
		internal Mesh Copy() { return (Mesh)MemberwiseClone(); }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool own;

		/// <summary>Gives this object its own copy of the mesh on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (!own && sharedMesh != null) sharedMesh = sharedMesh.Copy();
				own = true;
				return sharedMesh;
			}
		}

		internal override Component Copy() { MeshFilter f = (MeshFilter)base.Copy(); f.own = false; return f; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		internal Material Copy() { return (Material)MemberwiseClone(); }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
		bool own;

		/// <summary>The object's own copy of the shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!own) sharedMaterial = sharedMaterial.Copy();
				own = true;
				return sharedMaterial;
			}
		}

		internal override Component Copy()
		{
			Renderer r = (Renderer)base.Copy();
			if (own) r.sharedMaterial = sharedMaterial.Copy();
			return r;
		}
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public Color startColor, endColor;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public float startLifetime = 1;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float time;
		float endsAt = -1;

		/// <summary>From Play until the clip's length has passed, or Stop; always while looping.</summary>
		public bool isPlaying { get { return endsAt >= 0 && (loop || Time.unscaledTime < endsAt); } }

		public void Play()
		{
			if (clip == null) return;
			endsAt = Time.unscaledTime + clip.length - time;
			Console.WriteLine("[sound] " + clip.name);
		}

		public void Stop() { endsAt = -1; }

		internal override Component Copy() { AudioSource a = (AudioSource)base.Copy(); a.endsAt = -1; return a; }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public string playing;

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
		public AnimationClip GetClip(string name) { AnimationClip c; return clips.TryGetValue(name, out c) ? c : null; }
		public bool Play(string animation) { playing = animation; return clips.ContainsKey(animation); }
	}

	public class GUISkin : Object { }

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>The asset at path (no extension) under Resources, or null when absent.</summary>
		public static Object Load(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			return file == null ? null : LoadFile(file);
		}

		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile).Where(o => o != null).ToArray();
		}

		static Object LoadFile(string file)
		{
			Object asset;
			if (loaded.TryGetValue(file, out asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".obj": asset = LoadObj(file, name); break;
				case ".xml":
				case ".txt": asset = new TextAsset { name = name, bytes = File.ReadAllBytes(file) }; break;
				case ".png": asset = new Texture2D(1, 1) { name = name }; break;
				default: return null;
			}
			loaded[file] = asset;
			return asset;
		}

		/// <summary>A template object whose MeshFilter holds the file's vertices and faces.</summary>
		static GameObject LoadObj(string file, string name)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<int> triangles = new List<int>();
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (p.Length > 3 && p[0] == "v")
				{
					vertices.Add(new Vector3(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture), float.Parse(p[3], CultureInfo.InvariantCulture)));
				}
				else if (p.Length > 3 && p[0] == "f")
				{
					int[] face = p.Skip(1).Select(v => int.Parse(v.Split('/')[0]) - 1).ToArray();
					for (int i = 1; i + 1 < face.Length; i++) triangles.AddRange(new[] { face[0], face[i], face[i + 1] });
				}
			}
			GameObject go = new GameObject(name, true);
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name, vertices = vertices.ToArray(), triangles = triangles.ToArray() };
			return go;
		}
	}
}
