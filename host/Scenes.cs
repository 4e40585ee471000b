// The host's scenes: what the Unity editor holds for the game, built in code. The scene `main`, the endings
// `end_good` and `end_bad`, and the prefabs and model that the scripts load from Resources. No art: the textures
// and sounds are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Registers each scene's builder under the name Engine.Load takes, and adds the prefabs to
	/// Resources before main is loaded and its first frame runs.
	/// </summary>
	public static void Build()
	{
		Engine.scenes["main"] = MainScene;
		Engine.scenes["end_good"] = () => Ending("the planet is saved");
		Engine.scenes["end_bad"] = () => Ending("the planet is lost");
		Prefabs();
		Engine.Load("main");
		Engine.Frame(); // the first frame is shown before any input comes
	}

	/// <summary>
	/// With a parent, SetParent keeps local values (worldPositionStays false), so x, y, z are
	/// relative to the parent; without one they are world coordinates.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Label(string name, GameObject parent, string text, float x = 0, float y = 0)
	{
		GameObject g = Make(name, parent, x, y);
		g.AddComponent<Text>().text = text;
		return g;
	}

	/// <summary>
	/// Records on a new Button which method of which component it stands for and the argument to
	/// pass; Program's click word finds buttons by the object's name.
	/// </summary>
	static void Button(GameObject g, Component target, string method, object argument = null)
	{
		Button button = g.AddComponent<Button>();
		button.target = target;
		button.method = method;
		button.argument = argument;
	}

	static void MainScene()
	{
		GameObject cameraHolder = Make("cameraHolder"), halo = Make("halo"), camera = Make("Main Camera", cameraHolder, 0, 0, -10);
		GameObject sun = Make("sun", null, 0, 0, 50), particles = Make("particles"), planetObject = Make("planet");
		sun.AddComponent<rotate>();
		camera.AddComponent<Camera>();
		camera.AddComponent<look>().target = planetObject.transform;
		orbit o = cameraHolder.AddComponent<orbit>();
		o.target = cameraHolder.transform;
		o.halo = halo;

		// The planet's model is an icosahedron 2.5 to its corners: 20 faces, 20 lots.
		GameObject model = Make("model", planetObject);
		model.AddComponent<MeshFilter>().mesh = Icosahedron();
		planetObject.AddComponent<planet>().planetModel = model;
		Make("lots", planetObject);
		// The space port stands at (1.16, 1.87, 0), about 2.2 from the planet's centre since 1.16²
		// + 1.87² ≈ 4.84; setting its up to that position turns it outward.
		GameObject space = Make("space", planetObject, 1.16f, 1.87f, 0);
		space.transform.up = space.transform.localPosition;
		space.AddComponent<Collider>().radius = 0.8f;
		spacerace race = space.AddComponent<spacerace>();
		race.levels = new GameObject[5];
		// Five levels stack up the port's local y, 0.2 apart: level_1 at 0, level_5 at 0.8.
		for (int i = 0; i < 5; i++) race.levels[i] = Make("level_" + (i + 1), space, 0, 0.2f * i, 0);

		GameObject meteors = Make("meteors"), globalObject = Make("global"), ui = Make("ui", null, 400, 300);
		@global g = globalObject.AddComponent<@global>();
		globalObject.AddComponent<gamepad>();
		g.ui = ui;
		g.ui_tech = Label("tech", ui, "", -320, 270);
		g.ui_shop = Make("shop", ui, 0, -260);
		g.ui_shop.AddComponent<shop>();
		Make("items", g.ui_shop).AddComponent<shop_render>();
		g.ui_title = Label("title", ui, "planet defense", 0, 150);
		g.ui_title.AddComponent<@float>().power = 10;
		// Both start buttons are children of the title, 250 below it and 60 to either side, and
		// stand for gameStart on global with their difficulty.
		Button(Label("easy", g.ui_title, "easy", -60, -250), g, "gameStart", "easy");
		Button(Label("hard", g.ui_title, "hard", 60, -250), g, "gameStart", "hard");
		g.ui_pause = Label("pause", ui, "pause");
		race.txt = Label("progress", ui, "");
		g.cursor = Make("cursor");
		g.cursor.AddComponent<RawImage>();
		g.sun = sun;
		g.meteors = meteors;
		g.particles = particles;
	}

	static Mesh Icosahedron()
	{
		// The 12 corners are the cyclic arrangements of (0, ±1, ±p), p being the golden ratio,
		// scaled by k: an unscaled corner lies √(1 + p²) ≈ 1.902 out, times 1.3143 gives 2.5, and
		// edges become 2k ≈ 2.629.
		float p = 1.618034f, k = 1.3143f;
		var v = new List<Vector3>();
		foreach (float a in new[] { -1f, 1f })
			foreach (float b in new[] { -p, p })
			{
				v.Add(new Vector3(0, a, b) * k);
				v.Add(new Vector3(a, b, 0) * k);
				v.Add(new Vector3(b, 0, a) * k);
			}
		var triangles = new List<int>();
		// Two corners share an edge when their distance is 2k within 0.01, a margin for float
		// rounding; the next nearest pairs are 2pk ≈ 4.25 apart, well clear of it.
		System.Func<int, int, bool> edge = (i, j) => System.MathF.Abs(Vector3.Distance(v[i], v[j]) - 2 * k) < 0.01f;
		// Each of the 220 triples i < j < l is tested once; just the 20 faces have all three
		// edges, giving 60 indices, each face in ascending index order.
		for (int i = 0; i < 12; i++)
			for (int j = i + 1; j < 12; j++)
				for (int l = j + 1; l < 12; l++)
					if (edge(i, j) && edge(j, l) && edge(i, l)) triangles.AddRange(new[] { i, j, l });
		return new Mesh { vertices = v.ToArray(), triangles = triangles.ToArray() };
	}

	/// <summary>
	/// Builds either ending: a camera, the ending component and one label at (400, 300) with a
	/// moveIn; the two endings differ only in that label's text.
	/// </summary>
	static void Ending(string text)
	{
		Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
		Make("ending").AddComponent<ending>();
		moveIn m = Label("text", null, text, 400, 300).AddComponent<moveIn>();
		m.offset = new Vector3(0, -200, 0);
		m.offsetRotation = new Vector3(0, 0, 30);
	}

	// A meteor lands 2.3 from the centre; the structures stand on lots about 2 from it.
	static void Prefabs()
	{
		GameObject meteor = Make("meteor"), model = Make("model", meteor), target = Make("target", meteor, 2, 0, 0);
		meteor_code m = meteor.AddComponent<meteor_code>();
		m.model = model;
		m.target = target;
		model.AddComponent<meteor_collision>();
		model.AddComponent<Collider>().radius = 1;
		Make("particles", model);
		target.AddComponent<face>();
		// Each prefab is filed under the path that scripts pass to Resources.Load, such as
		// Prefabs/meteor.
		Resources.Add("Prefabs/meteor", meteor);

		GameObject splash = Make("splash");
		splash.AddComponent<transition_remove>();
		Resources.Add("Prefabs/splash", splash);

		GameObject wave = Label("next_wave", null, "next wave", 0, 100);
		wave.AddComponent<transition_grow>().scale = Vector3.zero;
		wave.AddComponent<transition_remove>().time = 2;
		Resources.Add("Prefabs/next_wave", wave);

		GameObject tech = Make("tech");
		tech.AddComponent<tech_code>().content = Label("content", tech, "");
		Resources.Add("Prefabs/tech", tech);

		GameObject item = Make("item");
		item.AddComponent<RawImage>();
		// The item's purchase component is also the button's target, so the button stands for buy
		// on that same item.
		Button(item, item.AddComponent<purchase>(), "buy");
		Label("price", item, "");
		Make("btn", item).AddComponent<RawImage>();
		Resources.Add("Prefabs/item", item);

		GameObject error = Label("error", null, "");
		error.AddComponent<transition_remove>().time = 2;
		Resources.Add("Prefabs/error", error);

		GameObject structures = Make("structures");
		foreach (string name in new[] { "forest", "city", "lab" }) Make(name, structures).AddComponent<Collider>().radius = 0.6f;
		Resources.Add("Models/structures", structures);
	}
}
