using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Drareria
{
    /// <summary>
    /// Marching cubes over a density field: a sample is inside when its density is above the threshold, and the
    /// surface runs through the edges whose two ends lie on different sides. Samples are indexed [x][y][z] (flat maps
    /// x * Y * Z + y * Z + z) and vertices come out in sample units. Only the cubes from GutterSize up to
    /// size - GutterSize on each axis are meshed; the gutter samples around them only shape normals.
    /// </summary>
    public class MarchingCubes
    {
        public delegate void MarchCallback(ref Mesh mesh);

        /// <summary>
        /// 0 puts each vertex at the middle of its edge (blocky), 1 where the density crosses the threshold;
        /// DualContour blends its cell corner with the solved point the same way.
        /// </summary>
        public static float Smoothness = 1f;

        static MarchingCubes instance;

        public static MarchingCubes Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new MarchingCubes();
                }
                return instance;
            }
        }

        protected float[] densityField;
        protected Triplet workingDimensions = new Triplet(0, 0, 0);
        protected int gutterSize;
        protected Vector3[] vertices = new Vector3[0];
        protected Vector3[] normals = new Vector3[0];
        protected Vector2[] uvs = new Vector2[0];
        protected int[] triangles = new int[0];
        // Ambient occlusion, one colour per vertex of the vertices it was made for.
        Color[] colors;
        Vector3[] colorsFor;
        float lastThreshold;

        protected MarchingCubes()
        {
        }

        public int GutterSize { get { return gutterSize; } set { gutterSize = value; } }

        public Triplet Dimensions { get { return workingDimensions; } }

        /// <summary>
        /// Takes a copy of a map indexed [x][y][z]; all rows must have the lengths of the first.
        /// </summary>
        public void SetDensityMap(float[][][] map)
        {
            workingDimensions = new Triplet(map.Length, map[0].Length, map[0][0].Length);
            CheckWorkingArrays();
            int i = 0;
            for (int x = 0; x < workingDimensions.x; x++)
            {
                for (int y = 0; y < workingDimensions.y; y++)
                {
                    Array.Copy(map[x][y], 0, densityField, i, workingDimensions.z);
                    i += workingDimensions.z;
                }
            }
        }

        // Grows the flat density field to the working dimensions.
        protected void CheckWorkingArrays()
        {
            int count = workingDimensions.x * workingDimensions.y * workingDimensions.z;
            if (densityField == null || densityField.Length < count)
            {
                densityField = new float[count];
            }
        }

        // Working data filled from the density field for one march.
        MarchingCubesData BeginMarch(float surfaceThreshold)
        {
            if (densityField == null)
            {
                throw new Exception("DensityMap must be supplied before calling March.");
            }
            MarchingCubesData mcd = MarchingCubesDataFactory.Instance.pop();
            mcd.SetDensityMap(densityField, workingDimensions, true);
            mcd.gutterSize = gutterSize;
            mcd.surfaceThreshold = surfaceThreshold;
            return mcd;
        }

        public virtual void March(float surfaceThreshold = 0)
        {
            MarchingCubesData mcd = BeginMarch(surfaceThreshold);
            MarchData(ref mcd);
            TakeResults(mcd);
            MarchingCubesDataFactory.Instance.push(mcd);
        }

        public virtual IEnumerator MarchCoroutine(float surfaceThreshold = 0)
        {
            MarchingCubesData mcd = BeginMarch(surfaceThreshold);
            CalcCubeCases(ref mcd);
            yield return null;
            CalcVertIDs(ref mcd, true);
            NormalizeNormals(mcd);
            yield return null;
            GenerateTriangles(ref mcd);
            TakeResults(mcd);
            MarchingCubesDataFactory.Instance.push(mcd);
        }

        void TakeResults(MarchingCubesData mcd)
        {
            vertices = mcd.vertices.ToArray();
            normals = mcd.normals.ToArray();
            uvs = mcd.uvs.ToArray();
            triangles = mcd.triangles.ToArray();
            lastThreshold = mcd.surfaceThreshold;
        }

        /// <summary>
        /// Puts the last march into the mesh; false when it has no triangle.
        /// </summary>
        public bool UpdateMesh(Mesh mesh)
        {
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.uv = uvs;
            if (colorsFor == vertices)
            {
                mesh.colors = colors;
            }
            mesh.triangles = triangles;
            mesh.RecalculateBounds();
            return triangles.Length > 2;
        }

        /// <summary>
        /// Ambient occlusion of the last march into the vertex colours' alpha (UpdateMesh applies it), verticesPerFrame
        /// vertices per frame.
        /// </summary>
        public IEnumerator GenerateAmbientOcculsion(int verticesPerFrame)
        {
            Color[] result = new Color[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                result[i] = new Color(1, 1, 1, Occlusion(null, densityField, workingDimensions, lastThreshold, vertices[i]));
                if (verticesPerFrame > 0 && i % verticesPerFrame == verticesPerFrame - 1)
                {
                    yield return null;
                }
            }
            colors = result;
            colorsFor = vertices;
        }

        #region Static marching

        public static bool March(float[] densityMap, Triplet Dimensions, ref Mesh mesh, int gutterSize = 0, bool GenAmbOcclusion = false, float surfaceThreshold = 0)
        {
            CheckMap(densityMap, Dimensions);
            MarchingCubesData mcd = MarchingCubesDataFactory.Instance.pop();
            mcd.SetDensityMap(densityMap, Dimensions, true);
            MarchWith(mcd, gutterSize, GenAmbOcclusion, surfaceThreshold);
            bool ret = UpdateMesh(ref mcd, ref mesh);
            MarchingCubesDataFactory.Instance.push(mcd);
            return ret;
        }

        /// <summary>
        /// Marches on Loom's worker thread; the mesh update and Callback run on the main thread. The callback gets a
        /// null mesh when there is no triangle.
        /// </summary>
        public static void MarchThreaded(float[] densityMap, Triplet Dimensions, Mesh mesh, MarchCallback Callback, int gutterSize = 0, bool GenAmbO = false, float surfaceThreshold = 0)
        {
            CheckMap(densityMap, Dimensions);
            Loom.RunAsync(() =>
            {
                MarchingCubesData mcd = MarchingCubesDataFactory.Instance.pop();
                try
                {
                    mcd.SetDensityMap(densityMap, Dimensions, true);
                    MarchWith(mcd, gutterSize, GenAmbO, surfaceThreshold);
                }
                finally
                {
                    Loom.QueueOnMainThread(() =>
                    {
                        if (mcd.triangles.Count > 2)
                        {
                            UpdateMesh(ref mcd, ref mesh);
                        }
                        else
                        {
                            mesh = null;
                        }
                        MarchingCubesDataFactory.Instance.push(mcd);
                        if (Callback != null)
                        {
                            Callback(ref mesh);
                        }
                    });
                }
            });
        }

        static void CheckMap(Array densityMap, Triplet Dimensions)
        {
            if (densityMap == null)
            {
                throw new Exception("DensityMap must be supplied before calling March.");
            }
            else if (densityMap.Length < Dimensions.x * Dimensions.y * Dimensions.z)
            {
                throw new Exception("DensityMap dimensions are too small");
            }
        }

        // The static marches' one sequence: settings, march and, if asked, ambient occlusion.
        static void MarchWith(MarchingCubesData mcd, int gutterSize, bool GenAmbOcclusion, float surfaceThreshold)
        {
            mcd.gutterSize = gutterSize;
            mcd.surfaceThreshold = surfaceThreshold;
            MarchData(ref mcd);
            if (GenAmbOcclusion)
            {
                GenerateAmbientOcculsion(ref mcd);
            }
        }

        static void MarchData(ref MarchingCubesData mcd)
        {
            CalcCubeCases(ref mcd);
            CalcVertIDs(ref mcd, true);
            NormalizeNormals(mcd);
            GenerateTriangles(ref mcd);
        }

        static void NormalizeNormals(MarchingCubesData mcd)
        {
            for (int i = 0; i < mcd.normals.Count; i++)
            {
                mcd.normals[i] = mcd.normals[i].normalized;
            }
        }

        #endregion

        #region Marching steps

        // First and past-the-end cube of the meshed part on each axis.
        static void MeshedRange(MarchingCubesData mcd, out Triplet start, out Triplet end)
        {
            int g = Math.Max(mcd.gutterSize, 0);
            int e = Math.Max(g, 1);
            start = new Triplet(g, g, g);
            end = new Triplet(mcd.workingDimensions.x - e, mcd.workingDimensions.y - e, mcd.workingDimensions.z - e);
        }

        /// <summary>
        /// The case of every cube (bit i set when corner i is inside); the cubes on the far faces, which have no
        /// samples beyond, get case 0.
        /// </summary>
        protected static void CalcCubeCases(ref MarchingCubesData mcd)
        {
            Triplet d = mcd.workingDimensions;
            float[][][] f = mcd.densityField;
            float t = mcd.surfaceThreshold;
            for (int x = 0; x < d.x; x++)
            {
                for (int y = 0; y < d.y; y++)
                {
                    for (int z = 0; z < d.z; z++)
                    {
                        int c = 0;
                        if (x < d.x - 1 && y < d.y - 1 && z < d.z - 1)
                        {
                            for (int i = 0; i < 8; i++)
                            {
                                if (f[x + MCTables.corners[i, 0]][y + MCTables.corners[i, 1]][z + MCTables.corners[i, 2]] > t)
                                {
                                    c |= 1 << i;
                                }
                            }
                        }
                        mcd.cubeCase[x][y][z] = c;
                    }
                }
            }
        }

        protected static void CalcCubeCases(ref MarchingCubesByte mcdb)
        {
            MarchingCubesData mcd = mcdb;
            CalcCubeCases(ref mcd);
        }

        /// <summary>
        /// One vertex, with its normal (the density's falling gradient, not normalized) and uv (x, z), on each
        /// crossed edge of the cubes, shared by the cubes around the edge. With onlyMeshedCubes the cubes in the
        /// gutter are skipped.
        /// </summary>
        protected static void CalcVertIDs(ref MarchingCubesData mcd, bool onlyMeshedCubes)
        {
            Triplet d = mcd.workingDimensions;
            for (int x = 0; x < d.x; x++)
            {
                for (int y = 0; y < d.y; y++)
                {
                    Array.Fill(mcd.vertIDs[x][y], -1, 0, d.z * 3);
                }
            }
            Triplet start = new Triplet(0, 0, 0), end = new Triplet(d.x - 1, d.y - 1, d.z - 1);
            if (onlyMeshedCubes)
            {
                MeshedRange(mcd, out start, out end);
            }
            for (int x = start.x; x < end.x; x++)
            {
                for (int y = start.y; y < end.y; y++)
                {
                    for (int z = start.z; z < end.z; z++)
                    {
                        int edges = MCTables.edgeTable[mcd.cubeCase[x][y][z]];
                        for (int e = 0; edges != 0 && e < 12; e++)
                        {
                            if ((edges & (1 << e)) == 0)
                            {
                                continue;
                            }
                            int sx = x + MCTables.edgeOffsets[e, 0], sy = y + MCTables.edgeOffsets[e, 1], sz = z + MCTables.edgeOffsets[e, 2];
                            int a = MCTables.edgeOffsets[e, 3];
                            int[] row = mcd.vertIDs[sx][sy];
                            if (row[sz * 3 + a] < 0)
                            {
                                row[sz * 3 + a] = mcd.vertices.Count;
                                AddEdgeVertex(mcd, sx, sy, sz, a);
                            }
                        }
                    }
                }
            }
        }

        static void AddEdgeVertex(MarchingCubesData mcd, int x, int y, int z, int axis)
        {
            int x1 = x + (axis == 0 ? 1 : 0), y1 = y + (axis == 1 ? 1 : 0), z1 = z + (axis == 2 ? 1 : 0);
            float d0 = mcd.densityField[x][y][z], d1 = mcd.densityField[x1][y1][z1];
            float t = Mathf.Lerp(0.5f, (mcd.surfaceThreshold - d0) / (d1 - d0), Smoothness);
            Vector3 p0 = new Vector3(x, y, z);
            Vector3 p = p0 + (new Vector3(x1, y1, z1) - p0) * t;
            Vector3 n = -(Gradient(mcd, x, y, z) * (1 - t) + Gradient(mcd, x1, y1, z1) * t);
            mcd.vertices.Add(p);
            mcd.normals.Add(n);
            mcd.uvs.Add(new Vector2(p.x, p.z));
        }

        // Central differences, one-sided at the borders.
        static Vector3 Gradient(MarchingCubesData mcd, int x, int y, int z)
        {
            Triplet d = mcd.workingDimensions;
            float[][][] f = mcd.densityField;
            int xa = Math.Max(x - 1, 0), xb = Math.Min(x + 1, d.x - 1);
            int ya = Math.Max(y - 1, 0), yb = Math.Min(y + 1, d.y - 1);
            int za = Math.Max(z - 1, 0), zb = Math.Min(z + 1, d.z - 1);
            return new Vector3((f[xb][y][z] - f[xa][y][z]) / Math.Max(xb - xa, 1),
                (f[x][yb][z] - f[x][ya][z]) / Math.Max(yb - ya, 1),
                (f[x][y][zb] - f[x][y][za]) / Math.Max(zb - za, 1));
        }

        protected static int GetVertIDForEdge(int[][][] vertIDs, int x, int y, int z, int edge)
        {
            return vertIDs[x + MCTables.edgeOffsets[edge, 0]][y + MCTables.edgeOffsets[edge, 1]][(z + MCTables.edgeOffsets[edge, 2]) * 3 + MCTables.edgeOffsets[edge, 3]];
        }

        static void GenerateTriangles(ref MarchingCubesData mcd)
        {
            Triplet start, end;
            MeshedRange(mcd, out start, out end);
            mcd.triangles.Clear();
            for (int x = start.x; x < end.x; x++)
            {
                for (int y = start.y; y < end.y; y++)
                {
                    for (int z = start.z; z < end.z; z++)
                    {
                        int[] tris = MCTables.triTable[mcd.cubeCase[x][y][z]];
                        for (int i = 0; i < tris.Length; i++)
                        {
                            mcd.triangles.Add(GetVertIDForEdge(mcd.vertIDs, x, y, z, tris[i]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the data's lists into the mesh (a new one when null); false when there is no triangle.
        /// </summary>
        protected static bool UpdateMesh(ref MarchingCubesData mcd, ref Mesh mesh)
        {
            if (mesh == null)
            {
                mesh = new Mesh();
            }
            mesh.Clear();
            mesh.vertices = mcd.vertices.ToArray();
            mesh.normals = mcd.normals.ToArray();
            mesh.uv = mcd.uvs.ToArray();
            if (mcd.colors.Count == mcd.vertices.Count)
            {
                mesh.colors = mcd.colors.ToArray();
            }
            mesh.triangles = mcd.triangles.ToArray();
            mesh.RecalculateBounds();
            return mcd.triangles.Count > 2;
        }

        #endregion

        #region Ambient occlusion

        protected static void GenerateAmbientOcculsion(ref MarchingCubesData mcd)
        {
            mcd.colors.Clear();
            foreach (Vector3 v in mcd.vertices)
            {
                mcd.colors.Add(new Color(1, 1, 1, Occlusion(mcd.densityField, null, mcd.workingDimensions, mcd.surfaceThreshold, v)));
            }
        }

        static readonly Vector3[] aoDirections = {
            new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1),
            new Vector3(1, 1, 1).normalized, new Vector3(-1, 1, 1).normalized, new Vector3(1, -1, 1).normalized, new Vector3(1, 1, -1).normalized,
            new Vector3(-1, -1, 1).normalized, new Vector3(-1, 1, -1).normalized, new Vector3(1, -1, -1).normalized, new Vector3(-1, -1, -1).normalized };

        // The share of samples around the point, at 1 to 4 units along 14 directions, that are outside: 1 open, 0 buried.
        // The field is either grid or flat.
        static float Occlusion(float[][][] grid, float[] flat, Triplet d, float threshold, Vector3 p)
        {
            int open = 0, total = 0;
            foreach (Vector3 dir in aoDirections)
            {
                for (int s = 1; s <= 4; s++)
                {
                    Vector3 q = p + dir * s;
                    int x = Mathf.Clamp(Mathf.RoundToInt(q.x), 0, d.x - 1);
                    int y = Mathf.Clamp(Mathf.RoundToInt(q.y), 0, d.y - 1);
                    int z = Mathf.Clamp(Mathf.RoundToInt(q.z), 0, d.z - 1);
                    float v = grid != null ? grid[x][y][z] : flat[x * d.y * d.z + y * d.z + z];
                    total++;
                    if (v <= threshold)
                    {
                        open++;
                    }
                }
            }
            return (float)open / total;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Resamples a flat map of size from to size to by trilinear interpolation. The inner parts (inside the
        /// gutter) are stretched onto each other and the gutter samples keep their distance, so marching the result
        /// and scaling by (from - 2 * gutter) / (to - 2 * gutter) about the gutter gives the original's surface.
        /// </summary>
        public static T[] Resample3DArrayWithGutter<T>(T[] source, Triplet from, Triplet to, int gutter)
        {
            float f = Mathf.Max(gutter * 2f, 1f);
            Vector3 scale = new Vector3((from.x - f) / Mathf.Max(to.x - f, 1f), (from.y - f) / Mathf.Max(to.y - f, 1f), (from.z - f) / Mathf.Max(to.z - f, 1f));
            T[] result = new T[to.x * to.y * to.z];
            int i = 0;
            for (int x = 0; x < to.x; x++)
            {
                for (int y = 0; y < to.y; y++)
                {
                    for (int z = 0; z < to.z; z++)
                    {
                        Vector3 p = new Vector3(gutter + (x - gutter) * scale.x, gutter + (y - gutter) * scale.y, gutter + (z - gutter) * scale.z);
                        result[i++] = (T)Convert.ChangeType(Sample(source, from, p), typeof(T));
                    }
                }
            }
            return result;
        }

        static double Sample<T>(T[] source, Triplet d, Vector3 p)
        {
            int x0 = Mathf.Clamp(Mathf.FloorToInt(p.x), 0, d.x - 1), y0 = Mathf.Clamp(Mathf.FloorToInt(p.y), 0, d.y - 1), z0 = Mathf.Clamp(Mathf.FloorToInt(p.z), 0, d.z - 1);
            int x1 = Math.Min(x0 + 1, d.x - 1), y1 = Math.Min(y0 + 1, d.y - 1), z1 = Math.Min(z0 + 1, d.z - 1);
            double tx = Mathf.Clamp01(p.x - x0), ty = Mathf.Clamp01(p.y - y0), tz = Mathf.Clamp01(p.z - z0);
            double result = 0;
            for (int c = 0; c < 8; c++)
            {
                int x = (c & 1) == 0 ? x0 : x1, y = (c & 2) == 0 ? y0 : y1, z = (c & 4) == 0 ? z0 : z1;
                double w = ((c & 1) == 0 ? 1 - tx : tx) * ((c & 2) == 0 ? 1 - ty : ty) * ((c & 4) == 0 ? 1 - tz : tz);
                result += w * Convert.ToDouble(source[x * d.y * d.z + y * d.z + z]);
            }
            return result;
        }

        /// <summary>
        /// Gives each vertex the colour of its nearest sample in a flat colour map of the given size; the alpha the
        /// mesh already has (ambient occlusion) is kept.
        /// </summary>
        public static void ApplyColorsToMesh(Mesh mesh, Color[] colorMap, Triplet dimensions)
        {
            Vector3[] verts = mesh.vertices;
            Color[] meshColors = mesh.colors;
            bool keepAlpha = meshColors.Length == verts.Length;
            if (!keepAlpha)
            {
                meshColors = new Color[verts.Length];
            }
            for (int i = 0; i < verts.Length; i++)
            {
                int x = Mathf.Clamp(Mathf.RoundToInt(verts[i].x), 0, dimensions.x - 1);
                int y = Mathf.Clamp(Mathf.RoundToInt(verts[i].y), 0, dimensions.y - 1);
                int z = Mathf.Clamp(Mathf.RoundToInt(verts[i].z), 0, dimensions.z - 1);
                int index = Mathf.Clamp(x * dimensions.y * dimensions.z + y * dimensions.z + z, 0, colorMap.Length - 1);
                Color c = colorMap[index];
                if (keepAlpha)
                {
                    c.a = meshColors[i].a;
                }
                meshColors[i] = c;
            }
            mesh.colors = meshColors;
        }

        #endregion
    }
}
