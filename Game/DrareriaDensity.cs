using System;
using UnityEngine;
using System.Collections;
using Drareria;
using LibNoise;
using LibNoise.Unity;
using LibNoise.Unity.Generator;
using LibNoise.Unity.Operator;


[ExecuteInEditMode]
public class DrareriaDensity : MonoBehaviour {
	public enum DensityFunction {Flat, Caves, Rocks, Planet}
	public DensityFunction Shape = DensityFunction.Flat;
	
	[SerializeField]
	protected Texture2D worldPainting;
	
	[SerializeField]
	private Color[] paintData;
	private Vector2 paintDimensions;
	[SerializeField]
	private bool usePerlin = false;

	public bool UseHeightMap = false;
	public float[] densityMap = null;
	
	[SerializeField]
	protected Noise3D noise= null;
	[SerializeField]
	protected Noise3D noise2 = null;
	[SerializeField]
	protected Noise3D noise3 = null;
	[SerializeField]
	protected Quaternion rot;
	[SerializeField]
	protected float[] noiseFreqs = null;
	protected Perlin myPerlin = null;
	
	protected int size = 64;
	[SerializeField]
	protected Triplet dimensions = Triplet.one*13;
	[SerializeField]
	private int _randomSeed = 0;
	[SerializeField]
	public float[] noiseStrengths = {20, 10, 5, 2.5f, 1.25f, 0.625f, 0.3125f, 0.15625f, 0.078125f};

	public float WarpStrength = 8f; //8
	public float WarpRate = 0.1f; //0.1f: 
	public float WarpAngle = 85f;
	public float PaintingSampleRate = 1f;
	[SerializeField]
	private float _lowestOctaveFreq = 0.03125f;
	public float HeightMapHeight = 64;
	public float PlanetRadius = 256f;
	public int noiseSize = 32;

	private int lowFreqs;
	private int highFreqs;
	private int halfSize;



	public DrareriaDensity(int _size) {
		Debug.LogError("DrareriaDensity should now be accessed through the 'instance' singleton. Instantiating your own will lead to errors!");
	}

	public Triplet Dimensions {
		get {return dimensions;}
		set {
			dimensions = value;
			// size follows only the x extent.
			size = dimensions.x;
		}
	}

	[SerializeField]
	public float LowestOctaveFrequency {
		get {
			return _lowestOctaveFreq;
		}
		set {
			_lowestOctaveFreq = value;
			CalculateNoiseFrequencies();
		}
	}

	public Texture2D WorldPainting {
		set {
			if(value != null) {
				worldPainting = value;
				try {
					paintData = worldPainting.GetPixels();
				} catch (UnityException e) {
					Debug.LogError("The supplied texture is not readable. You can make the texture readable in the Texture Import Settings.\n" + e.Message);
					paintData = null;
				}
				
				paintDimensions = new Vector2(worldPainting.width, worldPainting.height);
			} else {
				paintData = null;
				paintDimensions = Vector2.zero;
			}
		}
	}

	public bool UsePerlin {
		get {
			return usePerlin;
		}
		set {
			usePerlin = value;
			if(usePerlin && myPerlin == null) {
				myPerlin = new Perlin(LowestOctaveFrequency, 2, 0.5, noiseStrengths.Length, UnityEngine.Random.seed, QualityMode.Medium);
			}
		}
	}

	/// <summary>
	/// Set to a new value to force regeneration of the base noise maps.
	/// </summary>
	public int RandomSeed {
		get {
			return _randomSeed;
		}
		set {
			if(value != _randomSeed){
				// The generators are dropped so the next PreGenerate rebuilds them with the new
				// seed.
				ClearNoise();
				_randomSeed = value;
			}
		}
	}

	static DrareriaDensity _instance;
	static bool _initialized;
	public static DrareriaDensity instance {
		get {
			// The lookup always runs until the first success. After that it reruns only on the
			// main thread and only when the object has been destroyed, because FindObjectOfType is
			// not usable off the main thread.
			if(!_initialized || Loom.IsMainThread && _instance == null) {
				_instance = FindObjectOfType(typeof(DrareriaDensity)) as DrareriaDensity;
				if(_instance == null) {
					GameObject go = null;
					DrareriaTerrain terrain = FindObjectOfType(typeof(DrareriaTerrain)) as DrareriaTerrain;
					if(terrain != null) {
						go = terrain.gameObject;
					} else {
						go = new GameObject("[DrareriaDensity]");
					}
					_instance = go.AddComponent<DrareriaDensity>();
					// In edit mode Awake is not sent by the time this returns, so it is called
					// here to fill defaults.
					if(!Application.isPlaying)
						_instance.Awake();
				}
				_initialized = true;
			}
			return _instance;
		}
	}

