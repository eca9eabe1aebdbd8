// Stand-in for UnityEngine.Component: something attached to a GameObject; forwards lookups to its GameObject.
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
		public T[] GetComponents<T>() where T : Component { return m_rGameObject.GetComponents<T>(); }

		public void SendMessage(string methodName) { m_rGameObject.SendMessage(methodName, null); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}
}
