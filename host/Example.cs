// The level-design example: scene 2 as host/ builds it, plus a ParseMap laid out from a small bitmap
// made here and a SpawnLine; after a few frames it lists the particles the two placed.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example {
	static readonly Color Half = new Color(128f / 255f, 0f, 0f);

	public static List<string> Run() {
		Scenes.Register();
		Engine.Reset();
		Engine.Load(2);
		MapMaster map = GameObject.Find("MapMaster").GetComponent<MapMaster>();

		var bitmap = new Texture2D(11, 6);
		bitmap.SetPixel(5, 0, new Color(0f, Half.r, 0f));        // a lone green particle
		bitmap.SetPixel(3, 1, Half);                              // a lone red particle
		bitmap.SetPixel(7, 2, new Color(Half.r, Half.r, Half.r)); // a grey pixel: a lone white (bonus) particle
		bitmap.SetPixel(5, 3, new Color(1f, 1f, 0f));             // yellow: a green curve to the next point, one sample long
		bitmap.SetPixel(2, 4, new Color(0f, 1f, 0f));             // a green line to the next point...
		bitmap.SetPixel(8, 4, new Color(0f, Half.r, 0f));        // ...which is a lone green particle
		bitmap.SetPixel(5, 5, new Color(0f, 0f, 1f));             // blue: the end of the sector
		ParseMap parse = new GameObject("ParseMap").AddComponent<ParseMap>();
		parse.mapBitmap = bitmap;
		parse.particlePrefab = map.particlePrefab;
		parse.phraseholderPrefab = map.phraseholderPrefab;
		parse.checkpointPrefab = map.negatronStarPrefab;

		GameObject lineObj = new GameObject("SpawnLine");
		lineObj.transform.position = new Vector3(1.5f, 3f);
		SpawnLine line = lineObj.AddComponent<SpawnLine>();
		line.centerResults = true;
		line.count = 5;
		line.color = 1;
		line.spacing = 0.7f;
		line.turnRate = 0.3f;
		line.particlePrefab = map.particlePrefab;

		for (int i = 0; i < 10; i++) Engine.Frame();
		return Object.FindObjectsOfType<Particle>().Where(p => p.transform.parent == parse.transform || p.transform.parent == lineObj.transform)
			.Select(p => string.Format(CultureInfo.InvariantCulture, "{0} particle at {1:F3},{2:F3} colour {3} baseColor {4}",
				p.transform.parent.name, p.transform.position.x, p.transform.position.y, p.GetComponent<SpriteRenderer>().color, p.baseColor)).ToList();
	}
}
