/*
 * Holds a direction number and a transport position for other code to read.
 */
using UnityEngine;

public class Portal:MonoBehaviour
{
	public int direction;
	public Vector3 transportPosition;
}
