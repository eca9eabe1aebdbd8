// Stand-in for UnityEngine.Renderer, MeshRenderer, Material, RenderSettings, LightmapData and LightmapSettings:
// nothing is drawn; materials keep their colors (texture offsets and scales are dropped), visibility is a projection
// test against the enabled cameras.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> m_dictColors = new Dictionary<string, Color>();

		public Material()
		{
			color = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			m_dictColors = new Dictionary<string, Color>(source.m_dictColors);
		}

		public Texture mainTexture { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color) { m_dictColors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_dictColors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		/// <summary>
		/// Both setters do nothing here, unlike Unity, which stores the value on the material so
		/// GetTextureOffset and GetTextureScale can read it back.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
		public void SetTextureScale(string propertyName, Vector2 scale) { }
	}

	public class Renderer : Component
	{
		Material[] m_vShared = new Material[0];
		Material[] m_vInstances;

		public bool enabled { get; set; } = true;

		public Material[] sharedMaterials
		{
			get { return (Material[])m_vShared.Clone(); }
			set { m_vShared = value != null ? (Material[])value.Clone() : new Material[0]; m_vInstances = null; }
		}

		public Material sharedMaterial
		{
			get { return m_vShared.Length > 0 ? m_vShared[0] : null; }
			set
			{
				if (m_vShared.Length == 0)
					m_vShared = new Material[1];
				m_vShared[0] = value;
				m_vInstances = null;
			}
		}

		// Per-renderer copies named "<shared name> (Instance)", made on first use.
		public Material[] materials
		{
			get
			{
				if (m_vInstances == null)
				{
					if (m_vShared.Length == 0)
						m_vShared = new Material[] { new Material() { name = "Default" } };
					m_vInstances = new Material[m_vShared.Length];
					for (int i = 0; i < m_vShared.Length; ++i)
					{
						Material rSource = m_vShared[i] ?? new Material() { name = "Default" };
						m_vInstances[i] = new Material(rSource);
						m_vInstances[i].name = rSource.name + " (Instance)";
					}
				}
				return (Material[])m_vInstances.Clone();
			}
			set { sharedMaterials = value; m_vInstances = (Material[])m_vShared.Clone(); }
		}

		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; m_vInstances = (Material[])m_vShared.Clone(); }
		}

		// Enabled, on an active object, and its position inside the view of an enabled camera.
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				foreach (Camera rCamera in Camera.allCameras)
				{
					// Only the transform position is tested, so a renderer whose pivot is
					// off-screen counts as hidden even when part of it is in view, unlike Unity,
					// which tests its bounds.
					Vector3 v = rCamera.WorldToViewportPoint(transform.position);
					if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z >= rCamera.nearClipPlane && v.z <= rCamera.farClipPlane)
						return true;
				}
				return false;
			}
		}

		protected internal override void OnInstantiated()
		{
			base.OnInstantiated();
			m_vShared = (Material[])m_vShared.Clone();
			if (m_vInstances != null)
				m_vInstances = System.Array.ConvertAll(m_vInstances, m => m != null ? new Material(m) : null);
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}
}
