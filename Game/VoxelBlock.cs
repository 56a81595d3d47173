/*
 * Keeps one cube of voxel density and color data on a GameObject, turns it into a mesh with
 * marching cubes or dual contouring, and shows a coarser mesh as the main camera moves away. The
 * data comes from a position-named .vox file, then a Resources asset, and otherwise is generated
 * by Go. Every rebuild goes UpdateMesh, then BuildMeshForLOD, then BuildMeshCallback, which may
 * run after a threaded march; the last two share state through the _lod2build, _lodDim and
 * _buildMeshCallback fields. Update pages a block out when it is past the last LOD distance.
 * Sculpt edits the data and passes each stamped edit on to neighbor blocks.
 */
using UnityEngine;
using System.Collections;
using Drareria;
using System.Collections.Generic;

[System.Serializable]
public class VoxelBlock : MonoBehaviour
{
    /// <summary>
    /// Signature for a caller-supplied density function sampled at world positions; the second Go
    /// overload calls it once per voxel.
    /// </summary>
    public delegate float GetDensityValueDelegate (Vector3 coord);
    /// <summary>
    /// Reports a finished or abandoned build: origin is the block, and HasMesh is false when no
    /// triangles were produced, the data was missing, or the block was dropped.
    /// </summary>
    public delegate void GoCallback (VoxelBlock origin, bool HasMesh);

    
    #region Serialized
    [SerializeField]
    [HideInInspector]
    public List<VoxelBlock> neighbors;

    /// <summary>
    /// Base delay in seconds between collider rebuilds; each wait is randomized between this value
    /// and twice it.
    /// </summary>
    public float ColliderUpdateRate = 0.3f;
    public bool RealTimeSculpting = true;
    public bool EnableLOD = true;

    [System.NonSerialized]
    public int LODLevels = 2;
    /// <summary>
    /// LOD switch distances in world units, one per LOD level; Awake and SetParameters square them
    /// into LODDistance.
    /// </summary>
    public float[] LOD_Distances = new float[] { 32, 90, 208, 512 };

    /// <summary>
    /// Countdown until Update next checks paging and LOD; Update resets it from the camera
    /// distance.
    /// </summary>
    private float LODTimer = 1.0f;

    public bool UseMultiThread = true;
    [SerializeField]
    public bool RunTimePaging = true;

    public bool GenerateTangents = false;

    /// <summary>
    /// Counts down every frame in Update; a LOD 0 build replaces the collider mesh only once it
    /// reaches zero or below.
    /// </summary>
    private float ColliderUpdateTimer = 0f;
    [SerializeField]
    [HideInInspector]
    private VoxelCellData myData;


    /// <summary>
    /// Squares of LOD_Distances, so distance checks can compare against Vector3.SqrMagnitude with
    /// no square root.
    /// </summary>
    private float[] LODDistance;
    /// <summary>
    /// Index of the LOD mesh on show; -1 marks a block paged out by UnloadMe.
    /// </summary>
    private int ActiveLOD;


    /// <summary>
    /// Number of extra padding cells on each side of the density grid, copied from the terrain in
    /// Go.
    /// </summary>
    [SerializeField]
    private int GutterSize;

    /// <summary>
    /// Name of the .vox file for this block: level name plus the position text with periods and
    /// commas removed.
    /// </summary>
    private string fileName = "";

    private MeshFilter myMF;
    private MeshCollider myMC;
    /// <summary>
    /// One cached mesh per LOD level, index 0 the most detailed; UpdateMesh clears them all when
    /// the data changes.
    /// </summary>
    private Mesh[] meshLODs;

    /// <summary>
    /// Set when the density data changed and the meshes must be rebuilt; UpdateMesh clears it
    /// before building.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private bool DIRTY = false;
    /// <summary>
    /// Set when the data differs from the .vox file on disk; Save clears it only after a write
    /// succeeds.
    /// </summary>
    private bool SAVE = false;

    private string path = "";
    [SerializeField]
    private bool useDualContour = false;
    [SerializeField]
    public bool UseDualContour
    {
        get
        {
            return useDualContour;
        }
        set
        {
            useDualContour = value;
        }
    }

    [SerializeField]
    public bool AmbientOcc = false;

    #endregion

    /// <summary>
    /// Time stamps of recent sculpt calls, so a stroke passed around between neighbors is applied
    /// to this block only once.
    /// </summary>
    private List<float> previousSculptTimeStamps = new List<float>();

    /// <summary>
    /// Created once in Awake so the threaded march can call back into BuildMeshCallback.
    /// </summary>
    private MarchingCubes.MarchCallback mcCallback;
    /// <summary>
    /// Makes sure a MeshFilter and MeshCollider exist, squares the LOD distances, keeps any mesh
    /// already on the filter as LOD 0, and builds the default file name.
    /// </summary>
    public void Awake ()
    {
        mcCallback = new MarchingCubes.MarchCallback(BuildMeshCallback);
        if (neighbors == null)
            neighbors = new List<VoxelBlock>(27);

        if ((myMF = gameObject.GetComponent<MeshFilter>()) == null)
        {
            myMF = gameObject.AddComponent<MeshFilter>();
        }
        if ((myMC = gameObject.GetComponent<MeshCollider>()) == null)
        {
            myMC = gameObject.AddComponent<MeshCollider>();
        }
        if (LODLevels < 1)
            LODLevels = 1;

        // The number of LOD levels always follows the length of the distances array.
        LODLevels = LOD_Distances.Length;
        LODDistance = new float[LOD_Distances.Length];
        for (int i = 0; i < LODDistance.Length; i++)
            LODDistance[i] = LOD_Distances[i] * LOD_Distances[i];

        // Each slot stays null until that level is built.
        meshLODs = new Mesh[LODLevels];
        if (myMF.sharedMesh != null)
            meshLODs[0] = myMF.sharedMesh;


        // For example, a position printed as (1.0, 2.0, 3.0) gives the level name followed by (10
        // 20 30).vox.
        fileName = Application.loadedLevelName + transform.position.ToString();
        fileName = fileName.Replace(".", string.Empty);
        fileName = fileName.Replace(",", string.Empty) + ".vox";

    }
    /// <summary>
    /// Loads data only when none is present yet. In play mode the .vox file is tried first and then
    /// the asset; in the editor only the asset is tried. Any data that loads sets DIRTY, so the
    /// mesh is built at once.
    /// </summary>
    public void Start ()
    {
        if (myData == null)
        {
            if (Application.isPlaying)
            {
                Vector3 pos = transform.position;
                Vector3 sca = transform.localScale;
                if (!TryLoadFile())
                {
                    TryLoadAsset();
                }
                else
                {
                    // TryLoadFile moves the transform to the saved values; restoring the ones
                    // taken before keeps the block where the scene placed it.
                    transform.position = pos;
                    transform.localScale = sca;
                }
            }
            else
            {
                TryLoadAsset();
            }
            if (DIRTY)
                UpdateMesh();
        }
    }

