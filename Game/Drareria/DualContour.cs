/*
 * Builds a dual-contoured surface mesh from a 3D density grid, placing one vertex per cell that
 * the surface crosses rather than one per edge crossing. Every entry point borrows a
 * MarchingCubesData from MarchingCubesDataFactory and fills it with the grid, gutter size and
 * threshold. It then runs the same stages in order: CalcCubeCases, CalcVertIDs, CalcQEFPoints and
 * GenerateQuads, each reading what the previous one wrote into that shared object. CalcQEFPoints
 * collapses each cell's edge vertices into a single point and records its index in QEFPointIDs,
 * which GenerateQuads stitches into quads across neighbouring cells. Results are copied into the
 * instance arrays or a Unity Mesh before the data object is pushed back to the pool.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Fluvio;

namespace Drareria
{

    /// <summary>
    /// Extends MarchingCubes and reuses its cube-case and edge-vertex stages, while changing how
    /// vertices are positioned and how faces are formed.
    /// </summary>
    public class DualContour : MarchingCubes
    {
        Vector3[][][] densityNormals;
        

        public Vector3[][][] DensityNormals { get { return densityNormals; } set { densityNormals = value; } }
        /// <summary>
        /// Backing field for Singleton; it is null until the getter first runs, after which the
        /// same instance is returned to every caller.
        /// </summary>
        static DualContour instance;

        public static DualContour Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new DualContour();
                }

                return instance;
            }
        }

        /// <summary>
        /// Private, so Singleton is the only way code outside this class obtains an instance.
        /// </summary>
        DualContour() : base()
        {
        }

        /// <summary>
        /// Synchronous pipeline over the inherited densityField and workingDimensions; it throws
        /// when no density field has been set and leaves its result in the vertices, normals, uvs
        /// and triangles arrays.
        /// </summary>
        public override void March(float surfaceThreshold = 0)
        {
            if (densityField == null)
            {
                throw new Exception("DensityMap must be supplied before calling March.");
            }

            // Borrowed from the shared pool and pushed back at the end, so the lists are copied
            // out with ToArray first, because the pooled object can be reused by the next caller.
            MarchingCubesData mcd = MarchingCubesDataFactory.Instance.pop<float>();
            mcd.gutterSize = gutterSize;
            mcd.surfaceThreshold = surfaceThreshold;
            mcd.SetDensityMap(densityField, workingDimensions, true);
            
            // Sizes QEFPointIDs to the grid before CalcQEFPoints writes into it by cell
            // coordinates.
            CheckWorkingArrays(ref mcd);
            
            // Order matters: CalcQEFPoints reads cubeCase and vertIDs from the first two stages,
            // and GenerateQuads reads the QEFPointIDs that CalcQEFPoints writes.
            CalcCubeCases(ref mcd);
            CalcVertIDs(ref mcd, false);
            CalcQEFPoints(ref mcd);
            GenerateQuads(ref mcd);

            vertices = mcd.vertices.ToArray();
            normals = mcd.normals.ToArray();
            // Averaged QEF normals are generally shorter than unit length; e.g. the average of
            // (1,0,0) and (0,1,0) is (0.5,0.5,0), with length about 0.707.
            for (int i = 0; i < normals.Length; ++i)
            {
                normals[i].Normalize();
            }
            uvs = mcd.uvs.ToArray();
            triangles = mcd.triangles.ToArray();

            MarchingCubesDataFactory.Instance.push(mcd);
        }

        /// <summary>
        /// Same pipeline as March, but it yields a short wait between stages so the work is spread
        /// over several frames when run as a Unity coroutine; it also rejects a density field
        /// smaller than Dimensions.
        /// </summary>
        public override IEnumerator MarchCoroutine(float surfaceThreshold = 0)
        {
            if (densityField == null)
            {
                throw new Exception("DensityMap must be supplied before calling March.");
            }
            else if (densityField.Length < Dimensions.x * Dimensions.y * Dimensions.z)
            {
                throw new Exception("DensityMap dimensions are too small");
            }


            MarchingCubesData mcd = MarchingCubesDataFactory.Instance.pop();
            mcd.gutterSize = gutterSize;
            mcd.surfaceThreshold = surfaceThreshold;
            mcd.SetDensityMap(densityField, workingDimensions, true);

            CalcCubeCases(ref mcd);

            // Each wait returns control to Unity, and the next stage resumes no earlier than a
            // later frame.
            yield return new WaitForSeconds(0.0001f);

            CalcVertIDs(ref mcd, false);

            yield return new WaitForSeconds(0.0001f);

            CalcQEFPoints(ref mcd);
            yield return new WaitForSeconds(0.0001f);
            GenerateQuads(ref mcd);

            yield return new WaitForSeconds(0.0001f);

            vertices = mcd.vertices.ToArray();
            normals = mcd.normals.ToArray();
            for (int i = 0; i < normals.Length; ++i)
            {
                normals[i].Normalize();
            }
            uvs = mcd.uvs.ToArray();
            triangles = mcd.triangles.ToArray();

            MarchingCubesDataFactory.Instance.push(mcd);
        }
        

        /// <summary>
        /// Static one-shot version for a float grid that writes straight into the given Mesh and
        /// returns UpdateMesh's result; all working state lives in the pooled data object, so no
        /// instance fields are touched.
        /// </summary>
        public static bool March(float[] densityMap, Triplet Dimensions, ref Mesh mesh, int gutterSize = 0, bool GenAmbOcclusion = false, float surfaceThreshold = 0)
        {
            if (densityMap == null)
            {
                throw new Exception("DensityMap must be supplied before calling March.");
            }
            else if (densityMap.Length < Dimensions.x * Dimensions.y * Dimensions.z)
            {
                throw new Exception("DensityMap dimensions are too small");
            }


            MarchingCubesData mcd = MarchingCubesDataFactory.Instance.pop();
            mcd.SetDensityMap(densityMap, Dimensions, true);
            mcd.gutterSize = gutterSize;
            mcd.surfaceThreshold = surfaceThreshold;

            CalcCubeCases(ref mcd);

            CalcVertIDs(ref mcd, false);

            CalcQEFPoints(ref mcd);
            // CalcQEFPoints has swapped the per-edge normals for per-cell averages, so they are
            // rescaled to unit length here before the mesh is built.
            for (int i = 0; i < mcd.normals.Count; ++i)
            {
                mcd.normals[i] = mcd.normals[i].normalized;
            }
            GenerateQuads(ref mcd);
            
            if (GenAmbOcclusion)
            {
                GenerateAmbientOcculsion(ref mcd);
            }

            bool ret = UpdateMesh(ref mcd, ref mesh);

            MarchingCubesDataFactory.Instance.push(mcd);

            return ret;
        }

        /// <summary>
        /// Byte-grid variant of the static March; the threshold is a byte as well and defaults to
        /// 128.
        /// </summary>
        public static bool March(byte[] densityMap, Triplet Dimensions, ref Mesh mesh, int gutterSize = 0, bool GenAmbOcclusion = false, byte surfaceThreshold = 128)
        {
            if (densityMap == null)
            {
                throw new Exception("DensityMap must be supplied before calling March.");
            }
            else if (densityMap.Length < Dimensions.x * Dimensions.y * Dimensions.z)
            {
                throw new Exception("DensityMap dimensions are too small");
            }


            // pop<byte>() is expected to return a MarchingCubesByte; the as cast yields null
            // otherwise, and the next line would then throw.
            MarchingCubesByte mcdb = (MarchingCubesDataFactory.Instance.pop<byte>()) as MarchingCubesByte;
            mcdb.SetDensityMap(densityMap, Dimensions, true);
            mcdb.gutterSize = gutterSize;
            mcdb.surfaceThreshold = surfaceThreshold;

            // Called on the MarchingCubesByte variable so that the byte-specific overload receives
            // it, since a ref argument must match the parameter type exactly.
            CalcCubeCases(ref mcdb);

            // For the same ref-typing reason, this alias of the same object, typed as
            // MarchingCubesData, is what the remaining stages receive.
            MarchingCubesData mcd = mcdb;

            CalcVertIDs(ref mcd, false);


            // Clamp normals longer than unit length
            for (int i = 0; i < mcdb.normals.Count; ++i)
            {
                Vector3 n = mcdb.normals[i];

                if (n.magnitude > 1)
                {
                    mcdb.normals[i] = mcdb.normals[i].normalized;
                }
            }

     
            // Because normals were capped at unit length just above, each QEF matrix row built
            // from them has a magnitude of at most 1.
            CalcQEFPoints(ref mcd);

            // Averaged normals come out shorter than 1 whenever the edge normals disagree, so
            // every normal is normalized here, not only the long ones.
            for (int i = 0; i < mcdb.normals.Count; ++i)
            {
                
                mcdb.normals[i] = mcdb.normals[i].normalized;
                
            }

            GenerateQuads(ref mcd);

            if (GenAmbOcclusion)
            {
                GenerateAmbientOcculsion(ref mcd);
            }

            bool ret = UpdateMesh(ref mcd, ref mesh);

            MarchingCubesDataFactory.Instance.push(mcdb);

            return ret;
        }

        /// <summary>
        /// Runs the float pipeline on a worker through Loom and hands the finished Mesh to Callback
        /// on the main thread; the argument checks happen on the calling thread, so they throw to
        /// the caller.
        /// </summary>
        public static void MarchThreaded(float[] densityMap, Triplet Dimensions, Mesh mesh, MarchCallback Callback, int gutterSize = 0, bool GenAmbO = false, float surfaceThreshold = 0)
        {
            if (densityMap == null)
            {
                throw new Exception("DensityMap must be supplied before calling March.");
            }
            else if (densityMap.Length < Dimensions.x * Dimensions.y * Dimensions.z)
            {
                throw new Exception("DensityMap dimensions are too small");
            }

            // Everything in this block runs off the main thread and works only on the pooled data
            // object, never on the Mesh.
            Loom.RunAsync(() =>
            {
                MarchingCubesData mcd = MarchingCubesDataFactory.Instance.pop();
                try
                {


                    mcd.SetDensityMap(densityMap, Dimensions, true);
                    mcd.gutterSize = gutterSize;
                    mcd.surfaceThreshold = surfaceThreshold;

                    CalcCubeCases(ref mcd);

                    CalcVertIDs(ref mcd, false);

                    CalcQEFPoints(ref mcd);
                    for (int i = 0; i < mcd.normals.Count; ++i)
                    {
                        mcd.normals[i] = mcd.normals[i].normalized;
                    }
                    GenerateQuads(ref mcd);

                    if (GenAmbO)
                    {
                        GenerateAmbientOcculsion(ref mcd);
                    }
                }
                finally
                {
                    // Because this is in finally, the main-thread step is queued even when a stage
                    // throws, so the data object still returns to the pool and Callback still
                    // runs.
                    Loom.QueueOnMainThread(() =>
                    {
                        // The mesh is filled on the main thread, as Unity requires; with fewer
                        // than three indices there is no complete triangle, so no mesh is
                        // produced.
                        if (mcd.triangles.Count > 2)
                        {
                            DualContour.UpdateMesh(ref mcd, ref mesh);

                        }
                        else
                        {
                            // This clears only the captured parameter, so Callback receives null
                            // while the caller's own Mesh reference stays as it was.
                            mesh = null;
                        }

                        // Returned to the pool only after UpdateMesh has read from it.
                        MarchingCubesDataFactory.Instance.push(mcd);
                        if (Callback != null)
                        {
                            Callback(ref mesh);
                        }
                    });
                }

            });
        }


        /// <summary>
        /// Calls the inherited parameterless check, then reallocates QEFPointIDs as an x-by-y-by-z
        /// jagged array when it is null or its outer length is below the density field's length.
        /// </summary>
        protected void CheckWorkingArrays(ref MarchingCubesData mcd)
        {
            CheckWorkingArrays();

            if (mcd.QEFPointIDs == null || mcd.QEFPointIDs.Length < mcd.densityField.Length)
            {

                mcd.QEFPointIDs = new int[mcd.workingDimensions.x][][];

                for (int x = 0; x < mcd.workingDimensions.x; x++)
                {
                    mcd.QEFPointIDs[x] = new int[mcd.workingDimensions.y][];
                    for (int y = 0; y < mcd.workingDimensions.y; y++)
                    {
                        mcd.QEFPointIDs[x][y] = new int[mcd.workingDimensions.z];
                    }
                }
            }
        }


        #region QEF Methods

        /// <summary>
        /// Replaces the per-edge vertices from CalcVertIDs with one vertex per cell that has any
        /// edge crossing, and rewrites normals and uvs to match; QEFPointIDs maps each visited cell
        /// to its new vertex index, or to -1.
        /// </summary>
        static void CalcQEFPoints(ref MarchingCubesData mcd)
        {

            // Fewer than three edge vertices cannot form a triangle, so the lists are left
            // untouched, and GenerateQuads' own count check then stops as well.
            if (mcd.vertices.Count < 3)
            {
                return;
            }

            int vertID = 0;
            Vector3 averageNormal;
            Vector3 massPoint;

            Triplet workingDimensions = mcd.workingDimensions;
            int gutterSize = mcd.gutterSize;
            List<Vector3> vertices = mcd.vertices;
            List<Vector3> normals = mcd.normals;
            
            mcd.QEFNormals.Clear();
            mcd.QEFPoints.Clear();

            // Find points
            int endX = workingDimensions.x - Math.Max(gutterSize - 1, 0);
            int endY = workingDimensions.y - Math.Max(gutterSize - 1, 0);
            int endZ = workingDimensions.z - Math.Max(gutterSize - 1, 0);

            // Cells are visited from gutterSize up to one short of the far gutter; e.g. gutter 2
            // in a grid 20 cells wide gives endX 19, so x runs 2..18, while gutter 0 covers 0..19.
            for (int x = Math.Max(gutterSize, 0); x < endX; x++)
            {
                for (int y = Math.Max(gutterSize, 0); y < endY; y++)
                {
                    for (int z = Math.Max(gutterSize, 0); z < endZ; z++)
                    {
                        // Reset first, so a cell with no crossing is marked -1 instead of keeping
                        // an index from an earlier run.
                        mcd.QEFPointIDs[x][y][z] = -1;

                        // Bit i of edgeInt marks a surface crossing on edge i of this cell, looked
                        // up from the cell's corner case.
                        int edgeInt = MCTables.edgeTable[mcd.cubeCase[x][y][z]];

                        if (edgeInt == 0)
                        {
                            continue;
                        }

                        // add a new vertex to the mesh at the averaged position
                        massPoint = Vector3.zero;
                        averageNormal = Vector3.zero;
                        int edgeCount = 0;

                        for (int i = 0; i < 12; i++)
                        {
                            // Only perform on bits set which indicate
                            // a verticie is present at an edge.
                            if ((edgeInt & (1 << i)) == 0)
                            {
                                continue;
                            }

                            // Looks up the vertex CalcVertIDs created on this edge; its position
                            // and normal become one plane constraint.
                            int verticeIDForEdge = GetVertIDForEdge(mcd.vertIDs, x, y, z, i);

                            Vector3 v = vertices[verticeIDForEdge];
                            mcd.vertex[edgeCount] = v;
                            Vector3 n = normals[verticeIDForEdge];
                            massPoint += v;

                            averageNormal += n;

                            // Row edgeCount of matrix holds the normal, giving one plane per
                            // crossing; vertex, matrix and vector are scratch buffers reused for
                            // every cell, so only their first edgeCount entries are meaningful.
                            mcd.matrix[edgeCount][0] = n.x;
                            mcd.matrix[edgeCount][1] = n.y;
                            mcd.matrix[edgeCount][2] = n.z;

                            ++edgeCount;
                        }

                        // edgeCount is at least 1 here because edgeInt is non-zero, so the division is
                        // defined.
                        massPoint /= edgeCount;

                        // Each right-hand side is the dot product of the normal with the vertex's
                        // offset from massPoint, so the planes are expressed relative to
                        // massPoint; e.g. normal (0,1,0) and offset (0.2,0.5,0) give 0.5.
                        for (int i = 0; i < edgeCount; ++i)
                        {
                            Vector3 newVert = mcd.vertex[i] - massPoint;

                            newVert = new Vector3(
                                (float)mcd.matrix[i][0] * newVert.x,
                                (float)mcd.matrix[i][1] * newVert.y,
                                (float)mcd.matrix[i][2] * newVert.z
                                );

                            mcd.vector[i] = newVert.x + newVert.y + newVert.z;
                            
                        }
                        Vector3 qefPoint = Vector3.zero;

                        // With Smoothness at or below zero the solve is skipped, and the point
                        // falls back to the mass point.
                        if (MarchingCubes.Smoothness > 0)
                        {
                            qefPoint = QEF.evaluate(mcd.matrix, mcd.vector, edgeCount);
                        }
                        qefPoint += massPoint;

                        // Smoothness blends from the cell's integer corner to the solved point,
                        // with Unity clamping t to 0..1; e.g. cell (3,4,5), point (3.4,4.2,5.6)
                        // and Smoothness 0.5 give (3.2,4.1,5.3).
                        mcd.QEFPoints.Add(Vector3.Lerp(new Vector3(x, y, z), qefPoint, MarchingCubes.Smoothness));
                        mcd.QEFNormals.Add(averageNormal / edgeCount);

                        // This index matches the point's position in QEFPoints, which becomes the
                        // new vertex list.
                        mcd.QEFPointIDs[x][y][z] = vertID++;

                    }
                }
            }

            //Set the new point locations to the mesh verts

            mcd.vertices.Clear();
            // The local vertices and normals refer to these same lists, so from here on they hold
            // the new per-cell points.
            mcd.vertices.AddRange(mcd.QEFPoints);
            mcd.QEFPoints.Clear();

            mcd.normals.Clear();
            mcd.normals.AddRange(mcd.QEFNormals);
            mcd.QEFNormals.Clear();

            mcd.uvs.Clear();
            for (int i = 0; i < vertID; ++i)
            {
                // Planar UVs taken from each new vertex's x and z, a top-down projection.
                mcd.uvs.Add(new Vector2(vertices[i].x, vertices[i].z));
            }
        }

        #endregion

        /// <summary>
        /// Joins the per-cell points into quads: each crossing on one of three chosen edges of a
        /// cell yields a quad linking this cell's point with the points of three neighbouring
        /// cells, emitted as two triangles; it returns false on every path.
        /// </summary>
        static bool GenerateQuads(ref MarchingCubesData mcd)
        {
            if (mcd.vertices == null || mcd.vertices.Count < 3) { return false; }

            mcd.triangles.Clear();

            Triplet workingDimensions = mcd.workingDimensions;
            int gutterSize = mcd.gutterSize;

            // When gutterSize is at least 1 this stops one cell earlier than CalcQEFPoints, so the
            // x+1, y+1 and z+1 neighbours read below fall inside the range CalcQEFPoints filled.
            int endX = workingDimensions.x - Math.Max(gutterSize, 0);
            int endY = workingDimensions.y - Math.Max(gutterSize, 0);
            int endZ = workingDimensions.z - Math.Max(gutterSize, 0);

            Triplet[] ids = new Triplet[4];

            for (int x = Math.Max(gutterSize, 0); x < endX; ++x)
            {
                for (int y = Math.Max(gutterSize, 0); y < endY; ++y)
                {
                    for (int z = Math.Max(gutterSize, 0); z < endZ; ++z)
                    {
                        ids[0] = new Triplet(x, y, z);

                        int cubeCase = mcd.cubeCase[x][y][z];
                        int edgeInt = MCTables.edgeTable[cubeCase];
                        int cube = 0;

                        // Pass 0 checks edge 10 and builds the quad in the x-y plane, pass 1
                        // checks edge 5 in the y-z plane and pass 2 checks edge 6 in the x-z
                        // plane; each pass also picks out one corner bit of the case.
                        for (int i = 0; i < 3; ++i)
                        {


                            if (i == 0 && (edgeInt & 1 << 10) != 0)
                            {

                                ids[1] = new Triplet(x + 1, y, z);
                                ids[2] = new Triplet(x + 1, y + 1, z);
                                ids[3] = new Triplet(x, y + 1, z);

                                // The picked corner bit decides the winding order of the two
                                // triangles below.
                                cube = cubeCase & 0x40;
                            }
                            else if (i == 1 && (edgeInt & 1 << 5) != 0)
                            {
                                ids[1] = new Triplet(x, y, z + 1);
                                ids[2] = new Triplet(x, y + 1, z + 1);
                                ids[3] = new Triplet(x, y + 1, z);

                                cube = cubeCase & 32;
                            }
                            else if (i == 2 && (edgeInt & 1 << 6) != 0)
                            {
                                ids[1] = new Triplet(x + 1, y, z);
                                ids[2] = new Triplet(x + 1, y, z + 1);
                                ids[3] = new Triplet(x, y, z + 1);

                                cube = cubeCase & 128;
                            }
                            else
                            {
                                continue;
                            }

                            // Two triangles are fanned from ids[0]: with the corner bit set they
                            // are (2,1,0) and (3,2,0), otherwise (1,2,0) and (2,3,0), so the quad
                            // faces the opposite way.
                            for (int k = 1; k < 3; ++k)
                            {
                                int j = k;
                                int v = k;

                                if (cube != 0)
                                {
                                    v = k + 1;
                                }
                                else
                                {
                                    j = k + 1;
                                }

                                mcd.triangles.Add(mcd.QEFPointIDs[ids[v].x][ids[v].y][ids[v].z]);
                                mcd.triangles.Add(mcd.QEFPointIDs[ids[j].x][ids[j].y][ids[j].z]);

                                mcd.triangles.Add(mcd.QEFPointIDs[ids[0].x][ids[0].y][ids[0].z]);
                            }

                        }


                    }
                }
            }

            return false;
        }

       

    }
}
