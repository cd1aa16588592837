// Stand-in for the Unity engine (UnityEngine): Application, Screen, Time, QualitySettings, Debug, Input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
	}

	public static class Application
	{
		internal static int s_TargetFrameRate = -1;

		public static RuntimePlatform platform
		{
			get { return Engine.platform; }
		}

		public static string persistentDataPath
		{
			get { return Engine.persistentDataPath; }
		}

		public static int targetFrameRate
		{
			get { return s_TargetFrameRate; }
			set { s_TargetFrameRate = value; }
		}

		public static void OpenURL(string url)
		{
			// Unlike Unity, nothing is opened; the URL only becomes an output line.
			Engine.output("OpenURL: " + url);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960×1704 until Engine.setScreenSize changes it, whereas Unity reports the real
		/// window or display size.
		/// </summary>
		internal static int s_Width = 960;
		internal static int s_Height = 1704;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	// Game time: one frame is 1 / targetFrameRate (60 when unset).
	public static class Time
	{
		public static float deltaTime
		{
			// Unlike Unity's measured frame time, this value is fixed, so with targetFrameRate 30
			// every frame is exactly 1/30 s.
			get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	// One line each: line breaks in a message are written as \n.
	public static class Debug
	{
		public static void Log(object message)
		{
			print(string.Empty, message != null ? message.ToString() : "Null");
		}

		public static void LogWarning(object message)
		{
			print("Warning: ", message);
		}

		public static void LogError(object message)
		{
			print("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			string at = string.Empty;
			string trace = exception.StackTrace;
			if(trace != null)
			{
				// Only the first stack trace line is kept, whereas Unity logs the whole trace.
				at = " " + trace.Split('\n')[0].Trim();
			}
			print("Exception: ", exception.GetType().FullName + ": " + exception.Message + at);
		}

		private static void print(string prefix, object message)
		{
			Engine.output(prefix + (message + string.Empty).Replace("\r\n", "\\n").Replace("\n", "\\n"));
		}
	}

	public enum KeyCode
	{
		Escape = 27,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
	}

	// One finger (also seen as the left mouse button) and keys, fed by the host frame by frame.
	public static class Input
	{
		private static bool s_HostPressed;
		private static Vector2 s_HostPosition;
		private static readonly HashSet<KeyCode> s_HostKeys = new HashSet<KeyCode>();

		private static bool s_Pressed;
		private static bool s_WasPressed;
		private static Vector2 s_Position;
		private static Vector2 s_PrevPosition;
		private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		internal static void reset()
		{
			s_HostPressed = s_Pressed = s_WasPressed = false;
			s_HostPosition = s_Position = s_PrevPosition = Vector2.zero;
			s_HostKeys.Clear();
			s_KeysDown.Clear();
		}

		internal static void setPointer(bool pressed, Vector2 position)
		{
			s_HostPressed = pressed;
			s_HostPosition = position;
		}

		internal static void pressKey(KeyCode key)
		{
			s_HostKeys.Add(key);
		}

		internal static void beginFrame()
		{
			s_WasPressed = s_Pressed;
			s_PrevPosition = s_Position;
			s_Pressed = s_HostPressed;
			s_Position = s_HostPosition;
			if(!s_WasPressed)
			{
				s_PrevPosition = s_Position;
			}
			s_KeysDown.Clear();
			s_KeysDown.UnionWith(s_HostKeys);
			s_HostKeys.Clear();
		}

		internal static bool pressed
		{
			get { return s_Pressed; }
		}

		internal static bool wasPressed
		{
			get { return s_WasPressed; }
		}

		internal static Vector2 position
		{
			get { return s_Position; }
		}

		internal static Vector2 frameDelta
		{
			get { return s_Position - s_PrevPosition; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			// Buttons other than 0 always read false, whereas Unity also reports the right and
			// middle buttons.
			return button == 0 && s_Pressed;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Pressed && !s_WasPressed;
		}

		public static Vector3 mousePosition
		{
			get { return new Vector3(s_Position.x, s_Position.y, 0f); }
		}

		// Touching, or lifted during this frame (phase Ended).
		public static int touchCount
		{
			get { return s_Pressed || s_WasPressed ? 1 : 0; }
		}

		public static Touch GetTouch(int index)
		{
			if(index != 0 || touchCount == 0)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			Touch touch = new Touch();
			touch.position = s_Position;
			if(!s_Pressed)
			{
				touch.phase = TouchPhase.Ended;
			}
			else if(!s_WasPressed)
			{
				touch.phase = TouchPhase.Began;
			}
			else
			{
				touch.phase = s_Position != s_PrevPosition ? TouchPhase.Moved : TouchPhase.Stationary;
			}
			return touch;
		}
	}
}