    /// <summary>
    /// Copies the terrain's settings onto this block and resizes the LOD tables. This drops any
    /// cached meshes, so a rebuild is needed afterwards.
    /// </summary>
    public void SetParameters (DrareriaTerrain parent)
    {
        RealTimeSculpting = parent.RealTimeSculpting;
        UseDualContour = parent.UseDualContour;
        UseMultiThread = parent.UseMultiThreading;
        AmbientOcc = parent.CalculateAmbOcc;
        RunTimePaging = parent.Paging;
        GenerateTangents = parent.GenerateTangents;
        EnableLOD = parent.EnableLOD;
        LODLevels = parent.LODDistance.Length;
        // Array assignment shares the terrain's distance array instead of copying it.
        LOD_Distances = parent.LODDistance;

        LODLevels = LOD_Distances.Length;
        LODDistance = new float[LOD_Distances.Length];
        for (int i = 0; i < LODDistance.Length; i++)
            LODDistance[i] = LOD_Distances[i] * LOD_Distances[i];

        // A fresh array discards every cached mesh.
        meshLODs = new Mesh[LODLevels];
    }

    /// <summary>
    /// Sets up a neighbor. Requires that the neighbor be a voxelblock also.
    /// Thread-safe
    /// </summary>
    public void AddNeighbor (VoxelBlock newNeighbor)
    {
        // The list is only changed on the main thread, and null, self and duplicate entries are
        // skipped, so each neighbor appears once.
        Loom.QueueOnMainThread(delegate() //Main-safe
        {
            if (newNeighbor != null && newNeighbor != this && neighbors != null && !(neighbors.Contains(newNeighbor)))
            {
                neighbors.Add(newNeighbor);
            }
        });
    }

    /// <summary>
    /// Tears down a neighbor, generally because its leaving the LOD range. only modifies this one didn't do the other.
    /// </summary>
    public void RemoveNeighbor (VoxelBlock oldNeighbor)
    {
        if (oldNeighbor != null && oldNeighbor != this)
        {
            neighbors.Remove(oldNeighbor);
        }
    }

