using UnityEngine;

/// <summary>
/// A shape for the particles: one point per mesh vertex, scaled and offset, coloured from the
/// texture at the vertex's uv when built with one (else white), placed by stateTransform if set.
/// </summary>
public class ParticleStateC
{
	public string stateName;
	public Transform stateTransform;
	public Vector3[] position;
	public Color32[] color;

	public void ConstructParticles(Mesh mesh, Texture2D texture, float scale, Vector3 offset, string name, Transform transform)
	{
		ConstructParticles(mesh, scale, offset, name, transform);
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < color.Length; i++)
		{
			color[i] = texture.GetPixelBilinear(uv[i].x, uv[i].y);
		}
	}

	public void ConstructParticles(Mesh mesh, float scale, Vector3 offset, string name, Transform transform)
	{
		stateName = name;
		stateTransform = transform;
		Vector3[] vertices = mesh.vertices;
		position = new Vector3[vertices.Length];
		color = new Color32[vertices.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			position[i] = vertices[i] * scale + offset;
			color[i] = Color.white;
		}
	}
}
