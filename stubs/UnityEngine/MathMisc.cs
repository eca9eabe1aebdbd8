// Stand-in for UnityEngine.Mathf, Rect, Color, Ray, Plane, Bounds, Random, Keyframe and AnimationCurve.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Mathf
	{
		internal static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
		}
	}

	public struct Rect
	{
		float m_x, m_y, m_w, m_h;

		public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }
		public Rect(Rect source) { m_x = source.m_x; m_y = source.m_y; m_w = source.m_w; m_h = source.m_h; }

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_w; } set { m_w = value; } }
		public float height { get { return m_h; } set { m_h = value; } }
		public float xMin { get { return m_x; } set { float xm = xMax; m_x = value; m_w = xm - value; } }
		public float yMin { get { return m_y; } set { float ym = yMax; m_y = value; m_h = ym - value; } }
		public float xMax { get { return m_x + m_w; } set { m_w = value - m_x; } }
		public float yMax { get { return m_y + m_h; } set { m_h = value - m_y; } }
		public Vector2 center
		{
			get { return new Vector2(m_x + m_w * 0.5f, m_y + m_h * 0.5f); }
			set { m_x = value.x - m_w * 0.5f; m_y = value.y - m_h * 0.5f; }
		}

		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }

		public override string ToString() { return string.Format(Mathf.Invariant, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_w, m_h); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
	}

	public struct Ray
	{
		Vector3 m_vOrigin, m_vDirection;

		public Ray(Vector3 origin, Vector3 direction) { m_vOrigin = origin; m_vDirection = direction.normalized; }

		public Vector3 origin { get { return m_vOrigin; } set { m_vOrigin = value; } }
		public Vector3 direction { get { return m_vDirection; } set { m_vDirection = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_vOrigin + m_vDirection * distance; }
	}

	public struct Plane
	{
		Vector3 m_vNormal;
		float m_fDistance;

		public Plane(Vector3 inNormal, Vector3 inPoint) { m_vNormal = inNormal.normalized; m_fDistance = -Vector3.Dot(m_vNormal, inPoint); }
		public Plane(Vector3 inNormal, float d) { m_vNormal = inNormal.normalized; m_fDistance = d; }

		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_vNormal);
			float ndot = -Vector3.Dot(ray.origin, m_vNormal) - m_fDistance;
			if (Mathf.Approximately(vdot, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}

	public struct Bounds
	{
		Vector3 m_vCenter, m_vExtents;

		public Bounds(Vector3 center, Vector3 size) { m_vCenter = center; m_vExtents = size * 0.5f; }

		public Vector3 center { get { return m_vCenter; } set { m_vCenter = value; } }
		public Vector3 extents { get { return m_vExtents; } set { m_vExtents = value; } }
		public Vector3 min { get { return m_vCenter - m_vExtents; } }
		public Vector3 max { get { return m_vCenter + m_vExtents; } }

		public void SetMinMax(Vector3 min, Vector3 max) { m_vExtents = (max - min) * 0.5f; m_vCenter = min + m_vExtents; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
	}

	public static class Random
	{
		static int s_iSeed;
		/// <summary>
		/// Values for a given seed come from System.Random here, so they differ from the sequence
		/// Unity produces for the same seed. Before any seed is set, the generator starts from seed
		/// 0, whereas Unity picks a seed at startup.
		/// </summary>
		static System.Random s_rGen = new System.Random(0);

		public static int seed
		{
			get { return s_iSeed; }
			set { s_iSeed = value; s_rGen = new System.Random(value); }
		}

		public static float value { get { return (float)(s_rGen.Next(0, 16777217) / 16777216.0); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : s_rGen.Next(min, max); }
	}

	public struct Keyframe
	{
		float m_fValue, m_fInTangent;

		/// <summary>
		/// The time argument is dropped and the key keeps no time, unlike Unity's Keyframe, which
		/// stores it and exposes it.
		/// </summary>
		public Keyframe(float time, float value) { m_fValue = value; m_fInTangent = 0f; }

		public float value { get { return m_fValue; } set { m_fValue = value; } }
		public float inTangent { get { return m_fInTangent; } set { m_fInTangent = value; } }
	}

	public class AnimationCurve
	{
		/// <summary>
		/// The keys are ignored and the curve holds nothing, unlike Unity's AnimationCurve, which
		/// stores them for evaluation.
		/// </summary>
		public AnimationCurve(params Keyframe[] keys) { }
	}
}
