// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components, Find (active objects only),
// SendMessage and the Instantiate deep copy (children and components, references remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_vComponents = new List<Component>();
		internal Transform m_rTransform;
		internal bool m_bActiveSelf = true;
		internal bool m_bKeepOnLoad;
		internal bool m_bPendingWake;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_rTransform = new Transform();
			Attach(m_rTransform);
			EngineLoop.Register(this);
		}

		public Transform transform { get { return m_rTransform; } }

		public bool activeSelf { get { return m_bActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_bActiveSelf || m_bDestroyed)
					return false;
				Transform rParent = m_rTransform.m_rParent;
				return (object)rParent == null || rParent.m_rGameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value)
				return;
			bool bWas = activeInHierarchy;
			m_bActiveSelf = value;
			EngineLoop.ActiveChanged(this, bWas);
		}

		void Attach(Component c)
		{
			c.m_rGameObject = this;
			m_vComponents.Add(c);
			if (c is MonoBehaviour)
				EngineLoop.s_vScripts.Add((MonoBehaviour)c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			EngineLoop.Added(this, c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_vComponents)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> v = new List<T>();
			foreach (Component c in m_vComponents)
				if (c is T)
					v.Add((T)c);
			return v.ToArray();
		}

		public static GameObject Find(string name)
		{
			string[] aParts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.s_vObjects)
			{
				if (go.m_bDestroyed || go.name != aParts[0] || !go.activeInHierarchy)
					continue;
				if (name.StartsWith("/") && (object)go.m_rTransform.m_rParent != null)
					continue;
				Transform t = go.m_rTransform;
				for (int i = 1; (object)t != null && i < aParts.Length; i++)
				{
					Transform rNext = null;
					foreach (Transform c in t.m_vChildren)
						if (c.name == aParts[i] && c.m_rGameObject.activeInHierarchy)
						{
							rNext = c;
							break;
						}
					t = rNext;
				}
				if ((object)t != null)
					return t.m_rGameObject;
			}
			return null;
		}

		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			if (!Deliver(methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		bool Deliver(string strMethod, object value)
		{
			bool bFound = false;
			foreach (Component c in m_vComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.m_bDestroyed && EngineLoop.Send(mb, strMethod, value))
					bFound = true;
			}
			return bFound;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		#region Instantiate

		// Copies the hierarchy of rOriginal; returns the copy of rWanted (or of the root when rWanted is null).
		internal static Object Clone(GameObject rOriginal, Component rWanted)
		{
			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			GameObject rRoot = CopyTree(rOriginal, null, map);
			rRoot.name = rOriginal.name + "(Clone)";
			Transform rSrc = rOriginal.m_rTransform, rDst = rRoot.m_rTransform;
			rDst.m_vLocalPosition = rSrc.position;
			rDst.m_qLocalRotation = rSrc.rotation;
			rDst.m_vLocalScale = rSrc.lossyScale;
			List<Component> vCopies = new List<Component>();
			foreach (KeyValuePair<object, Object> pair in map)
			{
				Component rFrom = pair.Key as Component;
				if (rFrom == null || rFrom is Transform)
					continue;
				Component rTo = (Component)pair.Value;
				CopyFields(rFrom, rTo, map);
				if (rFrom is Behaviour)
					((Behaviour)rTo).m_bEnabled = ((Behaviour)rFrom).m_bEnabled;
				vCopies.Add(rTo);
			}
			foreach (Component c in vCopies)
				c.OnInstantiated();
			EngineLoop.Activate(rRoot);
			return (object)rWanted == null ? rRoot : map[rWanted];
		}

		static GameObject CopyTree(GameObject rSrc, Transform rParent, Dictionary<object, Object> map)
		{
			GameObject go = new GameObject(rSrc.name);
			go.tag = rSrc.tag;
			go.layer = rSrc.layer;
			go.m_bActiveSelf = rSrc.m_bActiveSelf;
			map[rSrc] = go;
			map[rSrc.m_rTransform] = go.m_rTransform;
			Transform t = go.m_rTransform;
			t.m_vLocalPosition = rSrc.m_rTransform.m_vLocalPosition;
			t.m_qLocalRotation = rSrc.m_rTransform.m_qLocalRotation;
			t.m_vLocalScale = rSrc.m_rTransform.m_vLocalScale;
			if ((object)rParent != null)
			{
				t.m_rParent = rParent;
				rParent.m_vChildren.Add(t);
			}
			foreach (Component c in rSrc.m_vComponents)
			{
				if (c is Transform)
					continue;
				Component rCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(rCopy);
				map[c] = rCopy;
			}
			foreach (Transform rChild in rSrc.m_rTransform.m_vChildren)
				CopyTree(rChild.m_rGameObject, t, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_dictFields = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] a;
			if (!s_dictFields.TryGetValue(type, out a))
			{
				List<FieldInfo> v = new List<FieldInfo>();
				for (Type k = type; k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
					v.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				s_dictFields[type] = a = v.ToArray();
			}
			return a;
		}

		// Values, strings and engine objects are copied (objects of the copied hierarchy remapped); arrays and
		// System.Collections.Generic collections are copied one level deep; other references keep the copy's own
		// constructed instance when it has one (as Unity's constructor would), else the original's is shared.
		static void CopyFields(Component rFrom, Component rTo, Dictionary<object, Object> map)
		{
			// Every instance field declared between the script's type and MonoBehaviour, Behaviour
			// or Component is copied, private, non-serialized and dictionary fields included;
			// Unity's Instantiate copies only serialized fields and leaves the others at the
			// copy's constructor values.
			foreach (FieldInfo f in FieldsOf(rFrom.GetType()))
			{
				object v = f.GetValue(rFrom);
				if (v == null)
					continue;
				if (f.FieldType.IsValueType || v is string)
					f.SetValue(rTo, v);
				else if (v is Object)
					f.SetValue(rTo, Remap(v, map));
				else if (v is Array)
				{
					// Array elements are copied one level only, so a plain class instance in an
					// array is shared with the original, where Unity would give the copy its own
					// instance of a serializable class.
					Array a = (Array)((Array)v).Clone();
					if (a is Object[])
						for (int i = 0; i < a.Length; i++)
							a.SetValue(Remap(a.GetValue(i), map), i);
					f.SetValue(rTo, a);
				}
				else
				{
					object rCollection = CopyCollection(v, map);
					if (rCollection != null)
						f.SetValue(rTo, rCollection);
					else if (f.GetValue(rTo) == null)
						f.SetValue(rTo, v);
				}
			}
		}

		static object Remap(object v, Dictionary<object, Object> map)
		{
			Object o;
			return v != null && map.TryGetValue(v, out o) ? o : v;
		}

		static object CopyCollection(object v, Dictionary<object, Object> map)
		{
			Type t = v.GetType();
			if (!t.IsGenericType || t.Namespace != "System.Collections.Generic")
				return null;
			if (v is IList)
			{
				IList vDst = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					vDst.Add(Remap(e, map));
				return vDst;
			}
			if (v is IDictionary)
			{
				IDictionary dictDst = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v)
					dictDst[e.Key] = Remap(e.Value, map);
				return dictDst;
			}
			Type[] aArgs = t.GetGenericArguments();
			ConstructorInfo rCtor = aArgs.Length == 1 ? t.GetConstructor(new Type[] { typeof(IEnumerable<>).MakeGenericType(aArgs) }) : null;
			return rCtor != null ? rCtor.Invoke(new object[] { v }) : null;
		}

		#endregion
	}
}
