using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class DynamicRockSculpting : MonoBehaviour
{
	public GameGUI gameGUI;
	
    private Drareria.MarchingCubes myCubes;
	
	public float surfaceThreshold;
	
	public int sizex = 20;
	public int sizey = 20;
	public int sizez = 20;

	public float ColliderUpdateRate = 0.1f;
	
	private float[][][] densityMap;
	private float[][][] noise;
	
	private float ColliderUpdateTimer;

    void Start()
    {
        densityMap = new float[sizex][][];      // Create the density map that we'll modify
        for (int i = 0; i < sizex; i++)
        {
            densityMap[i] = new float[sizey][];
            for (int j = 0; j < sizey; j++)
            {
                densityMap[i][j] = new float[sizez];
            }
        }

        noise = new float[16][][];              // Create the permutation table that we'll use to generate noise
        for (int i = 0; i < 16; i++)
        {
            noise[i] = new float[16][];
            for (int j = 0; j < 16; j++)
            {
                noise[i][j] = new float[8];
                for (int k = 0; k < 8; k++)
                {
                    noise[i][j][k] = 1.5f * UnityEngine.Random.value - 1f;
                }
            }
        }
        GenerateDensity();

        myCubes = Drareria.MarchingCubes.Singleton;         //Create a singleton object to store data for the density to mesh conversion
        myCubes.GutterSize = 0;                             /* GUTTER SIZE */           //The relationship between GutterSize and Smoothness is discussed in the Drareria documentation
        UpdateMesh();
    }

    void UpdateMesh()
    {
        Drareria.MarchingCubes.Smoothness = 1f;             /* The Density */           //Vertices are placed along the edges based on their difference in density and the desired density (0 by default)

        myCubes.SetDensityMap(densityMap);
        myCubes.March(0.1f);                        //This is where the bulk of the computation time is spent
		
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        myCubes.UpdateMesh(mesh);                               //This converts the mesh to the form that Unity needs to draw

        TangentSolver.Solve(mesh, 1024);                        //This adds tangents to the mesh so that it can work with anisotropic shaders

        if (ColliderUpdateTimer <= 0f)
        {
            GetComponent<MeshCollider>().sharedMesh = null;
            GetComponent<MeshCollider>().sharedMesh = mesh;
            ColliderUpdateTimer = ColliderUpdateRate;
        }
        else
            this.Invoke("UpdateMesh", ColliderUpdateTimer);     //not due yet: march again then, so the collider gets the last shape

        GetComponent<MeshFilter>().mesh = mesh;
    }

    void GenerateDensity()
    {
        for(int i=0; i<densityMap.Length; i++)
        {
            for(int j=0; j<densityMap[i].Length; j++)
            {
                for(int k=0; k<densityMap[i][j].Length; k++)
                {
					float power = 1.0f;
					if(i < 3 || j < 3 || k < 3 || i > densityMap.Length-3 || j > densityMap[0].Length-3 || k > densityMap[0][0].Length-3)
					{
						power = -1.0f;
					}
					if(!gameGUI.isSculpturePositionRock(i,j))
					{
						power = -1.0f;
					}
                    densityMap[i][j][k]=power*UnityEngine.Random.Range(0.6f,1.4f);
                }
            }
        }
    }

    void Update()
    {
		ColliderUpdateTimer -= Time.deltaTime;
    }

    public void Sculpt(SculptParameters sp)
    {
        Vector3 coords = transform.InverseTransformPoint(sp.point);

        int x_min = (int)Mathf.Max(3, coords.x - sp.radius);
        int y_min = (int)Mathf.Max(3, coords.y - sp.radius);
        int z_min = (int)Mathf.Max(3, coords.z - sp.radius);

        int x_max = (int)Mathf.Min(densityMap.Length - 2, coords.x + sp.radius);
        int y_max = (int)Mathf.Min(densityMap[0].Length - 2, coords.y + sp.radius);
        int z_max = (int)Mathf.Min(densityMap[0][0].Length - 2, coords.z + sp.radius);

        for (int i = x_min; i < x_max; i++)
        {
            for (int j = y_min; j < y_max; j++)
            {
                for (int k = z_min; k < z_max; k++)
                {
                    Vector3 s = new Vector3((float)i, (float)j, (float)k);
                    float p = Mathf.Cos(Mathf.PI / 2 * (s-coords).magnitude / (sp.radius));
                    p = (p > 0 ? p : 0);
                    p *= sp.power;
                    float d = densityMap[i][j][k];
                    d -= p;
                    d = Mathf.Clamp(d, -2.0f, 2.0f);
                    densityMap[i][j][k] = d;
                }
            }
        }
        this.CancelInvoke("UpdateMesh");
        this.Invoke("UpdateMesh", 0.01f);
    }
}