	private void Awake () {
		// A null strength array marks a component that has never been set up. Serialized values
		// are left alone.
		if(noiseStrengths == null) {
			dimensions = Triplet.one*13;
			rot = Quaternion.identity;
			noiseSize = 32;
			WarpRate = 0.1f;
			_lowestOctaveFreq = 0.03125f;
			HeightMapHeight = 64f;
			PaintingSampleRate = 1f; //1f
			WarpStrength = 8f; //8
			WarpAngle = 85f;

			noiseStrengths = new float[] {20, 10, 5, 2.5f, 1.25f, 0.625f, 0.3125f, 0.15625f, 0.078125f};

			PreGenerate();
		}
	}

	/// <summary>
	/// Generates the core Noise3D instances, sampling frequencies for each, and the base density map.
	/// Most importantly, this should be called before GenerateDensity(...)...
	/// </summary>
	public void PreGenerate () {
		if(noise == null || noise2 == null || noise3 == null) {
			// The noise size and seed are static on Noise3D and shared by every instance, so they
			// are set before the cache is cleared and the three generators are made.
			if(Noise3D.NoiseSize.x != noiseSize) {
				Noise3D.NoiseSize = Triplet.one*noiseSize;
			}
			Noise3D.RandomSeed = RandomSeed;
			
			Noise3D.clear(); //removes any cashed waveforms in Noise3D.
			noise = Noise3D.NewNoise3D();
			noise2 = Noise3D.NewNoise3D();
			noise3 = Noise3D.NewNoise3D();
		}

		CalculateNoiseFrequencies();
		// A Perlin flag that was loaded rather than set still needs its generator.
		UsePerlin = usePerlin;

		// The map is reallocated only when its length no longer matches x*y*z.
		if(densityMap == null || dimensions != null && densityMap.Length != dimensions.x*dimensions.y*dimensions.z) {
			densityMap = new float[dimensions.x*dimensions.y*dimensions.z];
		}
		// Identity is treated as "not yet chosen". The rotation axis comes from the noise, so it
		// follows the seed.
		if(rot == Quaternion.identity) {
			rot = Quaternion.AngleAxis(WarpAngle, new Vector3(noise.SampleNoise(1,0,0), noise2.SampleNoise(1,0,0), noise3.SampleNoise(1,0,0)).normalized);
		}
	}
	
	public void ClearNoise() {
		Debug.Log("ClearNoise()");
		noise = null;
		noise2 = null;
		noise3 = null;
	}

	private void CalculateNoiseFrequencies() {
		noiseFreqs = new float[noiseStrengths.Length];
		if(noiseStrengths.Length > 0) {
			noiseFreqs[0] =  LowestOctaveFrequency;
			for(int i = 1; i < noiseFreqs.Length; i++) {
				// Each octave doubles the frequency, nudged by up to about ±5% from noise. This
				// needs noise to exist, so PreGenerate must have built it before the
				// LowestOctaveFrequency setter is used.
				float bias = 1.0f + noise.SampleNoise(0, 0, i)*0.05f;
				noiseFreqs[i] = LowestOctaveFrequency*Mathf.Pow(2f, i)*bias;
			}
		}
		
	}

	private void InitWorkingVariables() {
		// With 9 octaves, round(2.97) = 3 and 9 - 3 = 6. Octaves 0-2 use rotated noise2, 7-8 use
		// noise3 scaled by green, and 3-6 use noise.
		lowFreqs = Mathf.RoundToInt(noiseFreqs.Length*0.33f); //upper bound of low frequences
		highFreqs = noiseFreqs.Length-Mathf.RoundToInt(noiseFreqs.Length*0.33f); //lower bound of high frequencies
		halfSize = dimensions.x/2; //this is used to center the noise around the origin
	}
	
