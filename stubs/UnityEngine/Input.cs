// Stand-in for UnityEngine.Input (+ Touch, KeyCode): state fed by the player through the Set/Press
// methods; EngineLoop calls NextFrame at the start of each frame to take the new state and compute down/up edges.
// A mouse platform: no touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		internal int m_iFingerId;
		internal Vector2 m_vPosition;

		public int fingerId { get { return m_iFingerId; } }
		public Vector2 position { get { return m_vPosition; } }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static Vector3 s_vMousePosition;
		static readonly bool[] s_abMouseFed = new bool[3], s_abMouse = new bool[3];
		static readonly HashSet<KeyCode> s_setPressed = new HashSet<KeyCode>(), s_setHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_setKeys = new HashSet<KeyCode>(), s_setKeysPrev = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_dictAxes = new Dictionary<string, float>();
		static readonly Touch[] s_aNoTouches = new Touch[0];

		public static Vector3 mousePosition { get { return s_vMousePosition; } }
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { return s_aNoTouches[index]; }

		public static bool GetMouseButton(int button) { return s_abMouse[button]; }

		public static bool GetKey(KeyCode key) { return s_setKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_setKeys.Contains(key) && !s_setKeysPrev.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_setKeys.Contains(key) && s_setKeysPrev.Contains(key); }

		public static float GetAxis(string axisName)
		{
			float f;
			return s_dictAxes.TryGetValue(axisName, out f) ? f : 0f;
		}

		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		#region Feed (player and tests)

		public static void SetMousePosition(Vector3 position) { s_vMousePosition = position; }

		// Held from the next frame on until set up again.
		public static void SetMouseButton(int button, bool down) { s_abMouseFed[button] = down; }

		// Down (and held) in the next frame, up in the frame after.
		public static void PressKey(KeyCode key) { s_setPressed.Add(key); }

		// Held from the next frame on until set up again.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				s_setHeld.Add(key);
			else
				s_setHeld.Remove(key);
		}

		// Kept until set again.
		public static void SetAxis(string axisName, float value) { s_dictAxes[axisName] = value; }

		public static void ResetAll()
		{
			s_vMousePosition = Vector3.zero;
			for (int i = 0; i < 3; i++)
				s_abMouseFed[i] = s_abMouse[i] = false;
			s_setPressed.Clear();
			s_setHeld.Clear();
			s_setKeys.Clear();
			s_setKeysPrev.Clear();
			s_dictAxes.Clear();
		}

		#endregion

		internal static void NextFrame()
		{
			HashSet<KeyCode> setOld = s_setKeysPrev;
			s_setKeysPrev = s_setKeys;
			s_setKeys = setOld;
			s_setKeys.Clear();
			s_setKeys.UnionWith(s_setPressed);
			s_setKeys.UnionWith(s_setHeld);
			s_setPressed.Clear();
			for (int i = 0; i < 3; i++)
			{
				s_abMouse[i] = s_abMouseFed[i];
			}
		}
	}
}
