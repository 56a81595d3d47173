/*
 * Holds one block's voxel density map, per-voxel colours and transform, and moves them between
 * memory and a binary file. ConvertDensityArray copies a flat map in, and BuildColorArray gives a
 * colour array of the same voxel count filled with one colour. Save writes every field in a fixed
 * order, and Load reads them back in that same order into a fresh instance. Any change to the
 * layout must be made in both methods together.
 */
using UnityEngine;
using System.IO;

namespace Drareria
{
    /// <summary>
    /// One block's voxels: the density map (flat, x-major: x * (y*z) + y * z + z), a colour per voxel, and the block's
    /// transform. Saved to and loaded from a binary file in Application.persistentDataPath.
    /// </summary>
    public class VoxelCellData : ScriptableObject
    {
        public float[] oneDMap;
        public Vector3 dimensions;
        public Color[] colors;
        public Vector3 position;
        public Vector3 localScale;

        public static VoxelCellData GetNewVoxelCellData()
        {
            return CreateInstance<VoxelCellData>();
        }

        // The map is copied, as the caller goes on to reuse its own for the next block.
        public void ConvertDensityArray(float[] map, Triplet mapDimensions)
        {
            // The length is the product of the dimensions, e.g. 3x4x5 copies the first 60 values
            // of map; a shorter map makes Array.Copy throw.
            oneDMap = new float[mapDimensions.x * mapDimensions.y * mapDimensions.z];
            System.Array.Copy(map, oneDMap, oneDMap.Length);
            dimensions = new Vector3(mapDimensions.x, mapDimensions.y, mapDimensions.z);
        }

        public static Color[] BuildColorArray(Triplet arrayDimensions, Color color)
        {
            Color[] array = new Color[arrayDimensions.x * arrayDimensions.y * arrayDimensions.z];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = color;
            }
            return array;
        }

        public void Save(string fileName)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            // File.Create replaces any existing file of that name.
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(Application.persistentDataPath, fileName))))
            {
                // Layout: three floats each for dimensions, position and localScale, then a count
                // and the map's floats, then a count and four floats per colour.
                Write(w, dimensions);
                Write(w, position);
                Write(w, localScale);
                w.Write(oneDMap.Length);
                foreach (float f in oneDMap)
                {
                    w.Write(f);
                }
                // Both arrays must be set before saving.
                w.Write(colors.Length);
                foreach (Color c in colors)
                {
                    w.Write(c.r);
                    w.Write(c.g);
                    w.Write(c.b);
                    w.Write(c.a);
                }
            }
        }

        // Null when there is no such file.
        public static VoxelCellData Load(string fileName)
        {
            string file = Path.Combine(Application.persistentDataPath, fileName);
            if (!File.Exists(file))
            {
                return null;
            }
            VoxelCellData data = GetNewVoxelCellData();
            using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
            {
                data.dimensions = Read(r);
                data.position = Read(r);
                data.localScale = Read(r);
                // Array sizes come from the stored counts, not from the stored dimensions.
                data.oneDMap = new float[r.ReadInt32()];
                for (int i = 0; i < data.oneDMap.Length; i++)
                {
                    data.oneDMap[i] = r.ReadSingle();
                }
                data.colors = new Color[r.ReadInt32()];
                for (int i = 0; i < data.colors.Length; i++)
                {
                    // C# evaluates arguments left to right, so r, g, b and a are read in the order
                    // Save wrote them.
                    data.colors[i] = new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                }
            }
            return data;
        }

        static void Write(BinaryWriter w, Vector3 v)
        {
            w.Write(v.x);
            w.Write(v.y);
            w.Write(v.z);
        }

        static Vector3 Read(BinaryReader r)
        {
            return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        }
    }
}
