/*
 * Holds one cell's density grid, per-sample colours and neighbour links, and turns the grid into a
 * mesh and collider. Go must run first: it allocates the neighbour list and grids from a
 * world-space wavy heightfield, adds mesh components and builds the first mesh, because the dirty
 * flag starts set. Sculpting edits samples near a brush, forwards the same edit to each neighbour
 * by message, and rebuilds only cells whose samples changed. Collider updates are throttled by a
 * per-cell timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Drareria {
	public class DCBlock : MonoBehaviour {
		[HideInInspector]
		public List<GameObject> neighbors;
		MeshFilter myMF;
		/// <summary>
		/// After each collider refresh the timer restarts at a random value between this rate and
		/// twice it, 0.3 to 0.6 seconds by default, so cells refresh at staggered times.
		/// </summary>
		public float ColliderUpdateRate=0.3f;
		/// <summary>
		/// Starts true so the first UpdateMesh called from Go builds geometry.
		/// </summary>
		bool DIRTY=true;
		public bool GenerateTangents=false;
		public bool UseDualContour=false;
		float ColliderUpdateTimer=0f;
		
		#region Density Map Functions
		
		/// <summary>
		/// Flat array indexed x*size*size + y*size + z; with size 22, sample (1,2,3) is at
		/// 484+44+3=531.
		/// </summary>
		float[] densityMap;
		Color[][][] colors;
		Vector3[][][] normalMap;
		string fileName;
		Triplet dimensions;
		
	#region Adjacency
		public void AddNeighbor(GameObject newNeighbor) {
			// Null and repeated objects are ignored, so overlapping neighbour scans link each cell
			// once.
			if (newNeighbor!=null && !neighbors.Contains(newNeighbor)) {
				neighbors.Add(newNeighbor);
			}
		}
	#endregion Adjacency
		
	#region Building
		public IEnumerator Go(int size, Material[] Materials) {
			// AddNeighbor uses this list, so Go must run before any neighbour is linked.
			neighbors=new List<GameObject>(27);
	        BuildDensityMap(size);
	        myMF = gameObject.GetComponent<MeshFilter>();
	        if (!myMF) {
	            myMF=gameObject.AddComponent<MeshFilter>();
	        }
	        if (!gameObject.GetComponent<MeshCollider>()) {
	            gameObject.AddComponent<MeshCollider>();
	        }
	        yield return new WaitForSeconds(.001f);
	        GetComponent<Renderer>().materials=Materials;
	        UpdateMesh();
		}
		
		void BuildDensityMap(int size) {
			dimensions =new Triplet(size, size, size);
			densityMap=new float[size * size * size];
			colors=new Color[size][][];
			normalMap=new Vector3[size][][];
			for (int x = 0; x < size; x++) {
				colors[x]=new Color[size][];
				normalMap[x] = new Vector3[size][];
				for (int y = 0; y < size; y++) {
					colors[x][y]=new Color[size];
					normalMap[x][y]=new Vector3[size];
					for (int z = 0; z < size; z++) {
						// Sampling at world positions lets adjacent cells agree where their grids
						// overlap; the value is zero where y equals sin(x/4)+cos(z/4), e.g. world
						// (0,3,0) gives -3+0+1=-2.
						Vector3 realWorldSpace = transform.TransformPoint(new Vector3(x,y,z));
						densityMap[x * size * size + y * size + z] = Mathf.Clamp(-realWorldSpace.y + Mathf.Sin(realWorldSpace.x * 0.25f) + Mathf.Cos(realWorldSpace.z*0.25f),-2,2);
						colors[x][y][z] = new Color(1, 1, 1, 1);
						normalMap[x][y][z] = Vector3.up;
					}
				}
			}
		}

		void UpdateMesh(bool updateCollider=true) {
			if (DIRTY) {
				Mesh mesh = myMF.mesh;
				// March fills the mesh through the ref; its result decides whether the collider
				// gets the mesh.
				bool success=DualContour.March(densityMap,dimensions,ref mesh,3);
				// Colours are matched to the vertices just produced, so this must follow March.
				SetColorsForMesh();
				if(GenerateTangents){
					TangentSolver.Solve(mesh,1024);
				}
	           	GetComponent<MeshFilter>().mesh = mesh;
				if (updateCollider && ColliderUpdateTimer<=0) {
					// Clearing first makes the collider re-read the same Mesh instance; if March
					// failed the collider stays empty.
					GetComponent<MeshCollider>().sharedMesh=null;
					if (success) GetComponent<MeshCollider>().sharedMesh = mesh;
					ColliderUpdateTimer=ColliderUpdateRate+Random.value*ColliderUpdateRate;
				}
				// The flag clears even when the timer skipped the collider, which then catches up
				// only at the next dirty rebuild.
				DIRTY = false;
			}
		}

		void Update() {
			ColliderUpdateTimer-=Time.deltaTime;
		}
	#endregion Building		
		
	#region Sculpting
		
		void Sculpt(SculptParameters sp) {
			// Each neighbour runs its own DoSculpt, which rebuilds it only if its samples changed;
			// the extra UpdateMesh messages do nothing on clean cells.
			DoSculpt(sp);
			for (int t = 0; t < neighbors.Count; t++) {
				neighbors[t].SendMessage("DoSculpt", sp);
				neighbors[t].SendMessage("UpdateMesh", true);
			}
			UpdateMesh();
		}

		void DoSculpt(SculptParameters sp) {
			// Coarse reject: the box runs from the cell position to lossyScale times the sample
			// count, and the brush radius is padded by 8.
			if (!BoxIntersectsSphere(transform.position, transform.position+transform.lossyScale*densityMap.Length, sp.point, sp.radius+8)) return;
			float radius=sp.radius*0.5f;
			Vector3 localPoint=transform.InverseTransformPoint(sp.point);
			// Edit bounds are half the radius plus 4 samples, clamped to the grid; local x 10 with
			// radius 4 spans samples 4 to 15.
			int minX = Mathf.FloorToInt(Mathf.Max(0    , localPoint.x - radius-4));
			int minY = Mathf.FloorToInt(Mathf.Max(0    , localPoint.y - radius-4));
			int minZ = Mathf.FloorToInt(Mathf.Max(0    , localPoint.z - radius-4));
			
			int maxX = Mathf.CeilToInt (Mathf.Min(dimensions.x, localPoint.x + radius+4));
			int maxY = Mathf.CeilToInt (Mathf.Min(dimensions.y, localPoint.y + radius+4));
			int maxZ = Mathf.CeilToInt (Mathf.Min(dimensions.z, localPoint.z + radius+4));
			
			Ray mouseRay=Camera.main.ScreenPointToRay(Input.mousePosition);
			Vector3 camRight=Camera.main.transform.right;
			Vector3 camUp=Camera.main.transform.up;
			
			float totalModification=0;
			float sparedRadius=radius;
			
			for (int x = minX; x < maxX; x++) {
				for (int y = minY; y < maxY; y++) {
					for (int z = minZ; z < maxZ; z++) {
						int idx =x * dimensions.y * dimensions.z + y * dimensions.z + z;
						float modification=0;
					  float value=densityMap[idx];
						Vector3 point=new Vector3(x,y,z);
						switch(sp.shape){
							default: break;
							case SculptBrushShapes.Cube:
								// The sample is projected onto the mouse ray; each tilt is the
								// half radius minus the offset along camera right, camera up or
								// the ray, and is positive inside the brush box.
								Vector3 rayHit=mouseRay.origin+mouseRay.direction*Vector3.Dot(mouseRay.direction,transform.TransformPoint(point)-mouseRay.origin);
								Vector3 toNodeCross=Vector3.Cross(mouseRay.direction,transform.TransformPoint(point)-mouseRay.origin);
								float distRight=Vector3.Dot(camRight,toNodeCross);
								Vector3 rightVector=camRight*distRight;
								float rightTilt=sparedRadius-rightVector.magnitude;
								
								float distUp=Vector3.Dot(camUp,toNodeCross);
								Vector3 upVector=camUp*distUp;
								float upTilt=sparedRadius-upVector.magnitude;
								
								Vector3 toCenter=sp.point-rayHit;
								float centerTilt=sparedRadius-toCenter.magnitude;
								
								bool isInside=rightTilt>=0 && upTilt >= 0 && centerTilt >= 0;
								// Samples up to 2 units outside every face count as near the
								// surface.
								bool nearSurface=rightTilt>=-2 && upTilt >= -2 && centerTilt >= -2;
								
								if (isInside) {
									modification=Mathf.Min(Mathf.Min(Mathf.Abs(rightTilt),Mathf.Abs(upTilt)),Mathf.Abs(centerTilt));
									modification*=(sp.power>0?1:-1);
									if (isInside || Mathf.Abs(value)>Mathf.Abs(modification)) value=Mathf.Lerp(value,-modification*0.5f,Mathf.Abs(sp.power));
								} else if (nearSurface && (value*sp.power)>=0) {
									// Outside but near, and only where the sample's sign matches
									// the power's, modification becomes minus the distance to the
									// box: one tilt when one axis is outside, otherwise the length
									// of the negative tilts.
									if (rightTilt>=0) {
										if (upTilt>=0 && centerTilt<0){
											modification=centerTilt;
										}
										else if (centerTilt>=0 && upTilt< 0) {
											modification=upTilt;
										}
										else modification=-Mathf.Sqrt(centerTilt*centerTilt+upTilt*upTilt);
									}else if (upTilt>=0) {
										if (centerTilt>= 0) {
											modification=rightTilt;
										}
										else modification=-Mathf.Sqrt(rightTilt*rightTilt+centerTilt*centerTilt);
									}else{
										if (centerTilt>=0) modification=-Mathf.Sqrt(rightTilt*rightTilt+upTilt*upTilt);
										else{
											Vector3 vals=new Vector3(centerTilt,upTilt,rightTilt);
											modification=-vals.magnitude;
										}
									}
									// Applied only when that distance is below the sample's
									// magnitude, blending toward half of it by the power's
									// magnitude.
									if (-modification<Mathf.Abs(value)) {
										modification*=(sp.power<0?1:-1);
										value=Mathf.Lerp(value,modification*0.5f,Mathf.Abs(sp.power));
									}
								}else {
									modification=0;
								}
								break;
							case SculptBrushShapes.Sphere:
								Vector3 diff=point-localPoint;
								if (diff.magnitude<radius*3) {
									// Sine falloff: with radius 2, distance 0 gives 0, distance 2
									// gives 1, distance 4 gives 0 and distance 5 about -0.71.
									modification = Mathf.Sin((Mathf.PI / 2) * diff.magnitude / radius) * radius;
									modification*=0.5f;
									if (modification>=0) {
										value=Mathf.Lerp (value,modification*(sp.power>0?-1:1),Mathf.Abs(sp.power));
									}
									else if (modification<0 && (value*sp.power)>=0 && Mathf.Abs(modification)<Mathf.Abs(value)) {
										value=Mathf.Lerp (value,modification*(sp.power>0?-1:1),Mathf.Abs(sp.power));
										modification=Mathf.Abs(modification);
									}
								}
								break;
						}
						totalModification+=Mathf.Abs(modification);
						// The lower bound runs from -0.00001 at smoothness 0 to -1 at 1; touched
						// samples leave the initial range of -2 to 2.
						value=Mathf.Clamp(value, Mathf.Lerp(-0.00001f,-1,sp.smoothness), 1);
						densityMap[idx] = value;
						// The paint weight is five times the change, so a change of 0.2 or more
						// paints fully.
						colors[x][y][z]=Color.Lerp(colors[x][y][z],sp.texturePaint,(Mathf.Abs(modification)*5));
					}
				}
			}
			if (totalModification!=0) {
				DIRTY=true;
				// A large edit expires the timer so the collider refreshes in the rebuild below.
				if (Mathf.Abs(totalModification)>10) ColliderUpdateTimer=-1;
			}
			UpdateMesh();
		}

		static bool BoxIntersectsSphere(Vector3 Bmin, Vector3 Bmax, Vector3 C, float r) {
			// Sums squared distances from the centre to the box on each axis where it lies
			// outside; it intersects when the sum is at most r squared.
			float dmin = 0;
			for (int i = 0; i < 3; i++) {
				if (C[i] < Bmin[i]) dmin += ((C[i] - Bmin[i]) * (C[i] - Bmin[i]));
				else if (C[i] > Bmax[i]) dmin += ((C[i] - Bmax[i]) * ( C[i] - Bmax[i])); 
			}
			if( dmin <= r*r ) return true;
			return false;
		}
	#endregion Sculpting
	#region Color Handling
		void SetColorsForMesh() {
			Mesh mesh = myMF.mesh;
			Vector3[] vertices = mesh.vertices;
			Color[] meshColors = mesh.colors;
			// A fresh array has zero alpha, which is then kept for each vertex.
			if (meshColors.Length!=vertices.Length) {
				meshColors=new Color[vertices.Length];
			}
			for (int i = 0; i < meshColors.Length; i++) {
				Vector3 vertex=vertices[i];
				// NaN vertices get black and skip the lookup.
				if (float.IsNaN(vertex.x)) {
					meshColors [i] = Color.black;
					continue;
				}
				// Vertex coordinates are read as grid units, rounded and clamped using the x
				// length for all axes: (3.6,-0.2,30) on a 22 grid reads sample (4,0,21).
				int x = (int)Mathf.Min (colors.Length - 1, Mathf.Max (0, Mathf.Round (vertex.x)));
				int y = (int)Mathf.Min (colors.Length - 1, Mathf.Max (0, Mathf.Round (vertex.y)));
				int z = (int)Mathf.Min (colors.Length - 1, Mathf.Max (0, Mathf.Round (vertex.z)));
				float a=meshColors[i].a;
				meshColors [i] = colors [x] [y] [z];
				meshColors [i].a=a;
			}
			mesh.colors = meshColors;
		}
	#endregion Color Handling
	#endregion Density Map Functions
	}
}
