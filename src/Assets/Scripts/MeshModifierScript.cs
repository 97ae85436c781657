/*
 * Reshapes the mesh's vertices once at Start and writes them back, then recalculates bounds and
 * normals. BOTTOM widens every vertex below y = 0, and DIAGONALS widens the upper-right and
 * lower-left quadrants. A non-zero extrudeOffset then pushes vertices away from the origin on each
 * axis. Offsets are divided by lossyScale so they act in world units.
 */
using UnityEngine;

public class MeshModifierScript : MonoBehaviour {

	public float xPosOffset;
	public MeshModifierType type;
	public float xFactor = 1.25f;
	public Vector2 extrudeOffset = Vector2.zero;

	// Use this for initialization
	void Start () 
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;

		Vector3[] vertices = mesh.vertices;		
		switch (type)
		{
			case MeshModifierType.BOTTOM:
				ApplyBottomModifier(vertices);
				break;
			case MeshModifierType.DIAGONALS:
				ApplyDiagonalsModifier(vertices);
				break;
		}

		if (extrudeOffset != Vector2.zero)
			ApplyExtrusion(vertices);

		mesh.vertices = vertices;

		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}

	private void ApplyBottomModifier(Vector3[] verts)
	{
		for (int i = 0; i < verts.Length; i++)
		{
			if (verts[i].y < 0)
			{
				// For example, with xFactor 1.25, xPosOffset 0.1 and lossyScale.x 2, a vertex at x
				// 0.5 moves to 0.625 + 0.05 = 0.675. A vertex at exactly x = 0 stays there.
				verts[i].x = verts[i].x * xFactor;						
				if (verts[i].x < 0)
					verts[i].x = verts[i].x - xPosOffset / transform.lossyScale.x;
				else if (verts[i].x > 0)
					verts[i].x = verts[i].x + xPosOffset / transform.lossyScale.x;
			}
		}
	}

	private void ApplyDiagonalsModifier(Vector3[] verts)
	{
		for (int i = 0; i < verts.Length; i++)
		{
			// Signs are read from the original copy, so the first change to x cannot alter the
			// second test.
			Vector3 v = verts[i];
			if (v.x > 0 && v.y > 0)
			{
				verts[i].x = verts[i].x * xFactor;
				verts[i].x = verts[i].x + xPosOffset / transform.lossyScale.x;
			}
			if (v.x < 0 && v.y < 0)
			{
				verts[i].x = verts[i].x * xFactor;
				verts[i].x = verts[i].x - xPosOffset / transform.lossyScale.x;
			}
		}
	}

	private void ApplyExtrusion(Vector3[] verts)
	{
		for (int i = 0; i < verts.Length; i++)
		{
			Vector3 v = verts[i];

			//extrude bottom
			if (v.y < 0)
			{
				verts[i].y = verts[i].y - extrudeOffset.y / transform.lossyScale.y;
			}
			else if (v.y > 0)
			{
				verts[i].y = verts[i].y + extrudeOffset.y / transform.lossyScale.y;
			}

			//extrude sides
			if (v.x < 0)
			{
				verts[i].x = verts[i].x - extrudeOffset.x / transform.lossyScale.x;
			}
			else if (v.x > 0)
			{
				verts[i].x = verts[i].x + extrudeOffset.x / transform.lossyScale.x;
			}
		}
	}
}
