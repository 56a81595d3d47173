// Stand-in of the Unity engine: Matrix4x4.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		/// <summary>
		/// Null in a default matrix (Unity's is zeros), so MultiplyPoint throws.
		/// </summary>
		float[] m; // row-major

		public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { m = new[] { v.x, 0, 0, 0, 0, v.y, 0, 0, 0, 0, v.z, 0, 0, 0, 0, 1f } };

		public Vector3 MultiplyPoint(Vector3 p)
		{
			float w = 1f / (m[12] * p.x + m[13] * p.y + m[14] * p.z + m[15]);
			return new Vector3((m[0] * p.x + m[1] * p.y + m[2] * p.z + m[3]) * w, (m[4] * p.x + m[5] * p.y + m[6] * p.z + m[7]) * w, (m[8] * p.x + m[9] * p.y + m[10] * p.z + m[11]) * w);
		}
	}
}
