// Stand-in for the Unity engine's device side (UnityEngine): time, screen, input, application,
// prefs, log, cameras, sound sources and colliders. Nothing is drawn or heard; the host sets the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One frame is a fixed step.
	public static class Time
	{
		public static float deltaTime = 0.02f;
		internal static int frameCount;

		internal static float time
		{
			get { return frameCount * deltaTime; }
		}
	}

	public static class Screen
	{
		public static int width = 600, height = 1000;
	}

	public enum RuntimePlatform
	{
		OSXEditor, WindowsEditor, Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;

		// The scene of that name is built at the frame's end.
		public static void LoadLevel(string name)
		{
			Scene.pending = name;
		}

		public static void Quit()
		{
			Scene.Broadcast("OnApplicationQuit");
			Scene.quit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	// Kept in memory for the program's run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static bool HasKey(string key)
		{
			return prefs.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			string value;
			return prefs.TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum KeyCode
	{
		Space, Escape
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		static List<Touch> fingers = new List<Touch>();

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		// True only on the frame the key goes down.
		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key) && !lastKeys.Contains(key);
		}

		public static Touch[] touches
		{
			get { return fingers.ToArray(); }
		}

		public static int touchCount
		{
			get { return fingers.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return fingers[index];
		}

		// For the host: a finger goes down at a point, moves by a delta or lifts; the phase lasts a frame.
		public static void Finger(int id, TouchPhase phase, Vector2 point)
		{
			int i = fingers.FindIndex(t => t.fingerId == id);
			Touch touch = i < 0 ? new Touch { fingerId = id, position = point } : fingers[i];
			touch.phase = phase;
			if (phase == TouchPhase.Moved)
			{
				touch.position += point;
				touch.deltaPosition = point;
			}
			if (i < 0)
				fingers.Add(touch);
			else
				fingers[i] = touch;
		}

		internal static void Advance()
		{
			lastKeys = new HashSet<KeyCode>(keys);
			fingers.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < fingers.Count; i++)
				fingers[i] = new Touch { fingerId = fingers[i].fingerId, phase = TouchPhase.Stationary, position = fingers[i].position };
		}

		internal static void Reset()
		{
			axes.Clear();
			keys.Clear();
			lastKeys.Clear();
			fingers.Clear();
		}
	}

	// An orthographic camera; rect is the part of the screen it covers.
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.camera;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in Scene.objects)
				{
					Camera c = go.camera;
					if (c != null && c.enabled && go.activeInHierarchy)
						cameras.Add(c);
				}
				return cameras.ToArray();
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			Vector3 p = point - transform.position;
			return new Vector3(rect.x * Screen.width + (p.x * h / (2 * orthographicSize * w) + 0.5f) * w,
				rect.y * Screen.height + (p.y / (2 * orthographicSize) + 0.5f) * h, p.z);
		}

		internal override string State()
		{
			return "rect " + rect;
		}
	}

	// A flag only: nothing is heard.
	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		internal override string State()
		{
			return isPlaying ? "playing" : null;
		}
	}

	// A sphere; Scene.Step sends OnTriggerEnter when two start to overlap.
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
	}

	public class CharacterController : Collider
	{
		public void Move(Vector3 motion)
		{
			transform.position += motion;
		}
	}
}