    #region File handling
    /// <summary>
    /// Tries to load a file. if nothing is received, then :Null.
    /// </summary>
    private bool TryLoadFile ()
    {
        // On success SAVE is cleared because the data already matches the file, and DIRTY is set
        // so the mesh gets built.
        myData = VoxelCellData.Load(fileName);
        if (myData != null)
        {
            transform.position = myData.position;
            transform.localScale = myData.localScale;
            SAVE = false;
            DIRTY = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lots of reformatting, geting the cell name from the block's name, (which is from the transform)
    /// Loads the data into the Data array, placing it into the appopriate transform's local scale and pos.
    /// /!\Resets the transform!
    /// </summary>
    private bool TryLoadAsset ()
    {
        // This local fileName hides the field, so a later Save still writes to the position-based
        // .vox name.
        string fileName = Application.loadedLevelName + this.gameObject.name;
        fileName = fileName.Replace(".", string.Empty);
        fileName = fileName.Replace(",", string.Empty);
        myData = Resources.Load(fileName, typeof(VoxelCellData)) as VoxelCellData;
        if (myData != null)
        {
            transform.position = myData.position;
            transform.localScale = myData.localScale;
            // Data from an asset has no .vox file yet, so it is marked for saving.
            SAVE = true;
            DIRTY = true;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Check if the specified block's asset exists against its name. Cheap, doesn't require an instantiation yet.
    /// Use to increase performance in the terrain if using high res, large terrains.
    /// </summary>
    /// <param name="blockName">
    /// Name of the node in question.
    /// </param>
    public static bool AssetExists (string blockName)
    {
        // Uses the same naming rule as TryLoadAsset, the level name plus the block name without
        // periods or commas, so a true result means TryLoadAsset can find data.
        string fileName = Application.loadedLevelName + blockName;
        fileName = fileName.Replace(".", string.Empty);
        fileName = fileName.Replace(",", string.Empty);
        if (Resources.Load(fileName) != null)
        {
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Picks a LOD from the squared camera distance. Band i runs from the square of distance i-1 up
    /// to 90% of the square of distance i. Gaps between bands keep the current level, which stops
    /// flickering at the edges. Example with distances 32 and 90: the squares are 1024 and 8100. At
    /// distance 50 the squared distance is 2500, which falls in [1024, 7290), so LOD 1. At distance
    /// 31 it is 961, past 921.6 and below 1024, so the level stays as it was.
    /// </summary>
    private int CalculateLOD ()
    {
        int newLOD = ActiveLOD;
        float sqrmag = Vector3.SqrMagnitude(Camera.main.transform.position - transform.position);

        for (int i = 0; i < LODLevels; i++)
        {
            float NMinDist = (i != 0 ? LODDistance[i - 1] : 0f);
            float NMaxDist = LODDistance[i] * 0.9f;

            if (sqrmag >= NMinDist && sqrmag < NMaxDist)
                newLOD = i;
        }

        // Beyond the last distance the coarsest level is used, even inside the last band's 10%
        // gap.
        if (sqrmag > LODDistance[LODLevels - 1])
        {
            newLOD = LODLevels - 1;
        }

        return newLOD;

    }

    /// <summary>
    /// Coroutine that assigns materials, loads or generates the data, picks a LOD, and starts the
    /// first mesh build, which ends by calling GC. Density comes from a DrareriaDensity generator.
    /// </summary>
    public IEnumerator Go (Material[] Materials, DrareriaDensity density, DrareriaTerrain terrain, Color DefaultColor, GoCallback GC = null, bool CanGenerate = true)
    {
        GetComponent<Renderer>().materials = Materials;
        GutterSize = terrain.GutterSize;

        // Already loaded data, for example from Start, skips loading and generation.
        if (myData == null)
        {
            //build the file name from the position.
            fileName = Application.loadedLevelName + transform.position.ToString();
            bool busy = true;
            fileName = fileName.Replace(".", string.Empty);
            fileName = fileName.Replace(",", string.Empty);
            fileName = fileName + ".vox";
            if (!TryLoadFile())
            {
                //Load from asset:
                if (!TryLoadAsset())
                {
                    // With CanGenerate false, a block with no stored data removes this component
                    // and reports false instead of generating one.
                    if (CanGenerate)
                    {
                        //no data currently exists. Create a new data set.
                        Vector3 scale = transform.lossyScale / density.Dimensions.x;
                        // Spacing of one cell; the sample origin moves back by GutterSize cells,
                        // so the padding lies outside the block's transform origin.
                        Vector3 newPos = transform.position - scale * GutterSize;
                        yield return StartCoroutine(density.GenerateDensityCoroutine(newPos, transform.lossyScale, 2048));
                        myData = VoxelCellData.GetNewVoxelCellData();
                        // Converts the density and builds colors on a worker thread. The coroutine
                        // polls busy, yielding about once a frame, until the worker is done.
                        Loom.RunAsync(delegate ()
                        {
                            myData.ConvertDensityArray(density.densityMap, density.Dimensions);
                            myData.colors = VoxelCellData.BuildColorArray(new Triplet(myData.dimensions), DefaultColor);
                            busy = false;
                        });
                        while (busy)
                        {
                            yield return new WaitForSeconds(0.0001f);
                        }
                        DIRTY = true;
                        SAVE = true;
                    }//generate
                    else
                    {
                        // Destroy is given the component, not its GameObject.
                        GameObject.Destroy(this);
                        if (GC != null)
                        {
                            GC(this, false);
                        }
                        yield break;
                    }
                }
            }
        }//generate celldata

        // The LOD must be set before UpdateMesh, because that is the only level UpdateMesh builds.
        if (EnableLOD)
        { ActiveLOD = CalculateLOD(); }
        else
        { ActiveLOD = 0; }
        // Stores the transform in the data, so a later load can put the block back in place.
        myData.position = transform.position;
        myData.localScale = transform.localScale;
        UpdateMesh(true, GC);
        yield break;
    }

    /// <summary>
    /// Same flow as the other Go, but the density grid is filled here on the main thread by calling
    /// densityGeneration at each grid point of blockDimensions.
    /// </summary>
    public IEnumerator Go (Material[] Materials, GetDensityValueDelegate densityGeneration, Triplet blockDimensions, DrareriaTerrain terrain, Color DefaultColor, GoCallback GC = null, bool CanGenerate = true)
    {
        GetComponent<Renderer>().materials = Materials;
        GutterSize = terrain.GutterSize;

        if (myData == null)
        {
            //build the file name from the position.
            fileName = Application.loadedLevelName + transform.position.ToString();
            bool busy = true;
            fileName = fileName.Replace(".", string.Empty);
            fileName = fileName.Replace(",", string.Empty);
            fileName = fileName + ".vox";
            if (!TryLoadFile())
            {
                //Load from asset:
                if (!TryLoadAsset())
                {
                    if (CanGenerate)
                    {
                        //no data currently exists. Create a new data set.
                        Vector3 scale = transform.lossyScale / blockDimensions.x;
                        Vector3 newPos = transform.position - scale * GutterSize;

                        // Flat layout, with index i*(y*z) + j*z + k; DoSculpt reads the map with
                        // the same strides.
                        float[] density = new float[blockDimensions.x * blockDimensions.y * blockDimensions.z];
                        for (int i = 0; i < blockDimensions.x; i++)
                        {
                            int xStride = blockDimensions.y * blockDimensions.z;
                            for (int j = 0; j < blockDimensions.y; j++)
                            {
                                for (int k = 0; k < blockDimensions.z; k++)
                                {
                                    // Each sample point is the grid index scaled by lossyScale and
                                    // then offset by the gutter-shifted origin.
                                    density[i * xStride + j * blockDimensions.z + k] = densityGeneration (Vector3.Scale (new Vector3 (i, j, k), transform.lossyScale) + newPos);
                                }
                            }
                        }

                        myData = VoxelCellData.GetNewVoxelCellData();
                        // The local density array is captured by the worker delegate.
                        Loom.RunAsync(delegate ()
                        {
                            myData.ConvertDensityArray(density, blockDimensions);
                            myData.colors = VoxelCellData.BuildColorArray(new Triplet(myData.dimensions), DefaultColor);
                            busy = false;
                        });
                        while (busy)
                        {
                            yield return new WaitForSeconds(0.0001f);
                        }
                        DIRTY = true;
                        SAVE = true;
                    }//generate
                    else
                    {
                        GameObject.Destroy(this);
                        if (GC != null)
                        {
                            GC(this, false);
                        }
                        yield break;
                    }
                }
            }
        }//generate celldata

        if (EnableLOD)
        { ActiveLOD = CalculateLOD(); }
        else
        { ActiveLOD = 0; }
        myData.position = transform.position;
        myData.localScale = transform.localScale;
        UpdateMesh(true, GC);
        yield break;
    }

    /// <summary>
    /// an instance-only safe array copy because not marked with serializable attribute
    /// </summary>
    /// <returns>The built in.</returns>
    /// <param name="source">Source.</param>
    private static float[][][] CopyArrayBuiltIn (float[][][] source)
    {
        // Deep copy of a jagged array: every innermost array is copied, so the result shares no
        // arrays with source, and uneven row lengths are kept.
        int xStride = source.Length;
        float[][][] toReturn = new float[xStride][][];
        for (int i = 0; i < xStride; i++)
        {
            float[][] yArr = source[i];
            int yStride = yArr.Length;
            float[][] y2 = new float[yStride][];
            for (int j = 0; j < yStride; j++)
            {
                float[] zArr = yArr[j];
                int zStride = zArr.Length;
                float[] z2 = new float[zStride];
                System.Array.Copy(zArr, z2, zStride);
                y2[j] = z2;
            }
            toReturn[i] = y2;
        }
        return toReturn;
    }

    /// <summary>
    /// Rebuilds only when the data is dirty and has a density map. Otherwise it reports false
    /// through GC, so callers always hear back.
    /// </summary>
    public void UpdateMesh (bool updateCollider = true, GoCallback GC = null)
    {
        if (DIRTY && myData != null && myData.oneDMap != null)
        {
            // DIRTY is cleared first and every cached LOD is dropped, since all of them come from
            // the old data.
            DIRTY = false;
            for (int i = 0; i < meshLODs.Length; i++)
            {
                meshLODs[i] = null;
            }
            // Only the current LOD is rebuilt; Update builds the other levels when the camera
            // reaches them.
            if (ActiveLOD < LODLevels || !EnableLOD)
            {
                BuildMeshForLOD(ActiveLOD, GC);
            }
            else
            {
                Debug.Log("Not updating, lod out of range.");
                if (GC != null)
                {
                    GC(this, false);
                }
            }
        }
        else
        {
            if (GC != null)
            { GC(this, false); }
        }

    }

    /// <summary>
    /// Resamples the density for coarser levels and marches it into a mesh. The threaded path calls
    /// BuildMeshCallback later through mcCallback; the other path calls it directly.
    /// </summary>
    private void BuildMeshForLOD (int LOD2Build, GoCallback GC = null)
    {
        if (LOD2Build < meshLODs.Length && myData != null && myData.oneDMap != null)
        {
            // The cells kept out of resampling: the gutter on both sides plus two.
            int gutSplitter = (GutterSize * 2 + 2);
            float[] densityMap = myData.oneDMap;
            Triplet lodDimensions = new Triplet(myData.dimensions);

            if (LOD2Build > 0)
            {
                // scale falls off quadratically with the level. With 4 levels it is 0.444 for LOD
                // 1, 0.111 for LOD 2 and 0 for LOD 3.
                float scale = Mathf.Pow((1.0f - (float)LOD2Build / (float)System.Math.Max(LODLevels - 1f, 1f)), 2); // I'll explain the pow... its because as our camera gets further away, the details aren't important, so I can
                //lower it faster than as it gets near, which is important. :)
                lodDimensions = new Triplet((myData.dimensions - Vector3.one * gutSplitter) * scale + Vector3.one * gutSplitter);
                // Example: a dimension of 36 with gutter 1 keeps 4 cells, so LOD 1 resamples
                // 32*0.444+4, about 18.2, before conversion to a Triplet.
                densityMap = MarchingCubes.Resample3DArrayWithGutter<float>(myData.oneDMap, new Triplet(myData.dimensions), lodDimensions, GutterSize);
            }

            Mesh outputMesh;
            // Reuses a cached Mesh object for this level when one exists.
            if (meshLODs[LOD2Build] != null)
                outputMesh = meshLODs[LOD2Build];
            else
                outputMesh = new Mesh();

            // BuildMeshCallback reads these fields, so they hold the settings of the most recently
            // started build.
            _lod2build = LOD2Build;
            _lodDim = lodDimensions;
            _buildMeshCallback = GC;

            // Threads only in play mode with multithreading on and dual contouring off.
            if (Application.isPlaying && !UseDualContour && UseMultiThread)
            {
                if (!UseDualContour)
                { MarchingCubes.MarchThreaded(densityMap, lodDimensions, outputMesh, mcCallback, GutterSize, AmbientOcc); }
                else
                { DualContour.MarchThreaded(densityMap, lodDimensions, outputMesh, mcCallback, GutterSize, AmbientOcc); }
            }
            else
            {
                // The march fills outputMesh through ref.
                if (!UseDualContour)
                { MarchingCubes.March(densityMap, lodDimensions, ref outputMesh, GutterSize, AmbientOcc); }
                else
                { DualContour.March(densityMap, lodDimensions, ref outputMesh, GutterSize, AmbientOcc); }
                BuildMeshCallback(ref outputMesh);
            }
        }
        else
        {
            if (GC != null)
                GC(this, false);
        }
    }
    int _lod2build;
    Triplet _lodDim;
    GoCallback _buildMeshCallback;

    /// <summary>
    /// Finishes a built mesh: applies vertex colors at the LOD resolution, optionally solves
    /// tangents, and maps vertices back to block space. It then stores the mesh, refreshes the
    /// collider for LOD 0, and shows the active LOD.
    /// </summary>
    private void BuildMeshCallback (ref Mesh mesh)
    {
        // Reading mesh.triangles returns a copy of the index array; an empty one means the surface
        // did not cross this block.
        bool hasMesh = (mesh != null) && mesh.triangles.Length > 0;
        if (hasMesh)
        {
            Triplet dim = _lodDim;
            MarchingCubes.ApplyColorsToMesh(mesh, myData.colors, dim);
            if (GenerateTangents)
            {
                TangentSolver.Solve(mesh, 1024);
            }
            if (_lod2build > 0)
            {
                // Vertices shift back by the gutter and then stretch from LOD grid to full grid.
                // Example: full 36, LOD 18 and gutter 1 give f = 2, so the scale is 34/16 = 2.125.
                float f = Mathf.Max((float)GutterSize * 2, 1f);
                TranslateAndScaleGeometry(mesh, new Vector3((myData.dimensions.x - f) / ((float)dim.x - f), (myData.dimensions.y - f) / ((float)dim.y - f), (myData.dimensions.z - f) / ((float)dim.z - f)), Vector3.one * -(GutterSize > 0 ? GutterSize : 0));
            }
            else
            {
                TranslateAndScaleGeometry(mesh, Vector3.one, Vector3.one * -(GutterSize > 0 ? GutterSize : 0));
            }
        }

        // An empty mesh is cached too, so Update does not rebuild it.
        meshLODs[_lod2build] = mesh;

        if (_lod2build == 0)
        {//if were dealing with the most detailed lod. rebuild collider. 
            // Outside play mode the collider is always refreshed.
            if (ColliderUpdateTimer <= 0 || !Application.isPlaying)
            {
                myMC.sharedMesh = null;
                if (meshLODs[0] != null)
                {
                    myMC.sharedMesh = meshLODs[0];
                }
                if (Application.isPlaying)
                {
                    // Random jitter: with a rate of 0.3 the next refresh waits 0.3 to 0.6 seconds,
                    // so blocks do not all rebuild colliders on the same frame.
                    ColliderUpdateTimer = ColliderUpdateRate + UnityEngine.Random.value * ColliderUpdateRate; //so not all the meshes update at once.
                }
            }
        }
        // Shows the active level, which may be a different one from the level just built.
        myMF.mesh = meshLODs[ActiveLOD];
        if (_buildMeshCallback != null)
            _buildMeshCallback(this, hasMesh);

    }

    /// <summary>
    /// About once per LODTimer interval: pages the block out when the camera is past the last LOD
    /// distance, and switches LOD, building the new level if it is not cached.
    /// </summary>
    void Update ()
    {
        ColliderUpdateTimer -= Time.deltaTime;
        if (RunTimePaging || EnableLOD)
        {
            LODTimer -= Time.deltaTime;
            if (LODTimer < 0)
            {
                float sqrmag = Vector3.SqrMagnitude(Camera.main.transform.position - transform.position);
                // Far blocks check less often. At distance 50 the wait is 2.5 s plus up to 0.1 s,
                // and beyond about 89 units it is capped at 8 s.
                LODTimer = Mathf.Min(sqrmag * 0.001f + UnityEngine.Random.value * 0.1f, 8f);
                //try to unload
                if (RunTimePaging)
                {
                    // A block already paged out is not unloaded again.
                    if (ActiveLOD != -1)
                    {
                        if (sqrmag > LODDistance[LODLevels - 1])
                        {
                            UnloadMe();
                        }
                    }
                }
                if (EnableLOD)
                {
                    // For a paged-out block CalculateLOD starts from -1, so it only returns a real
                    // level once the camera is in a band again.
                    int newLODLevel = CalculateLOD();
                    if (newLODLevel != ActiveLOD)
                    {
                        // An unloaded block is shown again before its mesh is changed.
                        if (ActiveLOD == -1) //reload
                        {
                            ReloadMe();
                        }
                        ActiveLOD = newLODLevel;
                        if (meshLODs[newLODLevel] == null)
                        {
                            BuildMeshForLOD(newLODLevel);
                        }
                        else
                        {
                            myMF.mesh = meshLODs[newLODLevel];
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pages the block out. It tells the parent, hides the renderer and collider, and detaches from
    /// neighbors. Then it saves the data off the main thread and destroys the GameObject once the
    /// save succeeded.
    /// </summary>
    private void UnloadMe ()
    {
        Loom.RunLowPriority(delegate()
        {
            if (transform.parent != null)
            {
                // The parent gets the block's position, worked out from the object's name.
                transform.parent.SendMessage("NotifyChildDeath", SavableTerrain.GetVector3(name));
            }
            // -1 marks the block as paged out for Update.
            ActiveLOD = -1;
            GetComponent<Renderer>().enabled = false;
            GetComponent<Collider>().enabled = false;
            // RemoveNeighbor only changes the receiver's list, so each neighbor is told about this
            // block.
            foreach (VoxelBlock nbr in neighbors)
            {
                if (nbr != null)
                {
                    nbr.SendMessage("RemoveNeighbor", this, SendMessageOptions.DontRequireReceiver);
                }
            }
            if (myData != null)
            {
                StartCoroutine(Loom.RunAsyncCoroutine(delegate()
                {
                    // SAVE is forced on so data loaded from a file, which starts with SAVE false,
                    // is still written before the object is destroyed. A failed write leaves SAVE
                    // on, and the block is then kept, hidden, with its data.
                    SAVE = true;
                    Save();
                    Loom.QueueOnMainThread(delegate()
                    {
                        if (!SAVE)
                            GameObject.Destroy(gameObject);
                    });
                }));
            }
        });
    }

    /// <summary>
    /// Shows a paged-out block again and tells the parent, which gets the position from the name
    /// and this block.
    /// </summary>
    private void ReloadMe ()
    {
        Loom.RunLowPriority(delegate ()
        {//run as a low priority thread, as its not important enough to mark it as a destructive main thread task. Loom handles it well.
            transform.parent.SendMessage("NotifyChildBirth", new KeyValuePair<Vector3, VoxelBlock>(SavableTerrain.GetVector3(name), this));
            GetComponent<Renderer>().enabled = true;
            GetComponent<Collider>().enabled = true;
        });
    }

    #region Sculpting
    /// <summary>
    /// This basically, is to ensure the sculpting is only performed once per call. The bleed buffers, gutter entire layers of the map with density values equivelant only to the live edge buffer of the sculpt area.
    /// That is to say if your sculpt was only 10 units big, but your map is 2048 units wide, it will still need to update the outer 2038 units of the map, which isn't neccecary.
    /// </summary>
    public IEnumerator Sculpt (SculptParameters sp)
    {
        // Applies one brush stamp. It skips the stamp if sculpting is off, the stamp was seen
        // already, or the brush misses this block. Then it edits the data and, when anything
        // changed, passes the same stamp on to each neighbor; their time stamp checks end the
        // spread.
        if (!RealTimeSculpting)
        { yield break; }

        //ensure a recent stamp isn't being applied. If its being applied, simply don't do anything.
        if(previousSculptTimeStamps.Contains(sp.timeStamp))
        {
            yield break;
        }

        // Keeps only the last ten stamps before adding the new one, so the list holds at most
        // eleven.
        while (previousSculptTimeStamps.Count > 10)
        {
            previousSculptTimeStamps.RemoveAt(0);
        }
        previousSculptTimeStamps.Add(sp.timeStamp);

        if (!SculptHasImpact(sp))
        {
            yield break;
        }

        // notMe is passed but never read by ReadyForSculpt.
        bool ready = ReadyForSculpt(sp, this);
        // The loop runs backwards so RemoveAt does not skip entries. Unity's null check also
        // catches destroyed neighbors, and the loop stops at the first neighbor that is not ready.
        for (int i = neighbors.Count - 1; i >= 0 && ready != false; i--)
        {
            if (neighbors[i] != null)
                ready = (neighbors[i].ReadyForSculpt(sp)) ? ready : false;
            else
            { neighbors.RemoveAt(i); }
        }
        if (DoSculpt(sp))
        {
            // Neighbors sculpt in their own coroutines, each checking its own bounds and stamps.
            for (int i = neighbors.Count - 1; i >= 0; i--)
            {
                if (neighbors[i] != null)
                    StartCoroutine(neighbors[i].Sculpt(sp));
                else
                    neighbors.RemoveAt(i);
            }
        }

        // The mesh is rebuilt right after the edit.
        if (DIRTY)
        {
            UpdateMesh(true, null);
        }
    }

    /// <summary>
    /// A block the brush misses counts as ready. A block the brush hits with fewer than 26
    /// neighbors asks the parent to create the missing ones and reports false.
    /// </summary>
    bool ReadyForSculpt (SculptParameters sp, VoxelBlock notMe = null)
    {
        if (!SculptHasImpact(sp))
            return true;
        if (neighbors.Count < 26)
        {
            transform.parent.SendMessage("CreateNeighborsFor", SavableTerrain.GetVector3(name));
            return false;
        }
        return true;
    }

    bool SculptHasImpact (SculptParameters sp)
    {
        Vector3 Bmin = transform.position;
        // The box runs from the transform origin to the transformed far grid corner, both in world
        // space.
        Vector3 Bmax = transform.TransformPoint(myData.dimensions);
        return BoxIntersectsSphere(Bmin, Bmax, sp.point, sp.radius);
    }

    /// <summary>
    /// Glance at the two loops, and the variables they declare etc. That'll at least explain what im performing in the sculpting process :)
    /// </summary>
    /// <param name="sp">Sp.</param>
    bool DoSculpt (SculptParameters sp)
    {
        // Brush radius in grid cells: the world radius divided by the largest axis scale, e.g.
        // radius 4 at scale 2 gives 2 cells.
        float meshSpaceBrushSize = sp.radius / Mathf.Max(transform.lossyScale.x, Mathf.Max(transform.lossyScale.y, transform.lossyScale.z));
        if (meshSpaceBrushSize == 0)
        {
            return false;
        }
        // Reciprocal radius, used to map a distance to 0..1 of the brush.
        float brushRasterised = 1f / meshSpaceBrushSize;
        // Brush center as an array index, offset by the gutter like the generated grid.
        Vector3 brushPos = transform.InverseTransformPoint(sp.point) + Vector3.one * GutterSize;
        // Loop bounds are clamped to the array, so a brush near an edge only touches the cells
        // inside.
        int i_loopMin = Mathf.FloorToInt(Mathf.Max(0f, brushPos.x - meshSpaceBrushSize));
        int j_loopMin = Mathf.FloorToInt(Mathf.Max(0f, brushPos.y - meshSpaceBrushSize));
        int k_loopMin = Mathf.FloorToInt(Mathf.Max(0f, brushPos.z - meshSpaceBrushSize));
        int i_loopMax = Mathf.FloorToInt(Mathf.Min(myData.dimensions.x, brushPos.x + meshSpaceBrushSize));
        int j_loopMax = Mathf.FloorToInt(Mathf.Min(myData.dimensions.y, brushPos.y + meshSpaceBrushSize));
        int k_loopMax = Mathf.FloorToInt(Mathf.Min(myData.dimensions.z, brushPos.z + meshSpaceBrushSize));

        Camera c = Camera.main;
        Ray sculptLine = c.ScreenPointToRay(Input.mousePosition);
        Vector3 right = c.transform.right;
        Vector3 up = c.transform.up;
        float overallDensity = 0f;
        float sculptedDensity = 0f;
        float cubeDensity = 0f;
        float[] SmoothedValue = null;
        if (sp.mode == SculptMode.Smooth)
        {
            // Smoothing writes to a copy, so every cell averages the unchanged values.
            SmoothedValue = new float[myData.oneDMap.GetLength(0)];
            myData.oneDMap.CopyTo(SmoothedValue, 0);
        }

        // Strides for the flat index i*(y*z) + j*z + k.
        int jStride = (int)(myData.dimensions.z);
        int iStride = (int)(myData.dimensions.y) * jStride;

        for (int i = i_loopMin; i < i_loopMax; i++)
        {
            for (int j = j_loopMin; j < j_loopMax; j++)
            {
                // The for-step adds each cell's cubeDensity to overallDensity, also for cells
                // skipped with continue. The total is signed, so in Sculpt mode changes in
                // opposite directions can cancel.
                for (int k = k_loopMin; k < k_loopMax; k++, overallDensity += cubeDensity)
                {
                    cubeDensity = 0f;
                    Vector3 worldSpaceCoord = new Vector3(i, j, k);
                    int tArrayPos = i * iStride + j * jStride + k;
                    float t = myData.oneDMap[tArrayPos];
                    // Each shape gives the candidate density sculptedDensity and a weight in
                    // cubeDensity.
                    switch (sp.shape)
                    {
                        case SculptBrushShapes.Cube:
                            sculptedDensity = DoCubeSculpt(worldSpaceCoord, sculptLine, right, up, meshSpaceBrushSize, sp, t);
                            cubeDensity = Mathf.Abs(t - sculptedDensity);
                            break;
                        case SculptBrushShapes.Sphere:
                            Vector3 sub = worldSpaceCoord - brushPos;

                            sculptedDensity = t;
                            // Loop bounds keep every cell within the radius times √3 of the
                            // center, so this test always passes.
                            if (sub.magnitude < meshSpaceBrushSize * 2f)
                            {
                                // Cosine falloff: 1 at the center, 0 at the radius and beyond.
                                cubeDensity = Mathf.Cos(Mathf.PI * 0.5f * Mathf.Clamp01(sub.magnitude * brushRasterised));
                                if (cubeDensity >= 0f)
                                {
                                    // The cell moves toward minus the falloff when power is
                                    // positive and plus the falloff when it is negative, by
                                    // |power|. Example: t 0.5, power 0.5 and falloff 1 give -0.25.
                                    sculptedDensity = Mathf.Lerp(t, cubeDensity * (sp.power > 0 ? -1 : 1), Mathf.Abs(sp.power));
                                }
                                else
                                    cubeDensity = 0f;
                            }
                            break;
                    }
                    switch (sp.mode)
                    {
                        case SculptMode.Sculpt:
                            // cubeDensity becomes the signed change of this cell.
                            cubeDensity = t - sculptedDensity;
                            t = sculptedDensity;
                            // With smoothness 0 values are kept at or above -0.00001; with 1 they
                            // are left alone. Example: t -0.4 with smoothness 0.5 gives about
                            // -0.2.
                            t = Mathf.Max(t, Mathf.Lerp(-0.00001f, -Mathf.Abs(t), sp.smoothness));
                            myData.oneDMap[tArrayPos] = t;
                            // Color.Lerp clamps its factor, so any change of 0.2 or more paints
                            // the cell fully.
                            if (Application.isPlaying)
                                myData.colors[tArrayPos] = Color.Lerp(myData.colors[tArrayPos], sp.texturePaint, Mathf.Abs(cubeDensity) * 5);
                            break;
                        case SculptMode.Paint:
                            // Paint mode changes only colors, weighted by the brush weight times
                            // power.
                            myData.colors[tArrayPos] = Color.Lerp(myData.colors[tArrayPos], sp.texturePaint, Mathf.Abs(cubeDensity) * sp.power);
                            break;
                        case SculptMode.Smooth:
                            // Only cells more than one cell inside the gutter are smoothed.
                            if (i > GutterSize && i < myData.dimensions.x - GutterSize - 1 &&
                                j > GutterSize && j < myData.dimensions.y - GutterSize - 1 &&
                                k > GutterSize && k < myData.dimensions.z - GutterSize - 1)
                            {
                                float CalculatedSmoothening = CalcSmoothed(tArrayPos, iStride, jStride, meshSpaceBrushSize);
                                // Moves the cell toward the local average by the brush weight,
                                // e.g. fully at the sphere center where the weight is 1.
                                CalculatedSmoothening = (CalculatedSmoothening - myData.oneDMap[tArrayPos]) * Mathf.Clamp(cubeDensity, -1f, 1f);
                                SmoothedValue[tArrayPos] += CalculatedSmoothening;
                            }
                            break;
                        default:
                            continue;
                    }
                }
            }
        }

        // A zero total marks nothing dirty and stops the spread to neighbors.
        if (overallDensity != 0)
        {
            DIRTY = true;
            SAVE = true;
            // A large change forces the collider to refresh on the next LOD 0 build.
            if (Mathf.Abs(overallDensity) > 10f)
            {
                ColliderUpdateTimer = -1;
            }
            if (sp.mode == SculptMode.Smooth)
            {
                SmoothedValue.CopyTo(myData.oneDMap, 0);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cube brush facing the camera and centered on the mouse ray. It returns d moved toward the
    /// signed distance inside the cube, with a border one unit wide outside it.
    /// </summary>
    float DoCubeSculpt (Vector3 test, Ray sculptLine, Vector3 right, Vector3 up, float CubeRadius, SculptParameters sp, float d)
    {
        float candidateDensity;
        // closestPoint is the voxel's world position projected onto the mouse ray.
        Vector3 closestPoint = sculptLine.origin + sculptLine.direction * Vector3.Dot(sculptLine.direction, transform.TransformPoint(test) - sculptLine.origin);
        // The cross product's length is the voxel's distance from the ray; its parts along the
        // camera axes give the sideways offsets.
        Vector3 rayToPoint = Vector3.Cross(sculptLine.direction, transform.TransformPoint(test) - sculptLine.origin);

        // Each ...ToPoint value is CubeRadius minus an offset: positive inside that pair of faces,
        // negative outside.
        float rightOffset = Vector3.Dot(right, rayToPoint);
        Vector3 rightToPointv = right * rightOffset;
        float rightToPoint = CubeRadius - rightToPointv.magnitude;

        float upOffset = Vector3.Dot(up, rayToPoint);
        Vector3 upToPointv = up * upOffset;
        float upToPoint = CubeRadius - upToPointv.magnitude;

        // The depth offset is taken from the brush point to the voxel's projection along the ray.
        Vector3 fromBrushToPoint = sp.point - closestPoint;
        float frontToPoint = CubeRadius - fromBrushToPoint.magnitude;

        // The non-short-circuit & evaluates all three tests; the result is the same as with &&.
        bool insideSquigs = rightToPoint >= 0f & upToPoint >= 0f & frontToPoint >= 0f;//strictly inside cube
        // Within one unit outside any face.
        bool insideFuzzySquigs = rightToPoint >= -1f & upToPoint >= -1f & frontToPoint >= -1f;//partially inside cube

        if (insideSquigs)
        {//sculpt with cube
            // Depth inside the cube is the smallest margin, the distance to the nearest face.
            candidateDensity = Mathf.Min(Mathf.Min(Mathf.Abs(rightToPoint), Mathf.Abs(upToPoint)), Mathf.Abs(frontToPoint));
            candidateDensity *= (sp.power > 0 ? 1 : -1);
            if (insideSquigs || (Mathf.Abs(d) > Mathf.Abs(candidateDensity)))
            {
                d = Mathf.Lerp(d, -candidateDensity, Mathf.Abs(sp.power));
            }
        }
        else if (insideFuzzySquigs && d * sp.power >= 0)
        {//produce fuzzy border around cube
          #region insane nested if
            // candidateDensity is minus the distance outside the cube: one margin when only one
            // face is crossed, and the length of two or three margins at edges and corners.
            if (rightToPoint >= 0f)
            {//inside right
                if (upToPoint >= 0f & frontToPoint < 0f)
                {
                    candidateDensity = frontToPoint;
                }
                else if (frontToPoint >= 0f & upToPoint < 0f)
                {
                    candidateDensity = upToPoint;
                }
                else
                {
                    candidateDensity = -Mathf.Sqrt(frontToPoint * frontToPoint + upToPoint * upToPoint); //Lengh of vector from up + front
                }
            }
            else if (upToPoint >= 0f)
            {
                if (frontToPoint >= 0f)
                {
                    candidateDensity = rightToPoint; 
                }
                else
                {
                    candidateDensity = -Mathf.Sqrt(rightToPoint * rightToPoint + frontToPoint * frontToPoint);    //Lengh of vector from front + right
                }
            }
            else if (frontToPoint >= 0f)
            {
                candidateDensity = -Mathf.Sqrt(rightToPoint * rightToPoint + upToPoint * upToPoint);   //Lengh of vector from right + top
            }
            else
            {
                Vector3 vectorToPoint = new Vector3(frontToPoint, upToPoint, rightToPoint);  //Lengh of vector from right + top + front
                candidateDensity = -vectorToPoint.magnitude;
            }
            #endregion
            // Example: d 0.9, power 0.5 and candidate -0.6. Since 0.6 < 0.9 the candidate becomes
            // 0.6 and d becomes 0.75.
            if (-candidateDensity < Mathf.Abs(d))
            {
                candidateDensity *= (sp.power < 0 ? 1 : -1);
                d = Mathf.Lerp(d, candidateDensity, Mathf.Abs(sp.power));
            }
        }
        else
        {
            candidateDensity = 0f;
        }
        return d;
    }

    ///<summary>
    ///Checks if a box intersects with a sphere using the spheres radius before any actual intersection testing has been performed. That is, it doesn't collide the mesh colliders
    ///</summary>
    ///<returns>
    ///true if the two selected volumes intersect, else false.
    ///</returns>
    ///<param name="Bmin">The minimum corner of the box.</param>
    ///<param name="Bmax">The maximum corner of the box.</param>
    ///<param name="C">The position of the sphere.</param>
    ///<param name="r">The radius of the sphere.</param>
    static bool BoxIntersectsSphere (Vector3 Bmin, Vector3 Bmax, Vector3 C, float r)
    {
        // Sums squared distances along each axis where the center lies outside the box. Example:
        // box 0..10 and center (12,5,5) give 4, so a radius of 3 hits. This only holds when each
        // component of Bmin is at most that of Bmax.
        float dist_squared = 0;
        //Assume if the selected vector (p[x,y or z]) is in the specified minimum and maximum boundaries for that component.(x,y or z)
        for (int i = 0; i < 3; i++)
        {
            if (C[i] < Bmin[i])
            {
                dist_squared += (C[i] - Bmin[i]) * (C[i] - Bmin[i]);
            }
            else if (C[i] > Bmax[i])
            {
                dist_squared += (C[i] - Bmax[i]) * (C[i] - Bmax[i]);
            }
        }
        return (dist_squared <= r * r);
    }

    /// <summary>
    /// Inverse-distance weighted average over a cube of half-width ceil(radius), the center
    /// weighted 1. For radius 1 the total weight is 1 + 6 + 12/√2 + 8/√3, about 20.1.
    /// </summary>
    private float CalcSmoothed (int index, int xStride, int yStride, float radius)
    {
        float weightedSum = myData.oneDMap[index];
        float totalWeight = 1f;
        int search = Mathf.CeilToInt(radius);

        for (int i = -search; i <= search; i++)
        {
            for (int j = -search; j <= search; j++)
            {
                for (int k = -search; k <= search; k++)
                {
                    int newIndex = index + i * xStride + j * yStride + k;
                    // Only the flat index is range-checked.
                    if (newIndex < 0 || newIndex >= myData.oneDMap.Length)
                    { continue; }
                    float r = Mathf.Sqrt(i * i + k * k + j * j);
                    if (r <= 0)
                        continue;
                    r = 1 / r;
                    weightedSum += myData.oneDMap[newIndex] * r;
                    totalWeight += r;
                }
            }
        }
        return weightedSum / totalWeight;
    }
    #endregion

    /// <summary>
    /// Writes the data only if marked. Failures are logged and leave SAVE set, which UnloadMe
    /// relies on to keep the block.
    /// </summary>
    public void Save ()
    {
        try
        {
            if (SAVE)
            {
                myData.Save(fileName);
                SAVE = false;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Scales each vertex and then adds translate; the call after this one applies the same two
    /// steps in reverse order.
    /// </summary>
    public static void ScaleAndTranslateGeometry (Mesh mesh, Vector3 scale, Vector3 translate)
    {
        if (mesh == null)
        {
            return;
        }
        Vector3[] verts = mesh.vertices;
        for (int i = 0; i < verts.Length; i++)
        {
            verts[i] = Vector3.Scale(verts[i], scale) + translate;
        }
        mesh.vertices = verts;
        mesh.RecalculateBounds();
    }

    /// <summary>
    /// Adds translate and then scales. Example: vertex 10 with translate -1 and scale 2.125 gives
    /// 19.125.
    /// </summary>
    public static void TranslateAndScaleGeometry (Mesh mesh, Vector3 scale, Vector3 translate)
    {
        if (mesh == null)
        {
            return;
        }
        Vector3[] verts = mesh.vertices;
        for (int i = 0; i < verts.Length; i++)
        {
            verts[i] = Vector3.Scale(verts[i] + translate, scale);
        }
        mesh.vertices = verts;
        mesh.RecalculateBounds();
    }


}
