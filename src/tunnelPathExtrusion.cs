/*
 * Turns a level's path mesh into a tunnel. BuildLevel instantiates the level resource and walks
 * its edges into an ordered list of path points. ExtrudeTunnel then turns each point into one or
 * more ring matrices, which MeshExtrusion.ExtrudeMesh uses to sweep this object's own mesh along
 * the path, with two rings around each turning point to round the corner. Awake must run first,
 * because it prepares the edges of this object's mesh that ExtrudeTunnel passes on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// One path point, plus the direction, LookRotation and turn angle in degrees that ExtrudeTunnel
/// computes for it.
/// </summary>
public class ExtrudedSection
{
	public Vector3 point;
	public Quaternion rotation;
	public Vector3 direction;
	public float angle;
}

public class tunnelPathExtrusion : MonoBehaviour
{
	
	private List<ExtrudedSection> sections = new List<ExtrudedSection>();
	
	private bool invertFaces = false;
	
	private Mesh srcMesh;
	private MeshExtrusion.Edge[] precomputedEdges;
	
	private Mesh levelMesh;
	private GameObject levelGO;
	
	private ExtrudedSection section;
	
	MeshExtrusion.Edge[] precomputedEdgesLevel;
	
	void Awake ()
	{
		srcMesh = GetComponent<MeshFilter>().sharedMesh;
		precomputedEdges = MeshExtrusion.BuildManifoldEdges(srcMesh);
	}
	
	public int GetTunnelVerticeCount()
	{
		
		// The last section is left out: 5 sections give 4, with valid indices 0 to 3. With no
		// sections this returns -1.
		return sections.Count-1;
	}
	
	public Vector3 GetTunnelVertice(int idx)
	{
		// Out-of-range indices, including the last section, yield zero rather than an exception.
		if (idx < 0 || idx > sections.Count-2 )
		{
			// return empty Vector3 if someone asks for an impossible vertices
			return new Vector3(0, 0, 0);
		}
		else
		{
			return sections[idx].point;
		}
	}
	
	public Vector3 GetTunnelVerticeDirection(int idx)
	{
		if (idx < 0 || idx > sections.Count-2 )
		{
			// return empty Vector3 if someone asks for an impossible vertices
			return new Vector3(0, 0, 0);
		}
		else
		{
			return sections[idx].direction;
		}
	}
	
	public Quaternion GetTunnelVerticeRotation(int idx)
	{
		if (idx < 0 || idx > sections.Count-2 )
		{
			return Quaternion.identity;
		}
		else
		{
			return sections[idx].rotation;
		}
	}
	
	public float GetTunnelVerticeAngle(int idx)
	{
	if (idx < 0 || idx > sections.Count-2 )
	{
		return 0;
	}
	else
	{
		return sections[idx].angle;
	}
	}
	
	public void BuildLevel(string levelResourceName)
	{
		Object levelRes =  Resources.Load("Levels/"+levelResourceName);
		
		if (null == levelRes)
		{
			Debug.Log("ERROR: Level Resource '"+levelResourceName+"' not found");
			return;
		}
		
		// The instance is placed at the origin with no rotation because ExtrudeTunnel adds only
		// this position to the mesh-local vertices.
		levelGO = Instantiate(levelRes, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		
		levelMesh = levelGO.GetComponent<MeshFilter>().sharedMesh;
		precomputedEdgesLevel = MeshExtrusion.BuildManifoldEdges(levelMesh);
		
		ExtrudeTunnel();
		
		// If we extruded our path, hide the level object which generated
		// the path, also destroy it, we don't need this object anymore once extruded.
		
		levelGO.SetActive(false);
		Destroy(levelGO);
	}
	
	private void ExtrudeTunnel()
	{
		// Holds one matrix per ring, in path order; below, idx always equals holeMatrices.Count -
		// 1.
		List<Matrix4x4> holeMatrices = new List<Matrix4x4>();
		
		// Path GameObject:
		// Important: Transform component must be reset. 
		// meaning: every object needs to be at 0,0,0 and the
		// rotation must be cancelled (rotation 0,0,0)
		
		float tunnelObjextents = GetComponent<MeshFilter>().sharedMesh.bounds.extents.x;
		
		// If the path is empty, collect the first now.
		if (sections.Count == 0)
		{
			// Get first triangle pair of the first edge in the mesh
			// The pair of triangles of this edge is never duplicate and always exists

			int v1 = precomputedEdgesLevel[0].vertexIndex[0];

			// v2 is also the very first vertice
			int v2 = precomputedEdgesLevel[0].vertexIndex[0];

			// v3 is the second vertice (vertice on the right of the very first vertice)
			int v3 = precomputedEdgesLevel[0].vertexIndex[1];
			
			transform.position = levelGO.transform.position+levelMesh.vertices[v2];	
			
			// Each outer pass advances the walk by at most one step. The inner loop takes the
			// first edge that starts at v3, pushes v2's point to the front of sections and steps
			// along that edge. Because of the front insertion the list ends up in reverse walk
			// order, and a pass that finds no edge changes nothing.
			for(int pass = 0; pass < precomputedEdgesLevel.Length; pass++)
			{
				for(int edgeIdx = 0; edgeIdx < precomputedEdgesLevel.Length; edgeIdx++)
				{
					if (precomputedEdgesLevel[edgeIdx].vertexIndex[0] == v3)
					{
						section = new ExtrudedSection();
						section.point = levelGO.transform.position + levelMesh.vertices[v2];
						sections.Insert(0,section);
						
						// continue with the same method (stacking up the vertices of the mesh)
						v2 = v3;
						
						// take the other side (vertices which are on the left)
						v3 = precomputedEdgesLevel[edgeIdx].vertexIndex[1];
						
						// break from the for-loop and look for the next vertice to the left
						break;
					}
				}
			}

			// add the now stacked up vertices as first entry
			section = new ExtrudedSection();
			// v1 still holds the start vertex, so sections[0] is the point the walk began from.
			section.point = levelGO.transform.position + levelMesh.vertices[v1];
			sections.Insert(0,section);
		}
		
		// The general algorithm: We collect each vertice of the path verticelist and process them to make a smooth path.
		// We do this by rotating the direction vector between each vertices and make the beginning and/or the end of each
		// end dependend on the next vertice of the vertice list.
		// To rotate (turn) left or right more smoothly (rounded), instead of setting only one vertice we set two more 
		// perpendicular.
		
		Matrix4x4 worldToLocal =  transform.worldToLocalMatrix;
		
		Ray artificalRayForDotProduct;
		Quaternion oldQuatRotation = Quaternion.identity; 
		Vector3 oldDirection = Vector3.up;
		Vector3 direction = Vector3.up;
		Quaternion newQuatRotation = Quaternion.identity;
		Matrix4x4 mat = new Matrix4x4();
		Vector3 formerVert = Vector3.up;
		int idx = -1;
		
		Vector3 hitPos1;
		Vector3 hitPos2;
		
		Quaternion quatRLerp = Quaternion.identity;


		
		// worldToLocal was read before the transform moves to formerVert, so all rings are
		// relative to the start pose, which the final line restores. At least two sections are
		// needed, because the first pass reads sections[1].
		for (int idxSection = 0; idxSection < sections.Count; idxSection ++)
		{
			if (idxSection == 0)
			{
				// We add something new, the last direction of the path should be the first direction of the level
				direction = (sections[0].point - sections[1].point);
				
				sections[idxSection].direction = direction;
				
				// formerVert lies a quarter of the way from sections[0] to sections[1]: with
				// (0,0,0) and (0,0,8) it is (0,0,2), and direction is (0,0,-8).
				formerVert = sections[1].point - sections[0].point;
				formerVert = sections[0].point + formerVert/4;
				newQuatRotation = Quaternion.LookRotation(direction, Vector3.up );
				
				// The first angle is measured against identity, so it is an absolute heading
				// rather than a turn.
				float angle = Quaternion.Angle(oldQuatRotation, newQuatRotation);
				
				transform.position = formerVert;

				oldQuatRotation = newQuatRotation;
				oldDirection = direction;
				
				sections[idxSection].direction = direction;
				sections[idxSection].angle = angle;
				sections[idxSection].rotation = newQuatRotation;

				// add dummy matrix
				holeMatrices.Add(mat);
				idx++;
				holeMatrices[idx] = worldToLocal * Matrix4x4.TRS(formerVert, newQuatRotation, Vector3.one);
			}
			else
			{
				// everything after the first vertice is handled here
				
				if ( idxSection == (sections.Count-1))
				{
					// this is the last section
					direction = (sections[idxSection].point - formerVert);
				}
				else
				{
					direction = (sections[idxSection].point - sections[idxSection+1].point);
				}
				
				// Directions point from the next point back to the current one, as in the first
				// section. The last section uses formerVert instead, which ties the end of the
				// path to its start.
				newQuatRotation = Quaternion.LookRotation(direction, Vector3.up );

				float angle = Quaternion.Angle(oldQuatRotation, newQuatRotation);
				
				sections[idxSection].direction = direction;
				sections[idxSection].angle = angle;
				sections[idxSection].rotation = newQuatRotation;
				
				if (angle != 0)
				{
				
					// Create two vertices instead of one to round the turn.
					
					float epsilon = Mathf.Max(angle * 0.01f, 0.6f);
					
					// epsilon never drops below 0.6: a 30 degree turn gives 0.6 and a 90 degree
					// turn gives 0.9. Ray normalizes its direction, so with a half-extent of 2 and
					// a 90 degree turn hitPos1 lies 1.8 units from the corner toward the previous
					// point, with the old rotation.
					artificalRayForDotProduct = new Ray(sections[idxSection].point, oldDirection);
					hitPos1 = artificalRayForDotProduct.GetPoint(tunnelObjextents * epsilon);
					
					// vertice #1
					holeMatrices.Add(mat);
					idx++;
					holeMatrices[idx] = worldToLocal * Matrix4x4.TRS(hitPos1, oldQuatRotation, Vector3.one);
				
					// vertice #2
					artificalRayForDotProduct = new Ray(sections[idxSection].point, direction);
					// The negative distance puts the second ring 1.8 units toward the next point;
					// Slerp at t = 1 returns newQuatRotation.
					hitPos2 = artificalRayForDotProduct.GetPoint(tunnelObjextents * -epsilon);
					quatRLerp = Quaternion.Slerp(oldQuatRotation, newQuatRotation, 1);
					
					holeMatrices.Add(mat);
					idx++;
					holeMatrices[idx] = worldToLocal * Matrix4x4.TRS(hitPos2, quatRLerp, Vector3.one);
				
					oldQuatRotation = newQuatRotation;
					oldDirection = direction;
					
					if (idxSection == (sections.Count-1))
					{
						// vertice #1
						
						holeMatrices.Add(mat);
						idx++;
						// When the final section turns, one more ring at formerVert joins the end
						// of the tunnel to its start.
						holeMatrices[idx] = worldToLocal * Matrix4x4.TRS(formerVert, newQuatRotation, Vector3.one);
					}
				}
				else
				{
					// A straight section gets a single ring on its own point.
					oldQuatRotation = newQuatRotation;
					holeMatrices.Add(mat);
					idx++;
					holeMatrices[idx] = worldToLocal * Matrix4x4.TRS(sections[idxSection].point, newQuatRotation, Vector3.one);
				}
				
				
			}
		}

		// MeshFilter.mesh gives this object its own mesh instance, which then becomes its
		// sharedMesh, so the collider code below copies the extruded geometry.
		MeshExtrusion.ExtrudeMesh(srcMesh, GetComponent<MeshFilter>().mesh, holeMatrices, precomputedEdges, invertFaces);
		
		// Make the newly generated mesh object collideable
		Mesh fanceCollider = new Mesh();
		Mesh original = GetComponent<MeshFilter>().sharedMesh;
		
		fanceCollider.vertices = original.vertices;
		fanceCollider.uv = original.uv;
		fanceCollider.triangles = original.triangles;
		// This requires a MeshCollider on the same object, which receives a separate Mesh built
		// from the extruded data.
		GetComponent<Collider>().GetComponent<MeshCollider>().sharedMesh = fanceCollider;
		
		transform.position = sections[0].point;
		
	}
}
