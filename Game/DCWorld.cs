/*
 * Streams terrain cells in around a player, one build at a time. While no build runs, each frame
 * queues the unregistered cell coordinates in a cube around the player, sorts them nearest first
 * and starts a coroutine for the first unregistered cell within ten cells. The coroutine adds a
 * DCBlock to a new child, waits for its mesh, links it both ways with registered neighbours and
 * queues the surrounding coordinates. Only then does it register the cell and clear the busy flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DCWorld : MonoBehaviour {
	public Transform playerController;
	public Material[] Materials;
	public int cellSize = 16;

	public bool GenerateTangents=false;
	public bool UseDualContour=false;

	/// <summary>
	/// Finished cells keyed by integer coordinate; a cell appears here only after its build
	/// completes.
	/// </summary>
	Dictionary<Vector3, Drareria.DCBlock> pagingCells;

	int LookAhead = 4;

	List<Vector3> cellsToGen;

	void Start() {
		if (playerController == null) Debug.LogError("Player component of DynamicTerrainGen must be linked!");
		if (Materials == null) Debug.LogError("Material of DynamicTerrainGen must be linked!");
		pagingCells = new Dictionary<Vector3, Drareria.DCBlock>();
		cellsToGen = new List<Vector3>();
	}
	
	/// <summary>
	/// Set while a build coroutine runs; Update starts no other build until it clears.
	/// </summary>
	bool buildingBlock = false;
	static Vector3 playerPosition;
	
	void Update() {
		// Cell units offset by one: with cellSize 16, local (32,0,48) gives (1,-1,2).
		playerPosition = new Vector3(-1, -1, -1) + transform.InverseTransformPoint(playerController.transform.position) / cellSize;

		if (buildingBlock) return;
		Vector3 toGen = Vector3.zero;
		CheckBlocksNearPlayer();
		while (cellsToGen.Count > 0) {
			toGen = cellsToGen[0];
			// The queue was just sorted nearest first, so once the front is over ten cells away
			// the rest are too; it stays queued.
			if ((toGen-playerPosition).sqrMagnitude>100) return;
			cellsToGen.RemoveAt(0);
			if (!pagingCells.ContainsKey(toGen)){
				buildingBlock=true;
				StartCoroutine(GenerateNewCell((int)toGen.x, (int)toGen.y, (int)toGen.z));
				break;
			}
		}
		if (buildingBlock) return;
	}

	static int CompareToPlayer(Vector3 x, Vector3 y) {
		Vector3 xDiff=playerPosition-x;
		if (xDiff.sqrMagnitude<(playerPosition-y).sqrMagnitude) return -1;
		return 1;
	}

	void CheckBlocksNearPlayer() {
		Vector3 playerBlock = playerPosition;
		for (int x = (int)playerBlock.x - LookAhead; x < (int)playerBlock.x + LookAhead; x++) {
			for (int y = (int)playerBlock.y - LookAhead; y < (int)playerBlock.y + LookAhead; y++) {
				for (int z = (int)playerBlock.z - LookAhead; z < (int)playerBlock.z + LookAhead; z++) {
					Vector3 key = new Vector3(x, y, z);
					if (!pagingCells.ContainsKey(key)){
						cellsToGen.Insert(0, key);
					}
				}
			}
		}
		cellsToGen.Sort(CompareToPlayer);
		// The scan widens by one each time it runs before any cell has finished, then stays at 2.
		if (pagingCells.Count == 0) LookAhead++;
		else LookAhead = 2;
	}

	IEnumerator GenerateNewCell(int x, int y, int z) {
		GameObject child = GameObject.CreatePrimitive(PrimitiveType.Plane);
		child.transform.localPosition =  Vector3.Scale(transform.localScale, new Vector3(x, y, z)) * cellSize;
		child.transform.parent = transform;
		child.transform.localScale = Vector3.one;
		child.GetComponent<MeshFilter>().mesh.Clear();
		child.tag="Sculptable";
		child.layer=8;
		Drareria.DCBlock newGen = child.AddComponent<Drareria.DCBlock>();
		newGen.UseDualContour=UseDualContour;
		newGen.GenerateTangents=GenerateTangents;
		// Neighbour links and queueing wait until the block has built its first mesh.
		yield return StartCoroutine(newGen.Go(cellSize+6,Materials));
		for (int xn = x - 1; xn <= x + 1; xn++) {
			for (int yn = y - 1; yn <= y + 1; yn++) {
				for (int zn = z - 1; zn <= z + 1; zn++) {
					Vector3 block=new Vector3(xn,yn,zn);
					Drareria.DCBlock newNeighbor;
					if (pagingCells.TryGetValue(block, out newNeighbor)) {
						newGen.AddNeighbor(newNeighbor.gameObject);
						newNeighbor.SendMessage("AddNeighbor",child);
					}

					// Keeps the queue roughly nearest first by inserting before the first farther
					// entry; coordinates already built are skipped when dequeued.
					Vector3 from=new Vector3(xn,yn,zn)-playerPosition;
					float dist=from.sqrMagnitude;
					int i=0;
					for (i = 0; i < cellsToGen.Count; i++) {
						if ((cellsToGen [i] - playerPosition).sqrMagnitude > dist) {
							cellsToGen.Insert (i, block);
							break;
						}
					}
					if (i == cellsToGen.Count){
						cellsToGen.Add (block);
					}
				}
			}
		}
		// No duplicate key can reach here, since Update checks the map first and only one build
		// runs at once.
		pagingCells.Add(new Vector3(x, y, z), newGen);
		buildingBlock=false;
	}
}
