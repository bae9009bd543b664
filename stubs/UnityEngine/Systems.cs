// Stand-in for the Unity engine (Unity 4 API): time, input, physics queries, application, screen, logging.
// Everything here is driven by the host through Engine: the clock advances frame by frame, never by the wall clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float scaledTime, realTime, frameDelta;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return scaledTime; } }
		/// <summary>
		/// Always the frame delta set by the host; Unity returns fixedDeltaTime when this is read
		/// inside FixedUpdate.
		/// </summary>
		public static float deltaTime { get { return frameDelta; } }
		public static float realtimeSinceStartup { get { return realTime; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	// what the host set for this frame
	public static class Input
	{
		internal static List<Touch> touchList = new List<Touch>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse;

		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && heldBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// An axis the host never set reads as 0, where Unity throws for an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	// the layer table is the project's: the host names its layers through Engine.SetLayer
	public static class LayerMask
	{
		internal static readonly string[] names = new string[32];
		static LayerMask()
		{
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
		}
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
		public static string LayerToName(int layer) { return names[layer] ?? ""; }
	}

	// rays against the active box and sphere colliders, by layer mask
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(ray, 0f, distance, layerMask, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Cast(ray, 0f, distance, DefaultRaycastLayers, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray, 0f, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Cast(ray, 0f, distance, layerMask, out h); }
		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask) { RaycastHit h; return Cast(ray, radius, distance, layerMask, out h); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(ray, radius, distance, layerMask, out hitInfo); }

		static bool Cast(Ray ray, float radius, float distance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in Engine.All<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				float t = c.Intersect(ray, radius);
				if (t >= 0 && t <= distance && t < best)
				{
					best = t;
					hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
				}
			}
			return (object)hitInfo.collider != null;
		}
	}

	public static class Application
	{
		internal static string dataPath = ".";
		public static string persistentDataPath { get { return dataPath; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static bool isPlaying { get { return true; } }

		// the level is loaded at the end of the frame
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		internal static int w = 1024, h = 768;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Write("Warning: " + message); }
		public static void LogError(object message) { Engine.Error("Error: " + message); }
	}

	// nothing is drawn
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
