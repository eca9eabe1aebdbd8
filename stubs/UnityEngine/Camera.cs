// Stand-in for UnityEngine.Camera: orthographic and perspective projection from the transform's position and rotation,
// the viewport rect on the screen (Screen.width/height), orthographicSize and vertical fieldOfView. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		Rect m_rect = new Rect(0f, 0f, 1f, 1f);

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;

		// Normalized viewport rect, clamped to the screen like Unity does.
		public Rect rect
		{
			get { return m_rect; }
			set
			{
				float fXMin = Mathf.Clamp01(value.xMin), fYMin = Mathf.Clamp01(value.yMin);
				m_rect = new Rect(fXMin, fYMin, Mathf.Clamp01(value.xMax) - fXMin, Mathf.Clamp01(value.yMax) - fYMin);
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(m_rect.x * Screen.width, m_rect.y * Screen.height, m_rect.width * Screen.width, m_rect.height * Screen.height); }
		}

		public float aspect
		{
			get
			{
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
		}

		public static Camera main
		{
			get
			{
				foreach (Camera rCamera in allCameras)
					if (rCamera.gameObject.tag == "MainCamera")
						return rCamera;
				return null;
			}
		}

		public static Camera current
		{
			get
			{
				Camera rMain = main;
				if (rMain != null)
					return rMain;
				Camera[] vAll = allCameras;
				return vAll.Length > 0 ? vAll[0] : null;
			}
		}

		// Enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> vCameras = new List<Camera>();
				foreach (Camera rCamera in Object.FindObjectsOfType<Camera>())
					if (rCamera.enabled)
						vCameras.Add(rCamera);
				return vCameras.ToArray();
			}
		}

		// Half extents of the view at distance fDepth along forward.
		Vector2 HalfSize(float fDepth)
		{
			float fHalfH = orthographic ? orthographicSize : fDepth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(fHalfH * aspect, fHalfH);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 vLocal = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 vHalf = HalfSize(vLocal.z);
			return new Vector3(0.5f + 0.5f * vLocal.x / vHalf.x, 0.5f + 0.5f * vLocal.y / vHalf.y, vLocal.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 vHalf = HalfSize(position.z);
			Vector3 vLocal = new Vector3((position.x - 0.5f) * 2f * vHalf.x, (position.y - 0.5f) * 2f * vHalf.y, position.z);
			return transform.position + transform.rotation * vLocal;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		// The ray starts on the near plane: along forward for orthographic, from the camera position for perspective.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 vNear = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(vNear, orthographic ? transform.forward : vNear - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
