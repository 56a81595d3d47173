// Stand-in of the Unity engine: ScriptableObject, a plain data object.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => System.Activator.CreateInstance<T>();
	}
}
