/*
 * Replacement for the outside mesh extrusion helper, written from its callers in
 * tunnelPathExtrusion: the outline edges of a mesh, and a sweep of that outline through a list of
 * ring matrices into a tube mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshExtrusion
{
	/// <summary>An edge of one triangle, its two vertices in that triangle's winding order.</summary>
	public class Edge
	{
		public int[] vertexIndex = new int[2];
	}

	/// <summary>The edges that belong to one triangle only: the mesh's outline, in the order found.</summary>
	public static Edge[] BuildManifoldEdges(Mesh mesh)
	{
		List<Edge> edges = new List<Edge>();
		Dictionary<(int, int), int> uses = new Dictionary<(int, int), int>();
		int[] t = mesh.triangles;
		for (int i = 0; i + 2 < t.Length; i += 3)
		{
			for (int k = 0; k < 3; k++)
			{
				int a = t[i + k], b = t[i + (k + 1) % 3];
				var key = a < b ? (a, b) : (b, a);
				int n;
				uses[key] = uses.TryGetValue(key, out n) ? n + 1 : 1;
				edges.Add(new Edge { vertexIndex = new[] { a, b } });
			}
		}
		return edges.FindAll(e => uses[e.vertexIndex[0] < e.vertexIndex[1] ? (e.vertexIndex[0], e.vertexIndex[1]) : (e.vertexIndex[1], e.vertexIndex[0])] == 1).ToArray();
	}

	/// <summary>Places src's vertices by each matrix in turn, one ring each, and joins neighbouring
	/// rings with two triangles per outline edge; faces flipped when invertFaces.</summary>
	public static void ExtrudeMesh(Mesh srcMesh, Mesh extrudedMesh, IList<Matrix4x4> extrusion, Edge[] edges, bool invertFaces)
	{
		Vector3[] src = srcMesh.vertices;
		int n = src.Length, rings = extrusion.Count;
		Vector3[] vertices = new Vector3[n * rings];
		Vector2[] uv = new Vector2[n * rings];
		for (int r = 0; r < rings; r++)
		{
			for (int v = 0; v < n; v++)
			{
				vertices[r * n + v] = extrusion[r].MultiplyPoint(src[v]);
				uv[r * n + v] = new Vector2((float)v / n, rings > 1 ? (float)r / (rings - 1) : 0);
			}
		}
		List<int> triangles = new List<int>();
		for (int r = 0; r + 1 < rings; r++)
		{
			foreach (Edge e in edges)
			{
				int a0 = r * n + e.vertexIndex[0], b0 = r * n + e.vertexIndex[1], a1 = a0 + n, b1 = b0 + n;
				triangles.AddRange(invertFaces ? new[] { a0, a1, b0, a1, b1, b0 } : new[] { a0, b0, a1, a1, b0, b1 });
			}
		}
		extrudedMesh.vertices = vertices;
		extrudedMesh.uv = uv;
		extrudedMesh.triangles = triangles.ToArray();
	}
}