	/// <summary>
	/// Generates the density map; this is the main method for producing terrain data. 
	/// This needs to be called after setting the Dimensions properties, any optional transforms like HeightMap, and a call to PreGenerate.
	/// </summary>
	/// <param name="position">World space position of the voxels origin</param>
	/// <param name="scale">World space size of each voxel</param>
	/// <returns>true if any vertices would cross the surface (meaning a mesh needs to be generated), false otherwise.</returns>
	public bool GenerateDensity(Vector3 position, Vector3 scale) {
		if(noiseFreqs.Length < noiseStrengths.Length || noise == null) {
			Debug.LogWarning("PreGenerate was not called prior to GenerateDensity. Exiting before crash.");
			return false;
		}

		InitWorkingVariables();
		
		bool foundBoundaries = false;
		
		//initial values/accumulator for determining whether we need to generate a mesh (true if >= 1 crossing)
		var surface = 0.0f;
		// Seeds the sign tracker with the density at the chunk origin. Every later sample is
		// compared with the one before it in scan order, so a single sign change anywhere reports
		// a crossing.
		float previousDensity = CalculateDensityForVoxel(Vector3.Scale(Vector3.zero, scale)+position)-surface;

		//intermediate variable;
		int xStride = dimensions.y*dimensions.z;
			
		//generate the density map
		for(int x = 0; x < dimensions.x; x++) {
			for(int y = 0; y < dimensions.y; y++) {
				for(int z = 0; z < dimensions.z; z++) {
					var samplePoint = Vector3.Scale(new Vector3(x, y, z), scale) + position; //sample point
					var density = CalculateDensityForVoxel(samplePoint);
					// A product below zero means two samples in a row lie on opposite sides of the
					// surface. For example, 3 followed by -1 gives -3, so a mesh is needed. Zero
					// on either side never counts.
					foundBoundaries = foundBoundaries || ((density - surface)*previousDensity < 0.0f);
					previousDensity = density - surface;
					// Flat layout: x is the slowest-changing axis and z the fastest. With
					// 13x13x13, voxel (1,2,3) lands at 1*169 + 2*13 + 3 = 198.
					densityMap[x*xStride + y*dimensions.z + z] = density;
				}
			}
		}
		return foundBoundaries;
	}

	/// <summary>
	/// A coroutine method that performs the same work as GenerateDensity(...); the density map is filled on a background thread
	/// while the coroutine waits, so the work does not stall the main thread.
	/// </summary>
	/// <returns>busywaits until complete.</returns>
	/// <param name="position">World space position of the voxels origin</param>
	/// <param name="scale">World space size of each voxel</param>
	/// <param name="CALCS_PER_FRAME">Not used.</param>
	public IEnumerator GenerateDensityCoroutine(Vector3 position, Vector3 scale, int CALCS_PER_FRAME = 1024*2) {
		if(noiseFreqs.Length < noiseStrengths.Length || noise == null) {
			Debug.LogWarning("PreGenerate was not called prior to GenerateDensity. Exiting before crash.");
			yield break;
		}

		bool busy = true;
		
		// The fill runs under lock(this) so two background fills do not interleave on densityMap
		// and the working fields. This version does not report whether a surface was crossed.
		Loom.RunAsync(() => {
			lock (this) {
				InitWorkingVariables();
				
				//intermediate variable;
				int xStride = dimensions.y*dimensions.z;
				
				//generate the density map
				for(int x = 0; x < dimensions.x; x++) {
					for(int y = 0; y < dimensions.y; y++) {
						for(int z = 0; z < dimensions.z; z++) {
							var samplePoint = Vector3.Scale(new Vector3(x, y, z), scale) + position; //sample point
							var density = CalculateDensityForVoxel(samplePoint);
							densityMap[x*xStride + y*dimensions.z + z] = density;
						}
					}
				}
			}
			// busy is cleared only after the lock is released. The coroutine then ends on its next
			// poll.
			busy = false;
		});

		//wait for completion
		while(busy)
			yield return new WaitForSeconds(1e-5f); //arbitrary low wait time
	}

