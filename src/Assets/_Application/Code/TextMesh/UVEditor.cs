/*
 * Context-menu helper that copies the shared mesh's second UV set into an editable array and
 * writes it back.
 */
using UnityEngine;

public class UVEditor : MonoBehaviour
{
	public Vector2[] uvs;

	[ContextMenu("LoadUvs")]
	public void LoadUvs()
	{
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
		uvs = mesh.uv2;
	}

	[ContextMenu("SaveUvs")]
	public void SaveUvs()
	{
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
		mesh.uv2 = uvs;
	}
}
