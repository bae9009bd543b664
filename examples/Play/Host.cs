/*
 * Drives the engine from outside, one fixed step at a time. Start resets the engine, sets the
 * screen and layer names, points it at a data directory, seeds it, registers the scenes and loads
 * the Boot level. Every later call ends in Frame, which sets that frame's touches, keys and mouse
 * and then advances the engine by Step. TapAt, Drag, Pinch and Key spread a gesture over several
 * frames, and each ends with an empty frame. Tap chains Find, ScreenPoint and TapAt so an object
 * can be tapped by its name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// Unity's part on this machine: loads scene 0, runs frames of a fixed step and turns typed taps, drags and keys into input.
public static class Host
{
	public const float Step = 0.02f;
	public const int Width = 1024, Height = 768;

	public static void Start(string dataDir, int seed)
	{
		Engine.Reset();
		Engine.SetScreen(Width, Height);
		Engine.SetLayer(Kit.Ground, "Ground");
		Engine.SetLayer(Kit.Obstacles, "Obstacles");
		Engine.SetLayer(Kit.ButtonLayer, "Button");
		Engine.SetLayer(Kit.Zombie, "Zombie");
		// CreateDirectory does nothing when the directory already exists, so Start can reuse a
		// data directory.
		Directory.CreateDirectory(dataDir);
		Engine.SetDataPath(dataDir);
		Engine.Seed(seed);
		Scenes.Register();
		Engine.LoadLevel((int)LevelOrder.Boot);
	}

	public static void Frame(IEnumerable<Touch> touches, IEnumerable<KeyCode> keys, Vector3 mouse)
	{
		Engine.SetInput(touches, keys, mouse);
		// Each frame moves the engine forward by exactly 0.02 seconds, however long the call
		// takes.
		Engine.Frame(Step);
	}

	public static void Frame() { Frame(new Touch[0], new KeyCode[0], Input.mousePosition); }

	public static void Wait(float seconds)
	{
		// Wait(1) runs RoundToInt(1 / 0.02) = 50 frames, and it stops early once the engine has
		// quit.
		for (int i = 0; i < Mathf.RoundToInt(seconds / Step) && !Engine.HasQuit; i++) Frame();
	}

	static Touch Touch(Vector2 position, Vector2 delta, TouchPhase phase, int finger = 0)
	{
		return new Touch { fingerId = finger, position = position, deltaPosition = delta, phase = phase };
	}

	// a touch down and up; the same frames count as a Mouse0 press, as Unity makes mouse input from touches
	public static void TapAt(float x, float y)
	{
		Vector2 p = new Vector2(x, y);
		// A tap takes three frames: touch Began with Mouse0 held, then Ended with no key, then an
		// empty frame.
		Frame(new[] { Touch(p, Vector2.zero, TouchPhase.Began) }, new[] { KeyCode.Mouse0 }, p);
		Frame(new[] { Touch(p, Vector2.zero, TouchPhase.Ended) }, new KeyCode[0], p);
		Frame();
	}

	public static void Drag(float x1, float y1, float x2, float y2)
	{
		const int steps = 10;
		Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2), last = from;
		Frame(new[] { Touch(from, Vector2.zero, TouchPhase.Began) }, new[] { KeyCode.Mouse0 }, from);
		for (int i = 1; i <= steps; i++)
		{
			// Moves in 10 equal steps, and each deltaPosition is the step since the last point.
			// From (0, 0) to (100, 0), each Moved frame has delta (10, 0), so the drag takes 13
			// frames in all.
			Vector2 p = new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
			Frame(new[] { Touch(p, p - last, TouchPhase.Moved) }, new[] { KeyCode.Mouse0 }, p);
			last = p;
		}
		Frame(new[] { Touch(to, Vector2.zero, TouchPhase.Ended) }, new KeyCode[0], to);
		Frame();
	}

	// two fingers level on either side of (x, y), their distance going from `from` to `to` pixels
	public static void Pinch(float x, float y, float from, float to)
	{
		const int steps = 10;
		Vector2 centre = new Vector2(x, y), half = new Vector2(from / 2f, 0f);
		Vector2 a = centre - half, b = centre + half;
		Frame(new[] { Touch(a, Vector2.zero, TouchPhase.Began), Touch(b, Vector2.zero, TouchPhase.Began, 1) }, new[] { KeyCode.Mouse0 }, a);
		for (int i = 1; i <= steps; i++)
		{
			// The distance between the fingers moves straight from `from` to `to`. With 100 to
			// 200, at i = 5 the half-width is 75, so the fingers are at x ± 75. The mouse follows
			// finger 0.
			half = new Vector2((from + (to - from) * i / steps) / 2f, 0f);
			Vector2 nextA = centre - half, nextB = centre + half;
			Frame(new[] { Touch(nextA, nextA - a, TouchPhase.Moved), Touch(nextB, nextB - b, TouchPhase.Moved, 1) }, new[] { KeyCode.Mouse0 }, nextA);
			a = nextA;
			b = nextB;
		}
		Frame(new[] { Touch(a, Vector2.zero, TouchPhase.Ended), Touch(b, Vector2.zero, TouchPhase.Ended, 1) }, new KeyCode[0], a);
		Frame();
	}

	public static void Key(KeyCode key)
	{
		Frame(new Touch[0], new[] { key }, Input.mousePosition);
		Frame();
	}

	public static GameObject Find(string name)
	{
		// Prefers an active object that has a Collider and falls back to any active object of that
		// name. Returns null when neither exists.
		return Engine.SceneObjects.FirstOrDefault(go => go.activeInHierarchy && go.name == name && go.GetComponent<Collider>() != null)
			?? Engine.SceneObjects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
	}

	// the screen point where the front camera that shows the object hits it first, or null
	public static Vector2? ScreenPoint(GameObject target)
	{
		Collider collider = target.GetComponent<Collider>();
		Vector3 at = target.transform.position;
		BoxCollider box = collider as BoxCollider;
		// The box centre is in local space, so it is turned into a world point.
		if (box != null) at = target.transform.TransformPoint(box.center);
		// Sorting by depth, highest first, tries the camera drawn in front first.
		IEnumerable<Camera> cameras = Engine.SceneObjects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>())
			.Where(c => c != null && c.enabled).OrderByDescending(c => c.depth);
		foreach (Camera cam in cameras)
		{
			Vector3 s = cam.WorldToScreenPoint(at);
			// A z of 0 or less means the point is behind the camera.
			if (s.z <= 0 || !cam.pixelRect.Contains(s)) continue;
			RaycastHit hit;
			// Without a collider the projection is enough. With one, a ray from that pixel, across
			// all layers and up to 1000 units, must hit this very collider first.
			if (collider == null || (Physics.Raycast(cam.ScreenPointToRay(s), out hit, 1000f, ~0) && hit.collider == collider))
				return new Vector2(s.x, s.y);
		}
		return null;
	}

	public static bool Tap(string name)
	{
		GameObject target = Find(name);
		Vector2? p = target == null ? null : ScreenPoint(target);
		if (p == null)
		{
			// Runs no frames when it fails.
			Engine.Output("cannot tap " + name + (target == null ? ": no active object of that name" : ": no camera shows it"));
			return false;
		}
		TapAt(p.Value.x, p.Value.y);
		return true;
	}

	// the loaded level and every active TextMesh
	public static List<string> Show()
	{
		// Gives the level's index and its LevelOrder name.
		List<string> lines = new List<string> { "level " + Application.loadedLevel + " (" + (LevelOrder)Application.loadedLevel + ")" };
		foreach (GameObject go in Engine.SceneObjects)
		{
			TextMesh t = go.GetComponent<TextMesh>();
			if (t != null && go.activeInHierarchy) lines.Add(go.name + ": " + t.text);
		}
		return lines;
	}

	public static void Quit()
	{
		Application.Quit();
		Frame();
	}
}
