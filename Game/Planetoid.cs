/*
 * Planetoid splits a sphere of diameter Size into a grid of PlanetCell children and links each
 * cell to its neighbors so sculpting can spread. Start builds the textures for the progress bar
 * and starts BuildPlanet as a coroutine. BuildPlanet spreads cell creation over frames while OnGUI
 * draws progress, then wires neighbors. DestroyPlanet and BuildPlanet together rebuild the planet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Drareria;

public class Planetoid : MonoBehaviour
{
	public int Size = 64;
	public int BlockSize = 8;
	public float ColliderUpdateRate = 0.3f;
	public bool GenerateTangents;
	public Material[] Materials;
    private float BuildProgress;

    private MarchingCubes myCubes;
    private Texture2D frame;
    private Texture2D progress;
	
	void Start()
	{
        myCubes = MarchingCubes.Singleton;
        myCubes.GutterSize = 2;
		// A 32x32 white frame with a one-pixel border and a clear centre, plus a solid cyan fill
		// for the bar.
		frame = new Texture2D(32, 32);
		progress = new Texture2D(32, 32);
		for (int x = 0; x < 32; x++)
		{
			for (int y = 0; y < 32; y++)
			{
				if (x == 0 || y == 0 || x == 31 || y == 31)
				{
					frame.SetPixel(x, y, Color.white);
				}
				else
				{
					frame.SetPixel(x, y, Color.clear);
				}
				progress.SetPixel(x, y, Color.cyan);
			}
		}
		frame.Apply();
		progress.Apply();
		StartCoroutine(BuildPlanet());
	}

	
	//Destroy planet in a neat way
	public void DestroyPlanet()
	{
		for (int i = transform.GetChildCount() - 1; i >= 0; i--)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	
	//Build planet in a neat way
	public IEnumerator BuildPlanet()
	{
		BuildProgress = 0;
		// Rounded up to an even count so the grid is centred: Size 70 with BlockSize 8 gives
		// ceil(8.75) = 9, then a half of 5 and 10 cells per axis.
		int cellCount = Mathf.CeilToInt((float)Size / BlockSize);
		int halfCount = Mathf.CeilToInt(cellCount * 0.5f);
		cellCount = halfCount * 2;
		PlanetCell[, ,] cells = new PlanetCell[cellCount, cellCount, cellCount];
		float oneCellProgress = 1.0f / (cellCount * cellCount * cellCount);
		int buildCounter = 0;
		for (int i = -halfCount; i < halfCount; i++)
		{
			for (int j = -halfCount; j < halfCount; j++)
			{
				for (int k = -halfCount; k < halfCount; k++)
				{
					cells[i + halfCount, j + halfCount, k + halfCount] = GenerateNewCell(i, j, k);
					BuildProgress += oneCellProgress;
					// Yields on the 1st, 11th, 21st cell and so on, spreading the work over
					// frames.
					if (buildCounter++ % 10 == 0)
					{
						yield return new WaitForSeconds(0.001f);
					}
				}
			}
		}

		for (int i = 0; i < cellCount; i++)
		{
			for (int j = 0; j < cellCount; j++)
			{
				for (int k = 0; k < cellCount; k++)
				{
					PlanetCell cell = cells[i, j, k];
					// Each cell is added to up to 26 other cells in its 3x3x3 block (AddNeighbor
					// skips the cell itself), clipped at the grid edges.
					for (int x = Mathf.Max(0, i - 1); x < Mathf.Min(i + 2, cellCount); x++)
					{
						for (int y = Mathf.Max(0, j - 1); y < Mathf.Min(j + 2, cellCount); y++)
						{
							for (int z = Mathf.Max(0, k - 1); z < Mathf.Min(k + 2, cellCount); z++)
							{
								cells[x,y,z].AddNeighbor(cell);
							}
						}
					}
				}
			}
		}
		// Zero hides the progress bar in OnGUI.
		BuildProgress = 0;
	}

	PlanetCell GenerateNewCell(int x, int y, int z)
	{
		//Create new cell
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.transform.parent = transform;
		// Cells sit BlockSize apart but each samples BlockSize + 2*GutterSize voxels, so with 8
		// and 2, neighboring 12-voxel grids overlap.
		go.transform.localPosition = new Vector3(x, y, z) * BlockSize;
		go.transform.localScale = Vector3.one;
		// Empties the primitive's cube mesh so nothing shows until marching cubes fills it.
		go.GetComponent<MeshFilter>().mesh.Clear();
		go.tag = "Sculptable";
		go.layer = 8;

		PlanetCell newCell = go.AddComponent<PlanetCell>();
		newCell.Radius = Size * 0.5f;
		newCell.CellSize = BlockSize + myCubes.GutterSize * 2;
		newCell.ColliderUpdateRate = ColliderUpdateRate;
		newCell.GenerateTangents = GenerateTangents;
		newCell.Go(Materials);
		return newCell;
	}

	void OnGUI()
	{
		if (BuildProgress != 0)
		{
			GUI.DrawTexture(new Rect(Screen.width * 0.5f - 64, Screen.height * 0.5f - 8, 128, 16), frame);
			GUI.DrawTexture(new Rect(Screen.width * 0.5f - 64, Screen.height * 0.5f - 8, 128 * BuildProgress, 16), progress);
		}
	}
}
