using UnityEngine;

/// <summary>
/// Fills a mesh's tangents from its uvs (per-triangle uv directions summed per vertex, made orthogonal to the
/// normal, w giving the bitangent's side), so normal-mapped and anisotropic shaders work.
/// </summary>
public static class TangentSolver
{
    // The triangles are taken trianglesPerBatch at a time; the result does not depend on it.
    public static void Solve(Mesh mesh, int trianglesPerBatch)
    {
        Vector3[] verts = mesh.vertices;
        Vector3[] norms = mesh.normals;
        Vector2[] uv = mesh.uv;
        int[] tris = mesh.triangles;
        Vector3[] tan = new Vector3[verts.Length], bitan = new Vector3[verts.Length];
        if (uv.Length == verts.Length)
        {
            int batch = Mathf.Max(trianglesPerBatch, 1) * 3;
            for (int start = 0; start < tris.Length; start += batch)
            {
                for (int i = start; i + 2 < tris.Length && i < start + batch; i += 3)
                {
                    int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                    Vector3 e1 = verts[b] - verts[a], e2 = verts[c] - verts[a];
                    Vector2 t1 = uv[b] - uv[a], t2 = uv[c] - uv[a];
                    float det = t1.x * t2.y - t2.x * t1.y;
                    float r = Mathf.Abs(det) < 1e-8f ? 0 : 1f / det;
                    Vector3 sdir = (e1 * t2.y - e2 * t1.y) * r;
                    Vector3 tdir = (e2 * t1.x - e1 * t2.x) * r;
                    tan[a] += sdir; tan[b] += sdir; tan[c] += sdir;
                    bitan[a] += tdir; bitan[b] += tdir; bitan[c] += tdir;
                }
            }
        }
        Vector4[] tangents = new Vector4[verts.Length];
        for (int i = 0; i < verts.Length; i++)
        {
            Vector3 n = i < norms.Length ? norms[i] : Vector3.up;
            Vector3 t = (tan[i] - n * Vector3.Dot(n, tan[i])).normalized;
            float w = Vector3.Dot(Vector3.Cross(n, t), bitan[i]) < 0 ? -1 : 1;
            tangents[i] = new Vector4(t.x, t.y, t.z, w);
        }
        mesh.tangents = tangents;
    }
}
