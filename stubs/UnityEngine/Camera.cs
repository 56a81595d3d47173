// Stand-in of the Unity engine: Camera with a plain perspective projection over Screen's size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float fieldOfView = 60f, nearClipPlane = 0.3f;

		// The first enabled camera in an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		// Pixels per world unit at distance 1.
		float Focal => Screen.height * 0.5f / (float)System.Math.Tan(fieldOfView * System.Math.PI / 360);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformDirection(position - transform.position);
			float s = p.z == 0 ? 0 : Focal / p.z;
			return new Vector3(Screen.width * 0.5f + p.x * s, Screen.height * 0.5f + p.y * s, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float s = position.z / Focal;
			Vector3 p = new Vector3((position.x - Screen.width * 0.5f) * s, (position.y - Screen.height * 0.5f) * s, position.z);
			return transform.position + transform.TransformDirection(p);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, (origin - transform.position).normalized);
		}
	}
}
