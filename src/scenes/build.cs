using UnityEngine;

/// <summary>What the scene builders make objects with: named objects, GUI textures and texts in viewport units, the main camera.</summary>
public static class build
{
	public static GameObject ob(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localScale = Vector3.one;
		return g;
	}

	/// <summary>A GUITexture at viewport (x, y), w by h viewport units (its localScale), with a blank texture named after art.</summary>
	public static GUITexture texture(string name, GameObject parent, float x, float y, float w, float h, string art = null)
	{
		GameObject g = ob(name, parent, x, y);
		g.transform.localScale = new Vector3(w, h, 1);
		GUITexture t = g.AddComponent<GUITexture>();
		t.texture = (Texture)Resources.Load(art ?? name, typeof(Texture2D));
		return t;
	}

	public static GUIText text(string name, GameObject parent, float x, float y, string text = "")
	{
		GameObject g = ob(name, parent, x, y);
		GUIText t = g.AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	public static T add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

	/// <summary>The main camera: tagged MainCamera, orthographic, looking down +z.</summary>
	public static GameObject camera(string name = "MainCamera")
	{
		GameObject g = ob(name, null, 0, 0, -10);
		g.tag = "MainCamera";
		g.AddComponent<Camera>();
		return g;
	}

	public static AudioSource audio(GameObject g) { return g.AddComponent<AudioSource>(); }
	public static AudioClip clip(string path) { return (AudioClip)Resources.Load(path, typeof(AudioClip)); }
	public static Texture2D art(string path) { return (Texture2D)Resources.Load(path, typeof(Texture2D)); }
}