	/// <summary>
	/// Computes the density at the given (global) voxel position.
	/// </summary>
	/// <returns>The density for voxel.</returns>
	/// <param name="pos">World space position.</param>
	public float CalculateDensityForVoxel(Vector3 pos) {
		float density = 0.0f;
		
		Color sample = Color.white;
		if(paintData != null && paintData.Length > 0) {
			
			if(Shape == DensityFunction.Planet) {
				sample = GetElementBilinear(
					paintData, 
					paintDimensions, 
					Mathf.PingPong((Mathf.Atan2((pos.x*PaintingSampleRate), (pos.z*PaintingSampleRate)) + Mathf.PI)*0.5f/Mathf.PI, 0.98f),
					Mathf.PingPong((pos.y*PaintingSampleRate), 0.98f)
				);
			} else {
				sample = GetElementBilinear(
					paintData, 
					paintDimensions, 
					Mathf.PingPong(pos.x*PaintingSampleRate, paintDimensions.x-1),
					Mathf.PingPong(paintDimensions.y-pos.z*PaintingSampleRate, paintDimensions.y-1)
				);
			}
		}
		
		Vector3 samplePos = pos*WarpRate;
		
		//warping happens in here:
		Vector3 D = Vector3.zero;
		if(WarpStrength > 0.0f) {
			// The blue channel of the painting scales the warp. Blue 0 means no warp, and with no
			// painting the sample is white, so the warp is full.
			D = (sample).b*new Vector3(
				noise3.TrilinearSample(samplePos*0.98f)*0.64f + noise2.TrilinearSample(samplePos*0.99f)*0.32f,
				noise.TrilinearSample(samplePos*1.01f)*0.64f + noise3.TrilinearSample(samplePos*1.03f)*0.32f,
				noise2.TrilinearSample(samplePos*0.97f)*0.64f + noise.TrilinearSample(samplePos*0.96f)*0.32f);
			
			pos+=D*WarpStrength;
		}
		
		switch(Shape) {
			case DensityFunction.Caves:
				
				density = 0.0f;
				break;
			case DensityFunction.Rocks: //sinusoid curve, flat after surface
				Vector3 scaledPos = pos*Mathf.PI;
				// Each clamped sine is positive only on alternating unit spans, so rocks form in
				// every other cell. With size 13 and halfSize 6, the peak is 13*0.66 - 6 = 2.58.
				density = Mathf.Clamp01(Mathf.Sin(scaledPos.x))*Mathf.Clamp01(Mathf.Sin(scaledPos.y))*Mathf.Clamp01(Mathf.Sin(scaledPos.z))*size*0.66f - (halfSize);
				
				break;
			case DensityFunction.Planet:
				density = PlanetRadius - (pos).magnitude;
				break;
			default: //linear curve
				density = -pos.y;
				break;
		}

		if(UseHeightMap) {
			density += sample.r*HeightMapHeight;
		} else {
			// This runs after the shape density is set, so it only stretches where the noise is
			// sampled on y. Red 0 multiplies y by 3.5, and red 1 leaves it unchanged.
			pos.y = pos.y*(1f+(1f-sample.r)*2.5f);
		}

		if(usePerlin) {
			// Perlin output is shifted down by half the first strength so the added offset is
			// centred.
			density += (float)(myPerlin.GetValue((double)pos.x, (double)pos.y, (double)pos.z)*noiseStrengths[0]) - noiseStrengths[0]*0.5f;
		} else {
			for(int i = 0; i < noiseStrengths.Length; i++) {
				if(i < lowFreqs) {
					// Rotating the low octaves by rot moves their lattice off the axes used by the
					// other layers.
					density += noise2.TrilinearSample(rot*pos*noiseFreqs[i])*noiseStrengths[i];
				} else if(i > highFreqs) {
					density += noise3.TrilinearSample(pos*noiseFreqs[i])*noiseStrengths[i]*sample.g;
				} else {
					density += (noise.TrilinearSample(pos*noiseFreqs[i]))*noiseStrengths[i];
				}
			}
		}
		
		return density;
	}

	public static Color GetElementBilinear( Color[] source, Vector2 sourceDim, float x, float y ) {
		if(sourceDim == Vector2.zero) {
			return Color.black;
		}
		
		// The upper neighbour is clamped at the last column or row, so edge samples blend with
		// themselves.
		int x0 = Mathf.FloorToInt(Mathf.Clamp(x, 0, (int)sourceDim.x-1));
		int x1 = Math.Min(x0 + 1, (int)(sourceDim.x-1));
		float xDiff = x - x0;
		
		int y0 = Mathf.FloorToInt(Mathf.Clamp(y, 0, (int)sourceDim.y-1));
		int y1 = Math.Min(y0 + 1, (int)(sourceDim.y-1));
		float yDiff = y - y0;
		
		// Pixels are read row by row, as a texture stores them: y*width + x.
		Color x0y0 = source[y0*(int)sourceDim.x+x0];
		Color x1y0 = source[y0*(int)sourceDim.x+x1];
		Color x0y1 = source[y1*(int)sourceDim.x+x0];
		Color x1y1 = source[y1*(int)sourceDim.x+x1];
		
		float xDiffComplement = 1.0f - xDiff;
		float yDiffComplement = 1.0f - yDiff;
		
		Color row0 = x0y0 * xDiffComplement + x1y0 * xDiff;
		Color row1 = x0y1 * xDiffComplement + x1y1 * xDiff;
		
		return row0 * yDiffComplement + row1 * yDiff;
	}

	public static T[][][] GetSubArray<T>(T[][][] data,int inSize, int offsetX, int y, int z) {
		// The block is clipped where it would run past the end of data. The y and z extents are
		// taken from data[0] and data[0][0].
		int dx = Mathf.Min(data.Length - offsetX, inSize);
		int dy = Mathf.Min(data[0].Length - y, inSize);
		int dz = Mathf.Min(data[0][0].Length - z, inSize);
		T[][][] ret = new T[dx][][];
		for (int i = 0; i < dx; i++) {
			ret[i] = new T[dy][];
			for (int j = 0; j < dy; j++) {
				ret[i][j] = new T[dz];
				for (int k = 0; k < dz; k++) {
					ret[i][j][k] = data[i + offsetX][j + y][k + z];
				}
			}
		}
		return ret;
	}
	
}
