// Stand-in for Unity's player loop: keeps every GameObject and script, calls the messages (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy...) by name, runs coroutines, applies
// Destroy and scene loads at the end of the frame. The player and the tests drive it: Step/Run, LoadScene, Reset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Builds the objects of the named scene; false if there is no such scene.
		public static Func<string, bool> SceneBuilder;
		// Called after each scene build with the scene name.
		public static Action<string> SceneLoaded;
		public static bool QuitRequested { get; private set; }

		internal static readonly List<GameObject> s_vObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_vScripts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_vCoroutines = new List<Coroutine>();

		static readonly List<Object> s_vDestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> s_vTimedDestroys = new List<KeyValuePair<Object, double>>();
		static List<GameObject> s_vBuilt = new List<GameObject>();
		static int s_iBuilding;
		static bool s_bStartPending, s_bInStep;
		static string s_strPendingLevel;
		static AsyncOperation s_rPendingOperation;

		#region Driving (player and tests)

		// Drops every object (DontDestroyOnLoad ones too, without messages) and restarts time, input and random.
		public static void Reset()
		{
			foreach (GameObject go in s_vObjects)
			{
				go.m_bDestroyed = true;
				foreach (Component c in go.m_vComponents)
					c.m_bDestroyed = true;
			}
			s_vObjects.Clear();
			s_vScripts.Clear();
			s_vCoroutines.Clear();
			s_vDestroyQueue.Clear();
			s_vTimedDestroys.Clear();
			s_vBuilt.Clear();
			s_iBuilding = 0;
			s_bStartPending = s_bInStep = false;
			s_strPendingLevel = null;
			s_rPendingOperation = null;
			QuitRequested = false;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.ResetAll();
			Random.seed = 0;
			GUI.ClearRecords();
			Event.current = null;
		}

		// Destroys every object not kept by DontDestroyOnLoad and builds the named scene at once. While the builder
		// runs, Awake/OnEnable wait; then they run for the new objects in creation order (as a Unity scene load).
		public static void LoadScene(string name)
		{
			foreach (GameObject go in s_vObjects.ToArray())
				if (!go.m_bDestroyed && (object)go.m_rTransform.m_rParent == null && !go.m_bKeepOnLoad)
					DestroyGameObject(go);
			Purge();
			Application.loadedLevelName = name;
			bool bBuilt;
			s_iBuilding++;
			try
			{
				bBuilt = SceneBuilder != null && SceneBuilder(name);
			}
			finally
			{
				s_iBuilding--;
			}
			// When no scene is built, the old objects are already destroyed and loadedLevelName
			// already holds the new name; Unity instead logs its error and keeps the current scene
			// as it was.
			if (!bBuilt)
				Debug.LogError("Level '" + name + "' couldn't be loaded: no such scene.");
			List<GameObject> vBuilt = s_vBuilt;
			s_vBuilt = new List<GameObject>();
			foreach (GameObject go in vBuilt)
			{
				go.m_bPendingWake = false;
				WakeObject(go);
			}
			if (SceneLoaded != null)
				SceneLoaded(name);
		}

		// One frame of 0.02 s.
		public static void Step()
		{
			s_bInStep = true;
			Input.NextFrame();
			Time.BeginFrame();
			RunStarts();
			double dStep = Time.fixedDeltaTime;
			while (dStep > 0 && Time.s_dFixedTime + dStep <= Time.s_dTime + 1e-7)
			{
				Time.s_dFixedTime += dStep;
				Time.s_bInFixed = true;
				RunStarts();
				CallAll("FixedUpdate");
				Time.s_bInFixed = false;
			}
			RunStarts();
			CallAll("Update");
			// Resume never looks at the yielded value, so every ready coroutine advances one step
			// per frame here, after Update; Unity instead waits for WaitForSeconds,
			// WaitForEndOfFrame or a nested coroutine before resuming.
			foreach (Coroutine co in s_vCoroutines.ToArray())
				if (co.Ready)
					co.Resume();
			RunStarts();
			CallAll("LateUpdate");
			RunStarts();
			// Only a Layout and a Repaint pass run, one of each per frame; Unity also sends mouse
			// and keyboard events to OnGUI, which never happens here.
			GUIPass(EventType.Layout);
			GUIPass(EventType.Repaint);
			Event.current = null;
			s_vCoroutines.RemoveAll(co => co.m_bDone);
			s_bInStep = false;
			EndOfFrame();
		}

		// Steps until the given real (unscaled) time has passed or the game quit.
		public static void Run(float seconds)
		{
			double dEnd = Time.s_dRealtime + seconds - 1e-6;
			while (!QuitRequested && Time.s_dRealtime < dEnd)
				Step();
		}

		public static void SetApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

		public static void SetApplicationFocus(bool focused) { SendToAll("OnApplicationFocus", focused); }

		#endregion

		#region Objects and lifecycle

		internal static void Register(GameObject go)
		{
			s_vObjects.Add(go);
			if (s_iBuilding > 0)
				MarkBuilt(go);
		}

		static void MarkBuilt(GameObject go)
		{
			if (go.m_bPendingWake)
				return;
			go.m_bPendingWake = true;
			s_vBuilt.Add(go);
		}

		internal static void Added(GameObject go, Component c)
		{
			if (s_iBuilding > 0)
				MarkBuilt(go);
			else if (c is MonoBehaviour)
				WakeUp((MonoBehaviour)c);
		}

		static void WakeUp(MonoBehaviour mb)
		{
			if (s_iBuilding > 0 || mb.m_bDestroyed || !mb.gameObject.activeInHierarchy)
				return;
			if (!mb.m_bAwoken)
			{
				mb.m_bAwoken = true;
				Send(mb, "Awake", null);
			}
			if (mb.m_bEnabled && !mb.m_bRunning && !mb.m_bDestroyed && mb.gameObject.activeInHierarchy)
				Enable(mb);
		}

		static void WakeObject(GameObject go)
		{
			foreach (Component c in go.m_vComponents.ToArray())
				if (c is MonoBehaviour)
					WakeUp((MonoBehaviour)c);
		}

		internal static void Enable(MonoBehaviour mb)
		{
			mb.m_bRunning = true;
			if (!mb.m_bStarted)
				s_bStartPending = true;
			Send(mb, "OnEnable", null);
		}

		internal static void Disable(MonoBehaviour mb)
		{
			mb.m_bRunning = false;
			Send(mb, "OnDisable", null);
		}

		// Awake/OnEnable for the active part of the hierarchy under go.
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			WakeObject(go);
			foreach (Transform t in go.m_rTransform.m_vChildren.ToArray())
				Activate(t.m_rGameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_vComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.m_bRunning)
				{
					StopCoroutines(mb);
					Disable(mb);
				}
			}
			foreach (Transform t in go.m_rTransform.m_vChildren.ToArray())
				Deactivate(t.m_rGameObject);
		}

		internal static void ActiveChanged(GameObject go, bool bWasActive)
		{
			bool bNow = go.activeInHierarchy;
			if (bNow == bWasActive)
				return;
			if (bNow)
				Activate(go);
			else
				Deactivate(go);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_vCoroutines)
				if (co.m_rOwner == (object)mb)
					co.m_bDone = true;
		}

		internal static void QueueDestroy(Object o, float fDelay)
		{
			if (!o)
				return;
			if (fDelay > 0f)
				s_vTimedDestroys.Add(new KeyValuePair<Object, double>(o, Time.Now + fDelay));
			else
				s_vDestroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o || o.m_bDying)
				return;
			if (o is GameObject)
				DestroyGameObject((GameObject)o);
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component)
				DestroyComponent((Component)o);
			else
				o.m_bDestroyed = true;
			Purge();
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> vAll = new List<GameObject>();
			CollectTree(go, vAll);
			foreach (GameObject g in vAll)
				g.m_bDying = true;
			foreach (GameObject g in vAll)
				foreach (Component c in g.m_vComponents.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_bRunning)
						Disable((MonoBehaviour)c);
			foreach (GameObject g in vAll)
				foreach (Component c in g.m_vComponents.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_bAwoken)
						Send((MonoBehaviour)c, "OnDestroy", null);
			Transform rParent = go.m_rTransform.m_rParent;
			if ((object)rParent != null)
				rParent.m_vChildren.Remove(go.m_rTransform);
			foreach (GameObject g in vAll)
			{
				g.m_bDestroyed = true;
				foreach (Component c in g.m_vComponents)
					Dispose(c);
			}
		}

		static void CollectTree(GameObject go, List<GameObject> vAll)
		{
			vAll.Add(go);
			foreach (Transform t in go.m_rTransform.m_vChildren)
				CollectTree(t.m_rGameObject, vAll);
		}

		static void DestroyComponent(Component c)
		{
			c.m_bDying = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.m_bRunning)
					Disable(mb);
				if (mb.m_bAwoken)
					Send(mb, "OnDestroy", null);
			}
			c.gameObject.m_vComponents.Remove(c);
			Dispose(c);
		}

		static void Dispose(Component c)
		{
			c.m_bDestroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				mb.m_bRunning = false;
				StopCoroutines(mb);
			}
		}

		static void Purge()
		{
			s_vObjects.RemoveAll(go => go.m_bDestroyed);
			s_vScripts.RemoveAll(mb => mb.m_bDestroyed);
		}

		#endregion

		#region Frame parts

		static void RunStarts()
		{
			while (s_bStartPending)
			{
				s_bStartPending = false;
				foreach (MonoBehaviour mb in s_vScripts.ToArray())
				{
					if (mb.m_bStarted || !mb.m_bRunning)
						continue;
					mb.m_bStarted = true;
					MethodInfo m = FindMessage(mb.GetType(), "Start");
					if (m != null)
						Invoke(mb, m, null);
				}
			}
		}

		// A behaviour enabled during a pass (by another one's call) gets the message from the next pass on.
		static void CallAll(string strMessage)
		{
			foreach (MonoBehaviour mb in s_vScripts.FindAll(mb => mb.m_bStarted && mb.m_bRunning))
				if (mb.m_bRunning)
					Send(mb, strMessage, null);
		}

		static void GUIPass(EventType eType)
		{
			Event.current = new Event(eType);
			GUI.BeginFrame();
			CallAll("OnGUI");
			GUI.EndFrame();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, double> pair in s_vTimedDestroys.ToArray())
				if (pair.Value <= Time.s_dTime + 1e-5)
				{
					s_vTimedDestroys.Remove(pair);
					s_vDestroyQueue.Add(pair.Key);
				}
			while (s_vDestroyQueue.Count > 0)
			{
				Object[] a = s_vDestroyQueue.ToArray();
				s_vDestroyQueue.Clear();
				foreach (Object o in a)
					DestroyNow(o);
			}
			if (s_strPendingLevel == null)
				return;
			AsyncOperation op = s_rPendingOperation;
			// An async load spends one end of frame at progress 0.9 and loads only at a later one;
			// it then builds the whole scene in a single LoadScene call rather than in the
			// background as Unity does.
			if (op != null && !op.m_bStarted)
			{
				op.m_bStarted = true;
				op.progress = 0.9f;
				return;
			}
			if (op != null && !op.allowSceneActivation)
				return;
			string strLevel = s_strPendingLevel;
			s_strPendingLevel = null;
			s_rPendingOperation = null;
			LoadScene(strLevel);
			if (op != null)
			{
				op.progress = 1f;
				op.isDone = true;
			}
		}

		internal static void RequestLoad(string strName, AsyncOperation op)
		{
			s_strPendingLevel = strName;
			s_rPendingOperation = op;
		}

		// OnApplicationQuit, then every object is destroyed (at the end of the frame, or at once outside one).
		internal static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			QuitRequested = true;
			s_strPendingLevel = null;
			foreach (GameObject go in s_vObjects.ToArray())
				if ((object)go.m_rTransform.m_rParent == null)
					s_vDestroyQueue.Add(go);
			if (!s_bInStep)
				EndOfFrame();
		}

		static void SendToAll(string strMessage, object arg)
		{
			foreach (MonoBehaviour mb in s_vScripts.ToArray())
				if (mb.m_bAwoken && !mb.m_bDestroyed && mb.gameObject.activeInHierarchy)
					Send(mb, strMessage, arg);
		}

		#endregion

		#region Messages

		static readonly Dictionary<(Type, string), MethodInfo> s_dictMessages = new Dictionary<(Type, string), MethodInfo>();

		// The method of that name (public or not, with at most one parameter) on the script's type or its bases.
		internal static MethodInfo FindMessage(Type type, string strName)
		{
			(Type, string) key = (type, strName);
			MethodInfo rFound;
			if (s_dictMessages.TryGetValue(key, out rFound))
				return rFound;
			for (Type k = type; rFound == null && k != typeof(MonoBehaviour) && k != null; k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == strName && m.GetParameters().Length <= 1)
					{
						rFound = m;
						break;
					}
			s_dictMessages[key] = rFound;
			return rFound;
		}

		// Calls the message if the script has it; false if it has not.
		internal static bool Send(MonoBehaviour mb, string strMessage, object arg)
		{
			MethodInfo m = FindMessage(mb.GetType(), strMessage);
			if (m == null)
				return false;
			Invoke(mb, m, arg);
			return true;
		}

		// An exception thrown by the script is logged and the loop goes on.
		static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
		}

		#endregion
	}
}
