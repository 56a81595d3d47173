/*
 * Each PlanetCell holds a cubic grid of densities for one chunk of a spherical planet and turns it
 * into a mesh with MarchingCubes. Go attaches the mesh components and fills the grid with the
 * distance to the planet's surface, positive inside. The fill sets DIRTY, and Update then
 * remeshes, handing the collider a new mesh on a randomized timer. Sculpt changes the grid under a
 * brush and, when anything changed, passes the same stroke on to neighbor cells, using timestamps
 * so a cell ignores a stroke it already handled. Meshing and sculpting both lock densityMap while
 * they use it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Drareria;

public class PlanetCell : MonoBehaviour
{
	[HideInInspector]
	public List<PlanetCell> neighbors;
	public float Radius;
	public float ColliderUpdateRate = 0.3f;
	public int CellSize = 16;
	public bool GenerateTangents;
	
	/// <summary>
	/// Counts down every frame; the collider only takes a new mesh once this reaches zero or below.
	/// </summary>
	private float ColliderUpdateTimer;
	private float[] densityMap;
	/// <summary>
	/// Timestamps of recently handled strokes, so a stroke passed around between neighbors is
	/// applied once per cell.
	/// </summary>
	private List<float> previousSculptTimeStamp = new List<float>();
	private bool DIRTY;

	public PlanetCell()
	{
		neighbors = new List<PlanetCell>(27);
	}
	
	public void AddNeighbor(PlanetCell newNeighbor)
	{
		if (newNeighbor != null && newNeighbor != this && !neighbors.Contains(newNeighbor))
		{
			neighbors.Add(newNeighbor);
		}
	}
	
	public void Go(Material[] Materials)
	{
		GetComponent<Renderer>().materials = Materials;
		if (!gameObject.GetComponent<MeshFilter>())
		{
			gameObject.AddComponent<MeshFilter>();
		}
		if (!gameObject.GetComponent<MeshCollider>())
		{
			 gameObject.AddComponent<MeshCollider>();
		}
		// Captured into locals before the async block, so the fill works from values read at this
		// moment.
		float radius = Radius;
		Matrix4x4 scale = Matrix4x4.Scale(transform.lossyScale);
		Vector3 pos = transform.localPosition;
		StartCoroutine(Loom.RunAsyncCoroutine(() =>
		{
			//precalculate density map onto here
			//distance field of sphere shell, fill
			densityMap = new float[CellSize * CellSize * CellSize];
			for (int x = 0; x < CellSize; x++)
			{
				for (int y = 0; y < CellSize; y++)
				{
					for (int z = 0; z < CellSize; z++)
					{
						// With unit scale, Radius 32 and pos (16,0,0), voxel (0,0,0) gets 32-16 =
						// 16, so it is solid; voxels farther than Radius get negative values.
						densityMap[x * CellSize * CellSize + y * CellSize + z] = radius - scale.MultiplyPoint((new Vector3(x, y, z)) + pos).magnitude;
					}
				}
			}
			// Set only after the whole array is written, so Update never marches a half-filled
			// map.
			DIRTY = true;
		}
			));
	}

    private static float[][][] CopyArrayBuiltIn(float[][][] source)
    {
        int topLength = source.Length;
        float[][][] destination = new float[topLength][][];

        for (int i = 0; i < topLength; ++i)
        {
            float[][] sourceSubArray = source[i];
            int subLength = sourceSubArray.Length;
            float[][] destinationSubArray = new float[subLength][];

            for (int j = 0; j < subLength; ++j)
            {
                float[] sourceSubSubArray = sourceSubArray[j];
                int subSubLength = sourceSubSubArray.Length;
                float[] destinationSubSubArray = new float[subSubLength];
                System.Array.Copy(sourceSubSubArray, destinationSubSubArray, subSubLength);
                destinationSubArray[j] = destinationSubSubArray;
            }

            destination[i] = destinationSubArray;
        }

        return destination;
    }
	
	void Update()
	{
		// The timer runs down even while nothing is dirty, so the first remesh after a quiet spell
		// can update the collider at once.
		ColliderUpdateTimer -= Time.deltaTime;
		if (DIRTY)
		{
			// Cleared before meshing so a Callback that sets it again is not lost.
			DIRTY = false;
        	UpdateMesh();
		}
	}
	
	private void UpdateMesh(bool updateCollider = true)
	{
		Mesh mesh = (GetComponent<MeshFilter>()).sharedMesh;
		lock (densityMap)
		{
			MarchingCubes.March(densityMap, Triplet.one * CellSize, ref mesh, 2, true, 0);
			Callback(ref mesh);
		}
	}

	void Callback(ref Mesh mesh)
	{
		if(mesh == null)
			return;
		if(GenerateTangents)
			TangentSolver.Solve(mesh, 1024);
		(GetComponent<MeshFilter>()).mesh = mesh;
		// With ColliderUpdateRate 0.3 the next collider refresh comes 0.3 to 0.6 seconds later,
		// which spreads refreshes of many cells over different frames.
		if (ColliderUpdateTimer <= 0) 
		{
			// Clearing first makes the collider take the mesh again even when it is the same Mesh
			// object.
			GetComponent<MeshCollider>().sharedMesh = null;
			GetComponent<MeshCollider>().sharedMesh = mesh;
			ColliderUpdateTimer = ColliderUpdateRate + Random.value * ColliderUpdateRate;
		}
		else
			DIRTY = true; // not due yet: a later Update marches again and the collider takes that mesh
	}
	
	//Sculpting stuff
	private IEnumerator Sculpt(SculptParameters sp)
	{
		//check if the current sculpt happened
		if(previousSculptTimeStamp.Contains(sp.timeStamp))
		{
			yield break;
		}
		// Keeps at most 10 old entries before the new one is added, so the list never grows past
		// 11.
		while(previousSculptTimeStamp.Count > 10)
		{
			previousSculptTimeStamp.RemoveAt(0);
		}
		previousSculptTimeStamp.Add(sp.timeStamp);
		//do sculpt, propegate if necessary
		if(DoSculpt(sp))
		{
			// Walks backwards so RemoveAt does not shift neighbors still to be visited; destroyed
			// cells compare equal to null and are dropped.
			for (int i = neighbors.Count -1; i >= 0; i--)
			{
				if (neighbors[i] != null)
				{
					// A neighbor that already saw sp.timeStamp stops at once, which ends the
					// back-and-forth between cells.
					StartCoroutine(neighbors[i].Sculpt(sp));
				}
				else
				{
					neighbors.RemoveAt(i);
				}
			}
		}
	}

	private bool DoSculpt(SculptParameters sp)
	{
		//Sphere test check
		if(!BoxIntersectsSphere(transform.position, transform.position + transform.lossyScale * CellSize, sp.point, sp.radius))
		{
			return false;
		}
		// Converts the world radius to voxel units using the largest scale axis.
		float scaledRadius = sp.radius / Mathf.Max(transform.lossyScale.x, Mathf.Max(transform.lossyScale.y, transform.lossyScale.z));
		float oneOverRadius = 1 / scaledRadius;
		//feed the chunk the world space position of the sculpt point, and let it translate for itself
		Vector3 localizedPoint = transform.InverseTransformPoint (sp.point);
		//sphere intersect optimization
		int start_x = Mathf.FloorToInt(Mathf.Max(0, localizedPoint.x - scaledRadius));
		int start_y = Mathf.FloorToInt(Mathf.Max(0, localizedPoint.y - scaledRadius));
		int start_z = Mathf.FloorToInt(Mathf.Max(0, localizedPoint.z - scaledRadius));
		int end_x = Mathf.FloorToInt(Mathf.Min(CellSize, localizedPoint.x + scaledRadius));
		int end_y = Mathf.FloorToInt(Mathf.Min(CellSize, localizedPoint.y + scaledRadius));
		int end_z = Mathf.FloorToInt(Mathf.Min(CellSize, localizedPoint.z + scaledRadius));
		float totalPowerApplied = 0;
		lock (densityMap)
		{
			for (int x = start_x; x < end_x; x++)
			{
				for (int y = start_y; y < end_y; y++)
				{
					for (int z = start_z; z < end_z; z++)
					{
						float power = 0;
						switch (sp.shape)
						{
						case SculptBrushShapes.Cube:
							// Full power anywhere inside the axis-aligned box of half-width
							// scaledRadius, zero outside.
							power = Mathf.Abs(x - localizedPoint.x) < scaledRadius && Mathf.Abs(y - localizedPoint.y) < scaledRadius && Mathf.Abs(z - localizedPoint.z) < scaledRadius ? sp.power : 0;
							break;
						case SculptBrushShapes.Sphere:
							Vector3 diff = new Vector3(x, y, z) - localizedPoint;
							if (diff.magnitude < scaledRadius * 2) //not zero falloff, so as soft falloff and hard radius don't match, you don't get craters
							{//use cosine falloff here, because it makes smooth 3D bumps that we like
								// Falls from 1 at the centre to 0.707 at half the radius and to 0
								// at the radius; between the radius and twice the radius the clamp
								// gives 1, and cosine(pi/2) comes out as a tiny negative that the
								// next line turns into 0.
								power = Mathf.Cos(Mathf.Clamp01(diff.magnitude * oneOverRadius) * (Mathf.PI / 2));
								power = (power > 0 ? power : 0) * sp.power;
							}
							break;
						}
						totalPowerApplied += Mathf.Abs(power);
						//only do the update once
						int index = x * CellSize * CellSize + y * CellSize + z;
						// Positive power lowers density and carves away; negative power raises it.
						float density = densityMap[index] - power;
						//smoothness can affect how far you can cut, so extend the limits appropriately
						density = Mathf.Clamp(density, Mathf.Lerp(-0.00001f, -2, sp.smoothness), 2);
						densityMap[index] = density;
					}
				}
			}
		}
		// Only an edit that applied power marks the cell for remeshing and lets Sculpt pass the
		// stroke on.
		if (totalPowerApplied > 0)
		{
			return DIRTY = true;
		}
		return false;
	}
	
	private static bool BoxIntersectsSphere(Vector3 Bmin, Vector3 Bmax, Vector3 C, float r)
	{
		//Arvo's algorithm
		float d = 0.0f;
		
		//Axis x
		if (C[0] < Bmin[0])
		{
			d += (C[0] - Bmin[0]) * (C[0] - Bmin[0]);
		} 
		else if (C[0] > Bmax[0]) 
		{
			d += (C[0] - Bmax[0]) * (C[0] - Bmax[0]);
		}
		
		//Axis y
		if (C[1] < Bmin[1])
		{
			d += (C[1] - Bmin[1]) * (C[1] - Bmin[1]);
		}
		else if (C[1] > Bmax[1])
		{
			d += (C[1] - Bmax[1]) * (C[1] - Bmax[1]);
		}
		
		//Axis z
		if (C[2] < Bmin[2])
		{
			d += (C[2] - Bmin[2]) * (C[2] - Bmin[2]);
		}
		else if (C[2] > Bmax[2])
		{
			d += (C[2] - Bmax[2]) * (C[2] - Bmax[2]);
		}
		return d <= r * r;
	}
}
