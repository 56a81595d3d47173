namespace Drareria
{
    /// <summary>
    /// Pooled working data for a byte density map: the bytes are marched as densities from 0 to 255.
    /// </summary>
    public class MarchingCubesByte : MarchingCubesData
    {
        public void SetDensityMap(byte[] map, Triplet dimensions, bool growArrays)
        {
            SetDensityMap(System.Array.ConvertAll(map, b => (float)b), dimensions, growArrays);
        }
    }
}
