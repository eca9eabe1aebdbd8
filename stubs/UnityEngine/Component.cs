// Stand-in for UnityEngine.Component: something attached to a GameObject; forwards lookups to its GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_rGameObject;

		public GameObject gameObject { get { return m_rGameObject; } }
		public Transform transform { get { return m_rGameObject.m_rTransform; } }
		public string tag { get { return m_rGameObject.tag; } set { m_rGameObject.tag = value; } }
		public override string name { get { return m_rGameObject.name; } set { m_rGameObject.name = value; } }

		// Called by Instantiate on each copied component after its fields were copied.
		protected internal virtual void OnInstantiated() { }

		public T GetComponent<T>() where T : Component { return m_rGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_rGameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_rGameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_rGameObject.GetComponents<T>(); }

		public void SendMessage(string methodName) { m_rGameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { m_rGameObject.SendMessage(methodName, value); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
