using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Drareria
{
    /// <summary>
    /// Starts the VoxelBlocks: keeps a block, a child named after its position, on every grid cell within Range cells of
    /// the main camera, and on the cells around a block that asks for its neighbours. Each block copies the settings
    /// below in SetParameters and runs its Go with the DrareriaDensity, one block after another, as they share the
    /// density's map. A block whose Go is done is linked with its ready neighbours, so sculpting spreads between them.
    /// </summary>
    public class DrareriaTerrain : MonoBehaviour
    {
        public bool RealTimeSculpting = true;
        public bool UseDualContour = false;
        public bool UseMultiThreading = true;
        public bool CalculateAmbOcc = false;
        public bool Paging = true;
        public bool GenerateTangents = false;
        public bool EnableLOD = true;
        public float[] LODDistance = new float[] { 32, 90, 208, 512 };
        public int GutterSize = 1;
        public Vector3 Range = Vector3.one;
        public Material[] Materials = new Material[0];

        // Every live block by position; null until its Go is done.
        Dictionary<Vector3, VoxelBlock> blocks = new Dictionary<Vector3, VoxelBlock>();
        Queue<Vector3> wanted = new Queue<Vector3>();
        DrareriaDensity density;
        Vector3 step;

        IEnumerator Start()
        {
            density = DrareriaDensity.instance;
            density.PreGenerate();
            // Neighbouring blocks share their face samples: D samples span D - 1 cells, and the mesh leaves out
            // GutterSize of them on each side.
            step = Vector3.Scale(transform.lossyScale, new Vector3(density.Dimensions.x, density.Dimensions.y, density.Dimensions.z) - Vector3.one * (2 * GutterSize + 1));
            while (true)
            {
                if (wanted.Count == 0 && Camera.main != null)
                {
                    Vector3 cam = Camera.main.transform.position - transform.position;
                    Vector3 cell = new Vector3(Mathf.FloorToInt(cam.x / step.x), Mathf.FloorToInt(cam.y / step.y), Mathf.FloorToInt(cam.z / step.z));
                    for (int x = -(int)Range.x; x <= Range.x; x++)
                        for (int y = -(int)Range.y; y <= Range.y; y++)
                            for (int z = -(int)Range.z; z <= Range.z; z++)
                                Want(transform.position + Vector3.Scale(cell + new Vector3(x, y, z), step));
                }
                if (wanted.Count > 0)
                {
                    yield return StartCoroutine(Create(wanted.Dequeue()));
                }
                else
                {
                    yield return null;
                }
            }
        }

        // The position as the block's name gives it back, so keys match what the blocks send.
        void Want(Vector3 position)
        {
            position = SavableTerrain.GetVector3(position.ToString());
            if (!blocks.ContainsKey(position) && !wanted.Contains(position))
            {
                wanted.Enqueue(position);
            }
        }

        IEnumerator Create(Vector3 position)
        {
            if (blocks.ContainsKey(position))
            {
                yield break;
            }
            GameObject go = new GameObject(position.ToString());
            go.AddComponent<MeshRenderer>();
            go.transform.parent = transform;
            go.transform.position = position;
            go.transform.localScale = Vector3.one;
            VoxelBlock block = go.AddComponent<VoxelBlock>();
            block.SetParameters(this);
            blocks[position] = null;
            yield return StartCoroutine(block.Go(Materials, density, this, Color.white, BlockReady));
        }

        void BlockReady(VoxelBlock origin, bool HasMesh)
        {
            Vector3 position = SavableTerrain.GetVector3(origin.name);
            if (blocks.ContainsKey(position))
            {
                Link(position, origin);
            }
        }

        void Link(Vector3 position, VoxelBlock block)
        {
            blocks[position] = block;
            for (int x = -1; x <= 1; x++)
                for (int y = -1; y <= 1; y++)
                    for (int z = -1; z <= 1; z++)
                    {
                        VoxelBlock other;
                        if (blocks.TryGetValue(SavableTerrain.GetVector3((position + Vector3.Scale(new Vector3(x, y, z), step)).ToString()), out other) && other != null && other != block)
                        {
                            other.AddNeighbor(block);
                            block.AddNeighbor(other);
                        }
                    }
        }

        // Sent by a block that pages out.
        void NotifyChildDeath(Vector3 position)
        {
            blocks.Remove(position);
        }

        // Sent by a paged-out block that comes back into range.
        void NotifyChildBirth(KeyValuePair<Vector3, VoxelBlock> child)
        {
            Link(child.Key, child.Value);
        }

        // Sent by a block that is to be sculpted near its edge without all 26 neighbours.
        void CreateNeighborsFor(Vector3 position)
        {
            for (int x = -1; x <= 1; x++)
                for (int y = -1; y <= 1; y++)
                    for (int z = -1; z <= 1; z++)
                        Want(position + Vector3.Scale(new Vector3(x, y, z), step));
        }
    }
}
