using UnityEngine;

// The scene builders' tools: plain objects with blank art, placed where the scripts and cameras look for them.
public static class Kit
{
	public const int Ground = 8, Obstacles = 9, ButtonLayer = 10, Zombie = 11;

	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	// a blank renderer with a box collider of that size on that layer
	public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, int layer)
	{
		GameObject go = Obj(name, parent, position);
		go.layer = layer;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<Renderer>();
		return go;
	}

	public static TextMesh Text(string name, Transform parent, Vector3 position, string text = "")
	{
		TextMesh t = Obj(name, parent, position).AddComponent<TextMesh>();
		t.gameObject.AddComponent<Renderer>();
		t.text = text;
		return t;
	}

	// a flat square button on the Button layer, seen from above
	public static s_Button Button(string name, ButtonType type, Transform parent, Vector3 position, float size = 4f)
	{
		s_Button b = Box(name, parent, position, new Vector3(size, 1f, size), ButtonLayer).AddComponent<s_Button>();
		b.buttonType = type;
		return b;
	}

	// looking straight down at its position
	public static Camera Camera(string name, Vector3 position, bool orthographic, float fovOrSize, float depth = 0f, string tag = "Untagged")
	{
		GameObject go = Obj(name, null, position);
		go.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		go.tag = tag;
		Camera c = go.AddComponent<Camera>();
		c.orthographic = orthographic;
		if (orthographic) c.orthographicSize = fovOrSize; else c.fieldOfView = fovOrSize;
		c.depth = depth;
		return c;
	}

	public static AudioSource Audio(GameObject go) { return go.AddComponent<AudioSource>(); }

	// a template for Instantiate, outside the running scene
	public static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }
}
