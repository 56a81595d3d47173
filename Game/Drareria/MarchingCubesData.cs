using UnityEngine;
using System.Collections.Generic;

namespace Drareria
{
    /// <summary>
    /// The working data of one march, pooled by MarchingCubesDataFactory. The grids are indexed [x][y][z], grow to the
    /// largest map seen and are reused; workingDimensions is the part in use.
    /// </summary>
    public class MarchingCubesData
    {
        public float[][][] densityField;
        public int[][][] cubeCase;
        // The vertex on the edge leaving sample (x,y,z) along axis a is vertIDs[x][y][z * 3 + a], or -1 if not crossed.
        public int[][][] vertIDs;
        public int[][][] QEFPointIDs;
        public Triplet workingDimensions;
        public int gutterSize;
        public float surfaceThreshold;

        public List<Vector3> vertices = new List<Vector3>();
        public List<Vector3> normals = new List<Vector3>();
        public List<Vector2> uvs = new List<Vector2>();
        public List<int> triangles = new List<int>();
        // Ambient occlusion, one colour per vertex, in alpha.
        public List<Color> colors = new List<Color>();
        public List<Vector3> QEFPoints = new List<Vector3>();
        public List<Vector3> QEFNormals = new List<Vector3>();

        // Rows of one cell's QEF system: up to 12 crossed edges.
        public Vector3[] vertex = new Vector3[12];
        public double[][] matrix = new double[12][];
        public double[] vector = new double[12];

        Triplet size = new Triplet(0, 0, 0);

        public MarchingCubesData()
        {
            for (int i = 0; i < 12; i++)
            {
                matrix[i] = new double[3];
            }
        }

        /// <summary>
        /// Copies a flat map, indexed x * Y * Z + y * Z + z for sizes (X, Y, Z), into densityField and empties the output lists. With
        /// growArrays the grids are first made large enough for the dimensions.
        /// </summary>
        public void SetDensityMap(float[] map, Triplet dimensions, bool growArrays)
        {
            workingDimensions = dimensions;
            if (growArrays && (dimensions.x > size.x || dimensions.y > size.y || dimensions.z > size.z))
            {
                size = new Triplet(Mathf.Max(size.x, dimensions.x), Mathf.Max(size.y, dimensions.y), Mathf.Max(size.z, dimensions.z));
                densityField = Grid<float>(1);
                cubeCase = Grid<int>(1);
                vertIDs = Grid<int>(3);
                QEFPointIDs = Grid<int>(1);
            }
            int i = 0;
            for (int x = 0; x < dimensions.x; x++)
            {
                for (int y = 0; y < dimensions.y; y++)
                {
                    System.Array.Copy(map, i, densityField[x][y], 0, dimensions.z);
                    i += dimensions.z;
                }
            }
            vertices.Clear();
            normals.Clear();
            uvs.Clear();
            triangles.Clear();
            colors.Clear();
        }

        T[][][] Grid<T>(int zScale)
        {
            T[][][] grid = new T[size.x][][];
            for (int x = 0; x < size.x; x++)
            {
                grid[x] = new T[size.y][];
                for (int y = 0; y < size.y; y++)
                {
                    grid[x][y] = new T[size.z * zScale];
                }
            }
            return grid;
        }
    }
}
