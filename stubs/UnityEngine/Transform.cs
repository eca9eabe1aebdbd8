// Stand-in for UnityEngine.Transform: local position/rotation/scale in a parent/child hierarchy; world values are
// composed through the parents (point = parent(rotation * (scale * p) + position)); rotations are kept normalized.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 m_vLocalPosition = Vector3.zero;
		internal Quaternion m_qLocalRotation = Quaternion.identity;
		internal Vector3 m_vLocalScale = Vector3.one;
		internal Transform m_rParent;
		internal readonly List<Transform> m_vChildren = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_vLocalPosition; } set { m_vLocalPosition = value; } }
		public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = Quaternion.Normalized(value); } }
		public Vector3 localScale { get { return m_vLocalScale; } set { m_vLocalScale = value; } }

		public Vector3 position
		{
			get { return (object)m_rParent == null ? m_vLocalPosition : m_rParent.TransformPoint(m_vLocalPosition); }
			set { m_vLocalPosition = (object)m_rParent == null ? value : m_rParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_rParent == null ? m_qLocalRotation : m_rParent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = Quaternion.Normalized((object)m_rParent == null ? value : Quaternion.Inverse(m_rParent.rotation) * value); }
		}

		/// <summary>
		/// Here this is a plain product of scales that ignores rotation. Unity derives it from the
		/// world matrix, so a parent scaled (2, 1, 1) with the child turned 90° about z gives (1,
		/// 2, 1) in Unity and (2, 1, 1) here.
		/// </summary>
		public Vector3 lossyScale { get { return (object)m_rParent == null ? m_vLocalScale : Vector3.Scale(m_rParent.lossyScale, m_vLocalScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Unity 4: setting the parent keeps the world pose.
		public Transform parent
		{
			get { return m_rParent; }
			set
			{
				if ((object)value == (object)m_rParent)
					return;
				Vector3 vPos = position, vScale = lossyScale;
				Quaternion qRot = rotation;
				bool bWasActive = gameObject.activeInHierarchy;
				if ((object)m_rParent != null)
					m_rParent.m_vChildren.Remove(this);
				m_rParent = value;
				if ((object)value != null)
					value.m_vChildren.Add(this);
				position = vPos;
				rotation = qRot;
				m_vLocalScale = (object)value == null ? vScale : Divide(vScale, value.lossyScale);
				EngineLoop.ActiveChanged(gameObject, bWasActive);
			}
		}

		public Transform root { get { return (object)m_rParent == null ? this : m_rParent.root; } }
		public int childCount { get { return m_vChildren.Count; } }
		/// <summary>
		/// An index outside 0..childCount-1 throws ArgumentOutOfRangeException from the list, where
		/// Unity throws its own out-of-bounds exception.
		/// </summary>
		public Transform GetChild(int index) { return m_vChildren[index]; }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_qLocalRotation * Vector3.Scale(m_vLocalScale, position) + m_vLocalPosition;
			return (object)m_rParent == null ? p : m_rParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = (object)m_rParent == null ? position : m_rParent.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(m_qLocalRotation) * (p - m_vLocalPosition), m_vLocalScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
	}
}
