using System.Collections;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using System.Reflection;
using Drareria;
/// <summary>
/// Binds every incoming type to this executing assembly, whatever assembly name the stream
/// recorded.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder
{
  public override Type BindToType( string assemblyName, string typeName )
  {
      if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) ) 
      { 
          Type typeToDeserialize = null; 
          assemblyName = Assembly.GetExecutingAssembly().FullName; 
          // The following line of code returns the type. 
          typeToDeserialize = Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ) ); 

          return typeToDeserialize;
      }
      // Null or empty names yield null, leaving the type choice to the formatter.
      return null;
  }
}
public class TerrainDensityGenerator : MonoBehaviour
{
	MarchingCubes myCubes;
	public Material myMaterial;
	//this threshold defines where the surface crosses our cells.
	public float surfaceThreshold;
	
	//Terrain parameters
	public float[] noiseStrengths;
	public float LowestOctaveFrequency;
	//Total terrain size
	public int size = 64, block_size = 32;
	
	//This is the array which defines the terrain as a density function.
	float[][][] densityMap;
	/// <summary>
	/// Fixed 64 cube of values in the range -1 to 1, sampled by position times each octave
	/// frequency.
	/// </summary>
	float[][][] noise;
	
	System.Collections.IEnumerator Start ()
	{
		densityMap = new float[size][][];
		for (int x = 0; x < size; x++) {
			densityMap[x] = new float[size][];
			for (int y = 0; y < size; y++) {
				densityMap[x][y] = new float[size];
			}
		}
		
    //Generate Some Noise!
    noise = new float[64][][];
    for (int x = 0; x < 64; x++)
    {
        noise[x] = new float[64][];
        for (int y = 0; y < 64; y++)
        {
            noise[x][y] = new float[64];
            for (int z = 0; z < 64; z++)
            {
                noise[x][y][z] = 2 * UnityEngine.Random.value - 1;
            }
        }
    }
		//Iterate through our density map and set values.
		GenerateDensity();
		
		//prepare marching cubes
		myCubes = MarchingCubes.Singleton;
		// Real time is used so the log measures wall time across the yielded frames.
		float startTime = Time.realtimeSinceStartup;
				
		//March the cubes.
		for(int x = 0; x < size; x+=block_size)
			for(int y = 0; y < size; y+=block_size)
				for(int z = 0; z < size; z+=block_size)
				{
					//Create a child object.
					GameObject child = GameObject.CreatePrimitive(PrimitiveType.Plane);
					child.transform.parent = transform;
					// Block offsets are scaled here because the child also copies the parent
					// scale.
					child.transform.localPosition = new Vector3(x * transform.localScale.x, y * transform.localScale.y, z * transform.localScale.z);
					child.transform.localScale = transform.localScale;
					//give MarchingCubes a chunk of the density map to march.
					myCubes.SetDensityMap(GetSubArray(densityMap, block_size + 8+1, x, y, z));
					//tell the marching algorithm how much padding I've given
					//to the terrain gen.
					myCubes.GutterSize = 4;
					//March that block of density map.
					myCubes.March(0f);
					// Waits for occlusion to finish before the mesh is read from the shared
					// singleton.
					yield return StartCoroutine(myCubes.GenerateAmbientOcculsion(256));
					//Turn the cubes into an actual mesh.
					Mesh mesh = new Mesh();
					myCubes.UpdateMesh(mesh);
					TangentSolver.Solve(mesh, 1024);
					//Assign our child the mesh and give it material.
					child.GetComponent<MeshFilter>().mesh = mesh;
					child.GetComponent<MeshRenderer>().material = myMaterial;
					// Clearing first forces the collider to rebuild from the new mesh.
					child.GetComponent<MeshCollider>().sharedMesh = null;
					child.GetComponent<MeshCollider>().sharedMesh = mesh;
				}
		Debug.Log("Time to march cubes: " + (Time.realtimeSinceStartup - startTime));
	}
	//return a subset of the density map.
  public static float[][][] GetSubArray(float[][][] data, int inSize, int offsetX, int y, int z) {
    //in case our chunk size doesn't divide evenly just crop it down to the relevant size.
    //this is really just for the last block or two.
    int xSize = Mathf.Min(data.Length - offsetX, inSize);
    int ySize = Mathf.Min(data[0].Length - y, inSize);
    int zSize = Mathf.Min(data[0][0].Length - z, inSize);
    
    float[][][] finalData = new float[xSize][][];
    for(int x = 0; x < xSize; x++)
    {
	    finalData[x] = new float[ySize][];
	    for(int y2 = 0; y2 < ySize; y2++)
	    {
		    finalData[x][y2] = new float[zSize];
		    for(int z2 = 0; z2 < zSize; z2++)
		    {
			    finalData[x][y2][z2] = data[x+offsetX][y2+y][z2+z];
		    }       
	    }
    }
    return finalData;
  }
	private void GenerateDensity()
	{
		//for tracking time taken to add all the noise.
		float startTime = Time.realtimeSinceStartup;
		
		float density;
		// Density falls by one per row, so with size 64 the surface sits near y 32 before noise.
		int midpoint = densityMap[0].Length/2;
		//safety check.
    if(noiseStrengths.Length < 1)
    {
      Debug.LogError("Can't generate terrain without Noise Strength & Frequency input!!");
      // Returning leaves every density at zero, so no surface is generated.
      return;
    }
    
    float[] noiseFrequencies = new float[noiseStrengths.Length];
    noiseFrequencies[0] = LowestOctaveFrequency;
    //less computation
    for(int i = 1; i< noiseFrequencies.Length; i++)
    {
      // Each octave doubles in frequency with 5 percent jitter; with a base of 0.1, octave 2 lands
      // between 0.38 and 0.42.
      noiseFrequencies[i] = LowestOctaveFrequency * Mathf.Pow(2, i)* UnityEngine.Random.Range(0.95f, 1.05f);
    }
      for (int x = 0; x < densityMap.Length; x++) {
        for (int y = 0; y < densityMap[x].Length; y++) {
          for (int z = 0; z < densityMap[x][y].Length; z++) {
            density = (-y+midpoint);
            Vector3 pos = new Vector3(x,y,z);
            for(int i = 0; i < noiseStrengths.Length; i++)
            {
              density += TrilinearSample.Sample(noise, pos*noiseFrequencies[i]) * noiseStrengths[i];
            }
            
            densityMap[x][y][z] = density;
          }
        }
      }
		Debug.Log("Time to apply noise: " + (Time.realtimeSinceStartup - startTime));
	}
}
