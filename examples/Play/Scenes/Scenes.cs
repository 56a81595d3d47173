// The scene builders' registry and their small helper API. A builder runs inside the sceneLoaded
// handler, where the engine holds every Awake until the handler returns, so fields can be set
// after AddComponent as the editor would have set them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	// Scene name -> builder. Other names load an empty scene.
	public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
	{
		["startGame"] = () => Title(false), ["MainMenu"] = () => Title(true), ["IntroScene"] = Intro, ["GameScene"] = Game,
		["ChooseLevel1"] = () => ChooseLevel(0), ["ChooseLevel2"] = () => ChooseLevel(1), ["ChooseLevel3"] = () => ChooseLevel(2),
		["ChooseLevel4"] = () => ChooseLevel(3), ["ChooseLevel5"] = () => ChooseLevel(4), ["ChooseLevel6"] = () => ChooseLevel(5),
		["Loading"] = LoadingScene, ["LoadLevel"] = PressAnyKey, ["Achievements"] = Achievements,
		["Planet"] = Planet, ["DCWorld"] = DCWorldScene, ["Terrain"] = Terrain, ["TerrainGenerator"] = TerrainGenerator,
		["StickyStick"] = StickyStick, ["MeshParticles"] = MeshParticlesScene,
	};

	// Inactive root of this scene's prefab templates: they don't wake, Find skips them, and their
	// Instantiate copies come out active.
	public static GameObject PrefabRoot;

	public static void Build(string scene)
	{
		PrefabRoot = null;
		if (Builders.TryGetValue(scene, out Action build)) build();
	}

	public static GameObject Make(string name, params Type[] components) => new GameObject(name, components);

	public static T Make<T>(string name, params Type[] components) where T : Component
	{
		GameObject go = Make(name, components);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = Make(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static GameObject Prefab(string name, params Type[] components)
	{
		if (!PrefabRoot)
		{
			PrefabRoot = new GameObject("Prefabs");
			PrefabRoot.SetActive(false);
		}
		return Child(PrefabRoot, name, components);
	}

	public static GameObject At(this GameObject go, float x, float y, float z)
	{
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	public static T At<T>(this T c, float x, float y, float z) where T : Component
	{
		c.gameObject.At(x, y, z);
		return c;
	}

	public static GameObject Tag(this GameObject go, string tag)
	{
		go.tag = tag;
		return go;
	}

	public static GameObject Off(this GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static GameObject Cam(string name, bool main)
	{
		GameObject go = Make(name, typeof(Camera));
		return main ? go.Tag("MainCamera") : go;
	}

	public static GameObject UiButton(string name, UnityAction onClick) =>
		Make(name, typeof(RectTransform), typeof(Image), typeof(UnityEngine.UI.Button)).Wire(onClick);

	// The UI Button's onClick, as the editor wires it.
	public static GameObject Wire(this GameObject go, UnityAction onClick)
	{
		if (onClick != null) go.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClick);
		return go;
	}

	public static Text UiText(string name, GameObject parent = null)
	{
		GameObject go = parent ? Child(parent, name, typeof(RectTransform)) : Make(name, typeof(RectTransform));
		return go.AddComponent<Text>();
	}

	public static T[] Many<T>(int n, Func<int, T> make)
	{
		var a = new T[n];
		for (int i = 0; i < n; i++) a[i] = make(i);
		return a;
	}

	public static Texture2D Tex(string name) => new Texture2D(4, 4) { name = name };
	public static Sprite Spr(string name)
	{
		Sprite s = Sprite.Create(Tex(name), new Rect(0, 0, 4, 4), Vector2.one * 0.5f);
		s.name = name;
		return s;
	}
	public static Material Mat(string name) => new Material { name = name };
	public static AudioClip Clip(string name) => (AudioClip)Resources.Load("Audio/" + name);
}
