/// <summary>
/// Deformation that MeshModifierScript applies to the mesh vertices (NONE: only the extrusion, if any).
/// </summary>
public enum MeshModifierType
{
	NONE,
	BOTTOM,
	DIAGONALS
}
