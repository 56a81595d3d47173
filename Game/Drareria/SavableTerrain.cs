using UnityEngine;
using System.Globalization;

namespace Drareria
{
    /// <summary>
    /// A terrain's blocks are named after their position as Vector3.ToString prints it, e.g. "(10.0, 0.0, -10.0)".
    /// </summary>
    public static class SavableTerrain
    {
        // Reads such a name back, e.g. "(10.0, 0.0, -10.0)" gives (10, 0, -10).
        public static Vector3 GetVector3(string name)
        {
            string[] parts = name.Trim('(', ')', ' ').Split(',');
            return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
        }
    }
}
