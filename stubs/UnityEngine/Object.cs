// Stand-in for UnityEngine.Object: base of every engine object. Name, instance id, Unity-style null checks
// (a destroyed object compares equal to null), Destroy/Instantiate/DontDestroyOnLoad, FindObjectsOfType.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal static int s_iNextInstanceID;
		internal int m_iInstanceID = ++s_iNextInstanceID;
		internal bool m_bDestroyed;
		internal bool m_bDying;
		string m_strName = "";

		public virtual string name { get { return m_strName; } set { m_strName = value; } }

		public int GetInstanceID() { return m_iInstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return m_iInstanceID; }

		public static implicit operator bool(Object o) { return (object)o != null && !o.m_bDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool bANull = (object)a == null, bBNull = (object)b == null;
			if (bANull && bBNull)
				return true;
			if (bBNull)
				return a.m_bDestroyed;
			if (bANull)
				return b.m_bDestroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { EngineLoop.QueueDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
				go = ((Component)target).gameObject;
			// Here the root of the target's hierarchy is kept across loads. Unity applies
			// DontDestroyOnLoad only to a root object or a component on one, and warns otherwise.
			if (go)
				go.transform.root.gameObject.m_bKeepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject)
				return GameObject.Clone((GameObject)original, null);
			if (original is Component)
				return GameObject.Clone(((Component)original).gameObject, (Component)original);
			Object copy = (Object)original.MemberwiseClone();
			copy.m_iInstanceID = ++s_iNextInstanceID;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> vFound = new List<T>();
			foreach (GameObject go in EngineLoop.s_vObjects)
			{
				if (go.m_bDestroyed || !go.activeInHierarchy)
					continue;
				if (go is T)
					vFound.Add(go as T);
				foreach (Component c in go.m_vComponents)
					if (c is T)
						vFound.Add(c as T);
			}
			return vFound.ToArray();
		}
	}
}
