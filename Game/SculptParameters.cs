using UnityEngine;

public enum SculptBrushShapes
{
	Cube, Sphere
}

public enum SculptMode
{
	Sculpt, Paint, Smooth
}

/// <summary>
/// One brush stroke on the terrain. timeStamp tells strokes apart, so a cell that hears the same
/// stroke twice applies it once.
/// </summary>
public struct SculptParameters
{
	public Vector3 point;
	public float radius;
	public float power;
	public SculptBrushShapes shape;
	public float smoothness;
	public Color texturePaint;
	public SculptMode mode;
	public float timeStamp;
}
