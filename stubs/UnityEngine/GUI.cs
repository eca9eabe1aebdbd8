// Stand-in for UnityEngine.GUI, GUIStyle, GUIStyleState, TextAnchor, Event, EventType and Gizmos: nothing is drawn.
// GUI.Label and GUI.DrawTexture(WithTexCoords) record what they would draw during the Repaint pass (text or texture
// name, screen rect with group offsets) so the player can print the last frame; color, depth and groups keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0, MiddleCenter = 4, MiddleRight = 5
	}

	public enum EventType
	{
		Repaint = 7, Layout = 8
	}

	public class Event
	{
		internal Event(EventType t)
		{
			type = t;
		}

		public static Event current { get; internal set; }
		public EventType type { get; set; }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public static class GUI
	{
		public struct Record
		{
			public string Kind;
			public string Text;
			public Rect Rect;

			public override string ToString()
			{
				return Kind + " \"" + Text + "\" " + Rect;
			}
		}

		static List<Record> s_vCurrent = new List<Record>();
		static Record[] s_vLastFrame = new Record[0];
		static readonly Stack<Vector2> s_vGroups = new Stack<Vector2>();

		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }

		// What Label/DrawTexture drew in the last completed frame.
		public static IList<Record> LastFrame { get { return s_vLastFrame; } }

		public static void BeginGroup(Rect position)
		{
			Vector2 vOffset = s_vGroups.Count > 0 ? s_vGroups.Peek() : Vector2.zero;
			s_vGroups.Push(new Vector2(vOffset.x + position.x, vOffset.y + position.y));
		}

		public static void EndGroup()
		{
			if (s_vGroups.Count > 0)
				s_vGroups.Pop();
		}

		public static void Label(Rect position, string text)
		{
			Add("Label", text, position);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			// The style is ignored: only the text and rect are recorded, where Unity would draw
			// with its font, alignment and text color.
			Add("Label", text, position);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null)
				Add("Texture", image.name, position);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			// texCoords is ignored, so the whole texture is recorded rather than the sub-rectangle
			// Unity would draw.
			DrawTexture(position, image);
		}

		static void Add(string strKind, string strText, Rect position)
		{
			if (Event.current != null && Event.current.type != EventType.Repaint)
				return;
			// Group offsets are added, but nothing is clipped to the group's rect as Unity's
			// BeginGroup does.
			if (s_vGroups.Count > 0)
			{
				Vector2 vOffset = s_vGroups.Peek();
				position.x += vOffset.x;
				position.y += vOffset.y;
			}
			Record rRecord = new Record();
			rRecord.Kind = strKind;
			rRecord.Text = strText;
			rRecord.Rect = position;
			s_vCurrent.Add(rRecord);
		}

		internal static void BeginFrame()
		{
			s_vCurrent.Clear();
			s_vGroups.Clear();
		}

		internal static void EndFrame()
		{
			s_vLastFrame = s_vCurrent.ToArray();
			s_vGroups.Clear();
		}

		internal static void ClearRecords()
		{
			s_vCurrent.Clear();
			s_vLastFrame = new Record[0];
			s_vGroups.Clear();
			color = Color.white;
			depth = 0;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
