using System;
using System.Collections.Generic;
using System.Timers;

using UnityEngine;

//! Gestisce le informazioni del pointer, independentemente dal device (mouse, finger o stylus) e le informazioni sulle gesture (pinch, spread, drag)
public class CM_PointerInfo
{
	public enum PointerSource
	{
		SOURCE_NONE = -1,
		SOURCE_FINGER = 0,
		SOURCE_STYLUS = 1
	} //! Tipo di sorgente input

	// Indice del dito
	public int m_iFingerIndex = -1;
	
	// Sorgente
	public PointerSource m_eSource = PointerSource.SOURCE_NONE;
	
	// Posizione in coordinate di schermo (0-960 x 0-640)
	public Vector3 m_vPosition = Vector3.zero;
}

//! Gestisce gli input dell'utente ritornando informazioni filtrate in base al tipo di device e di gesture
public class CM_InputManager
{
	//! Nomi delle gesture riconosciute
	public enum GestureName
	{
		GESTURE_NONE = -1,
		GESTURE_PINCH = 0,
		GESTURE_SPREAD = 1,
		GESTURE_SCROLL = 2
	};
	
	//! Stati possibili dei tasti del gamepad
	public enum GPButtonStateName
	{
		GBS_NONE = -1,
		GBS_IDLE = 0,
		GBS_PRESSED = 1,
		GBS_HOLD = 2,
		GBS_RELEASED = 3,
		GBS_PROCESSED = 4
	};
	
	public enum GPButtonName
	{
		GB_NONE = -1,
		GB_DRAW = 0,
		GB_TRACE = 1,
		GB_PLAYSTOP = 2,
		GB_CAMERA = 3,
		GB_FASTFORWARD = 4,
		GB_PAUSE = 5,
		GB_SELECT = 6,
		GB_BACK = 7,
		GB_LEFT = 8,
		GB_RIGHT = 9,
		GB_COUNT = 10
	};

	//! Struttura per contenere le informazioni delle gesture
	public struct GestureInfo
	{
		public GestureName m_eGestureName;
		public Vector3 m_vGesturePosition;
	}
	
	// Dita che sto tracciando
	private static int[] m_vTouchIndex = new int[2]{-1, -1};
	
	// Pinch threshold
	private static float m_fPinchSpreadDistance = 50.0f;
	
	// Distanza tra le due dita all'inizio del gesture
	private static float m_fStartDistance = 0.0f;
	

	// Struttura dello stato di un tasto del gamepad
	private class GamepadButtonState
	{
		private string m_strButtonName;
		private bool m_bPreviousButtonState;
		private bool m_bCurrentButtonState;
		public bool m_bProcessed;

		// Ctor
        public GamepadButtonState( string strButtonName )
		{
			m_strButtonName = strButtonName;
		}
		
		public GPButtonStateName GetButtonState()
		{
			GPButtonStateName eState = GPButtonStateName.GBS_NONE;
			
			// Stato
			if (m_bPreviousButtonState == false && m_bCurrentButtonState == false)
			{
				eState = GPButtonStateName.GBS_IDLE;
			}
			else if (m_bPreviousButtonState == false && m_bCurrentButtonState == true)
			{
				eState = GPButtonStateName.GBS_PRESSED;
			}
			else if (m_bPreviousButtonState == true && m_bCurrentButtonState == true)
			{
				eState = GPButtonStateName.GBS_HOLD;
			}
			else if (m_bPreviousButtonState == true && m_bCurrentButtonState == false)
			{
				eState = GPButtonStateName.GBS_RELEASED;
			}
			if (m_bProcessed)
			{
				eState = GPButtonStateName.GBS_PROCESSED;
			}

			return eState;
		}
		
		public void Update()
		{
			// Salvo lo stato corrente
			m_bPreviousButtonState = m_bCurrentButtonState;
			m_bProcessed = false;
			
			// Prefisso
			String strPrefix = Application.platform == RuntimePlatform.Android ? "Android_" : "Win32_";
			
			m_bCurrentButtonState = Time.timeScale > 0
				? Input.GetAxis(strPrefix + m_strButtonName) != 0
				: Input.GetAxisRaw(strPrefix + m_strButtonName) != 0;
		}
	};

	// Gamepad pointer position
	private static float m_fPreviousTimestamp = 0;
	private static Vector3 m_vGamepadPointerPos = Vector3.zero;
	private static float m_fGamepadPointerSpeed = 500f;
	private static float m_fGamepadPointerSpeedRatio = 1.0f;
	private static float m_fGamepadPointerDrawSpeed = 0.4f;
	private static float m_fGamepadTriggerValue = 0.0f;
	private static float m_fGamepadTriggerSpeed = 0.4f;
	
	private static string[] m_strLeftStickNames = { "LeftStick_X", "LeftStick_Y" };
	private static string m_strTriggerName = "Triggers";
	
	private static Dictionary<GPButtonName, GamepadButtonState> m_sDictButtonStates = new Dictionary<GPButtonName, GamepadButtonState>
	{
		{ GPButtonName.GB_DRAW,			new GamepadButtonState("A") },
		{ GPButtonName.GB_TRACE,		new GamepadButtonState("B") },
		{ GPButtonName.GB_PLAYSTOP,		new GamepadButtonState("Y") },
		{ GPButtonName.GB_CAMERA,		new GamepadButtonState("LeftBump") },
		{ GPButtonName.GB_FASTFORWARD,	new GamepadButtonState("RightBump") },
		{ GPButtonName.GB_PAUSE,		new GamepadButtonState("Start") },
		{ GPButtonName.GB_SELECT,		new GamepadButtonState("A") },
		{ GPButtonName.GB_BACK,			new GamepadButtonState("B") },
		{ GPButtonName.GB_LEFT,			new GamepadButtonState("LeftBump") },
		{ GPButtonName.GB_RIGHT,		new GamepadButtonState("RightBump") }
	};
	
	
	// Device di interazione che verrà utilizzato
	public static CM_Utils.PlatformFamily ActiveDevice
	{
		get
		{
			CM_Utils.PlatformFamily ePlatform = CM_GameConfig.Instance().PlatformFamily;
		
			if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_GAMEPAD)
			{
				ePlatform = CM_Utils.PlatformFamily.FAMILY_GAMEPAD;
				
				if (GetTouchesCountFromType(CM_Utils.PlatformFamily.FAMILY_TOUCH) > 0)
				{
					ePlatform = CM_Utils.PlatformFamily.FAMILY_TOUCH;
				}
				else if (GetTouchesCountFromType(CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD) > 0)
				{
					ePlatform = CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD;
				}
			}
			
			return ePlatform;
		}
	}
	
	// Ritorna il numero di tocchi dello schermo
	private static int TouchesCount	{ get { return GetTouchesCountFromType(ActiveDevice); } }
		
	// Check if the left mouse button/thumbs have been tapped/held/released. This function can also check for touch contacts
	public static bool IsTouching
	{
		get
		{
			return TouchesCount > 0;
		}
	}
	
	// Coordinate del pointer
	public static Vector3 PointerPosition
	{
		get
		{
			Vector3 vPointerPosition = Vector3.zero;
			
			// Recupero le informazioni sugli input
			CM_PointerInfo[] vInputInfo = GetPointers();
			
			// Calcolo il numero di input effettivi
			if (vInputInfo != null && vInputInfo.Length > 0)
			{
				// Recupero le informazioni
				vPointerPosition = vInputInfo[0].m_vPosition;
			}
			
			return vPointerPosition;
		}
	}
	
	public static Vector2 PointerPosition_v2
	{
		get
		{
			return new Vector2(PointerPosition.x, CM_Utils.ScreenHeight - PointerPosition.y);
		}
	}
	
	// Ritorna se il joypad sinistro si sta muovendo
	public static bool IsLeftStickMoving
	{
		get
		{
			// Prefisso
			String strPrefix = Application.platform == RuntimePlatform.Android ? "Android_" : "Win32_";
		
			return Input.GetAxis(strPrefix + m_strLeftStickNames[0]) != 0 || Input.GetAxis(strPrefix + m_strLeftStickNames[1]) != 0;
		}
	}
	
	// Ritorna se i trigger si sta muovendo
	public static bool IsTriggerMoving
	{
		get
		{
			// Prefisso
			String strPrefix = Application.platform == RuntimePlatform.Android ? "Android_" : "Win32_";
		
			return Input.GetAxis(strPrefix + m_strTriggerName) != 0;
		}
	}
	
	// Ritorna lo stato dei trigger
	public static float GamepadTriggerValue {
		get
		{
			float fGamepadTriggerValue = 0f;
			if (!IsLeftStickMoving)
			{
				fGamepadTriggerValue = m_fGamepadTriggerValue;
			}
	
			return fGamepadTriggerValue;
		}
	}
	
	// Ritorna la posizione del cursore del gamepad
	public static Vector3 GamepadPointerPosition {
		get
		{
			return m_vGamepadPointerPos;
		}
	}
	
	
	// Disabilitzo il multitouch se devo
	public static void DisableMultiTouch()
	{
		// Se è da disabilitare il multitouch
		if (CM_GameConfig.Instance().PlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH)
		{
			Input.multiTouchEnabled = false;
		}
	}
	
	// Ritorna il numero di pointer attivi di un certo tipo
	public static int GetTouchesCountFromType(CM_Utils.PlatformFamily ePlatform)
	{
		int iPointerCount = 0;

		// Lo recupero dal device corretto
		switch (ePlatform)
		{
			// SPen
			case CM_Utils.PlatformFamily.FAMILY_SPEN:
			{
		 		// Prendo il numero di tocchi nello schermo in base ai plugin
				if (CM_SPenPlugin.Instance() != null)
				{
					iPointerCount = CM_SPenPlugin.Instance().PointerCount;
				}
				break;
			}
			
			// Touch
			case CM_Utils.PlatformFamily.FAMILY_TOUCH:
			{
				// Prendo il numero di tocchi
				iPointerCount = Input.touchCount;
				break;
			}
			
			// Mouse
			case CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD:
			{
				// Before checking if tapped, first check to see if any of the buttons from the mouse are down
				if (Input.GetMouseButton(0) == true ||
					Input.GetKey(KeyCode.LeftShift) == true ||
					Input.GetKey(KeyCode.RightShift) == true)
				{
					iPointerCount = 1;
				}
				break;
			}
			
			// Gamepad
			case CM_Utils.PlatformFamily.FAMILY_GAMEPAD:
			{
				// Per ora consideriamo soltanto la selezione del livello
				if (GetGamepadButtonState(GPButtonName.GB_BACK)   == GPButtonStateName.GBS_HOLD ||
					GetGamepadButtonState(GPButtonName.GB_SELECT) == GPButtonStateName.GBS_HOLD)
				{
					iPointerCount = 1;
				}
				break;
			}
		}
		
		return iPointerCount;
	}
	
	// Recupero le informazioni sugli input correnti: contribuiscono anche mouse/soft-joystick
	public static CM_PointerInfo[] GetPointers()
	{
		CM_PointerInfo[] vPointers = null;
		
		if (TouchesCount > 0)
		{
			vPointers = new CM_PointerInfo[TouchesCount];
			
			// Recupero le informazioni
			for (int i = 0; i < vPointers.Length; ++i)
			{
				vPointers[i] = new CM_PointerInfo();
			}
		
			// Lo recupero dal device corretto
			switch (ActiveDevice)
			{
				// SPen
				case CM_Utils.PlatformFamily.FAMILY_SPEN:
				{
					if (CM_SPenPlugin.Instance() != null)
					{
						// Filling a vector
						vPointers[0].m_iFingerIndex = CM_SPenPlugin.Instance().GetPointerId(0);
						vPointers[0].m_vPosition = new Vector3(CM_SPenPlugin.Instance().GetX(0), CM_SPenPlugin.Instance().GetY(0), 0);
						
						// Setting source type
						vPointers[0].m_eSource = CM_SPenPlugin.Instance().IsStylusTouch ? CM_PointerInfo.PointerSource.SOURCE_STYLUS : CM_PointerInfo.PointerSource.SOURCE_FINGER;
					}
					break;
				}
				
				// Touch
				case CM_Utils.PlatformFamily.FAMILY_TOUCH:
				{
						// Recupero le informazioni degli input
						for (int i = 0; i < TouchesCount; ++i)
						{
							Touch vTouch = Input.GetTouch(i);
							
							vPointers[i].m_eSource = CM_PointerInfo.PointerSource.SOURCE_STYLUS;
							vPointers[i].m_iFingerIndex = vTouch.fingerId;
							vPointers[i].m_vPosition = vTouch.position;
						}
						break;
				}
				
				// Mouse
				case CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD:
				{
					vPointers[0].m_iFingerIndex = 0;
					vPointers[0].m_vPosition = Input.mousePosition;
					vPointers[0].m_eSource = (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) ? CM_PointerInfo.PointerSource.SOURCE_FINGER : CM_PointerInfo.PointerSource.SOURCE_STYLUS;
					break;
				}
				
				// Gamepad
				case CM_Utils.PlatformFamily.FAMILY_GAMEPAD:
				{
					vPointers[0].m_iFingerIndex = 0;
					vPointers[0].m_vPosition = m_vGamepadPointerPos;
					vPointers[0].m_eSource = GetGamepadButtonState(GPButtonName.GB_SELECT) == GPButtonStateName.GBS_HOLD ? CM_PointerInfo.PointerSource.SOURCE_STYLUS : CM_PointerInfo.PointerSource.SOURCE_FINGER;
					break;
				}
			}
		}
		
		return vPointers;
	}

	// Valuta se un dato pointer sta ancora toccando lo schermo e ne ritorna le informazioni
	private static CM_PointerInfo GetPointerInfo(CM_PointerInfo[] vPointers, int iPointerIndex)
	{
		CM_PointerInfo vPointerInfo = null;
	
		for (int j = 0; j < vPointers.Length && vPointerInfo == null; ++j)
		{
			if (vPointers[j].m_iFingerIndex == iPointerIndex)
			{
				vPointerInfo = vPointers[j];
			}
		}
	
		return vPointerInfo;
	}
	
	// Cerco di riconoscere qualche gesture
	public static GestureInfo CheckGestures()
	{
		GestureInfo vGestureInfo;
		vGestureInfo.m_eGestureName  = GestureName.GESTURE_NONE;
		vGestureInfo.m_vGesturePosition = Vector3.zero;
			
		// Significa che ci sono appunto due dita (o più) sullo schermo
		// PINCH - due dita che si avvicinano
		// SPREAD - due dita che si allontanano
		if (TouchesCount > 1)
		{
			bool bThresholdInitialized = false;
			
			// Prendo le informazioni sugli input correnti
			CM_PointerInfo[] vPointers = CM_InputManager.GetPointers();
			
			// Valuto se questi due input (dita) che avevo
			// registrato prima stanno ancora toccando lo schermo
			CM_PointerInfo vInputInfo0 = GetPointerInfo(vPointers, m_vTouchIndex[0]);
			CM_PointerInfo vInputInfo1 = GetPointerInfo(vPointers, m_vTouchIndex[1]);
			
			// Se il primo non c'è ma il secondo si, cerco una nuova touch
			if (vInputInfo0 == null && vInputInfo1 != null)
			{
				// Trovo un touch differente dal secondo (che so essere buono)
				vInputInfo0 = SearchNewTouch(vInputInfo1.m_iFingerIndex);
				m_vTouchIndex[0] = vInputInfo0.m_iFingerIndex;
				bThresholdInitialized = true;
			}
			else if (vInputInfo0 != null && vInputInfo1 == null)
			{
				// Trovo un touch differente dal primo (che so essere buono)
				vInputInfo1 = SearchNewTouch(vInputInfo0.m_iFingerIndex);
				m_vTouchIndex[1] = vInputInfo1.m_iFingerIndex;
				bThresholdInitialized = true;
			}
			
			// Non setto nessuno (il touch precedente è stato lasciato)
			else if (vInputInfo0 == null && vInputInfo1 == null)
			{
				// Prendo i primi due
				vInputInfo0 = vPointers[0];
				vInputInfo1 = vPointers[1];
				m_vTouchIndex[0] = vInputInfo0.m_iFingerIndex;
				m_vTouchIndex[1] = vInputInfo1.m_iFingerIndex;
				bThresholdInitialized = true;
			}
			
			// Se il threshold è stato inizializzato in questo giro
			if (bThresholdInitialized)
			{
				// Devo settare la nuova distanza tra le due dita
				m_fStartDistance = Vector3.Distance(vInputInfo0.m_vPosition, vInputInfo1.m_vPosition);
			}
			
			// Check for pinch
			float fDifference = Vector3.Distance(vInputInfo0.m_vPosition, vInputInfo1.m_vPosition);
			if (fDifference < (m_fStartDistance - m_fPinchSpreadDistance))
			{
				vGestureInfo.m_eGestureName = GestureName.GESTURE_PINCH;
				m_fStartDistance = fDifference;
			}
			// Check for spread
			else if (fDifference > (m_fStartDistance + m_fPinchSpreadDistance))
			{
				vGestureInfo.m_eGestureName = GestureName.GESTURE_SPREAD;
				m_fStartDistance = fDifference;
			}
			
			// Calcolo la distanza tra i due punti e trovo il punto centrale
			vGestureInfo.m_vGesturePosition = (vInputInfo0.m_vPosition + vInputInfo1.m_vPosition) * 0.5f;
			
			// Debugging
			Debug.Log("Gesture: " + vGestureInfo.m_eGestureName + " - " + vGestureInfo.m_vGesturePosition);
		}
		
		// TOUCH - un solo dito sullo schermo
		else if (TouchesCount == 1)
		{
			// Prendo le informazioni sugli input correnti
			CM_PointerInfo[] vPointers = CM_InputManager.GetPointers();
			
			// Significa che è un touch
			vGestureInfo.m_eGestureName = GestureName.GESTURE_SCROLL;
			vGestureInfo.m_vGesturePosition = vPointers[0].m_vPosition;
		}
		else
		{
			// Non sto tracciando nessun dito
			m_vTouchIndex[0] = -1;
			m_vTouchIndex[1] = -1;
		}
		
		return vGestureInfo;
	}
	
	// Mi serve un touch differente da quello in input
	private static CM_PointerInfo SearchNewTouch(int iIndexToAvoid)
	{
		CM_PointerInfo vPointerInfo = new CM_PointerInfo();
		vPointerInfo.m_eSource = CM_PointerInfo.PointerSource.SOURCE_NONE;
		vPointerInfo.m_iFingerIndex = -1;
		vPointerInfo.m_vPosition = Vector3.zero;
		
		// Prendo le informazioni sugli input correnti
		CM_PointerInfo[] vPointers = CM_InputManager.GetPointers();
	
		for (int i = 0; i < vPointers.Length; ++i)
		{
			if (vPointers[i].m_iFingerIndex != iIndexToAvoid)
			{
				vPointerInfo = vPointers[i];
				break;
			}
		}
	
		return vPointerInfo;
	}
	
	// Inizializzo le coordinate del joypad
	public static void InitializeGamepadPointer(Vector3 vPosition)
	{
		m_vGamepadPointerPos = vPosition;
		m_fGamepadTriggerValue = 0;
		m_fPreviousTimestamp = Time.realtimeSinceStartup;
	}
	
	// Ritorna lo stato di un tasto del gamepad.
	public static GPButtonStateName GetGamepadButtonState(GPButtonName eGamepadButton)
	{
		GPButtonStateName eState = GPButtonStateName.GBS_NONE;
		
		GamepadButtonState sButtonState;
		if (m_sDictButtonStates.TryGetValue(eGamepadButton, out sButtonState))
		{
			eState = sButtonState.GetButtonState();
		}

		return eState;
	}

	// Segna il tasto come gestito fino al prossimo polling
	public static void SetGamepadButtonProcessed(GPButtonName eGamepadButton)
	{
		GamepadButtonState sButtonState;
		if (m_sDictButtonStates.TryGetValue(eGamepadButton, out sButtonState))
		{
			sButtonState.m_bProcessed = true;
		}
	}
	
	// Setto metà velocità del joypad
	public static void SetHalfPointerSpeed()
	{
		m_fGamepadPointerSpeedRatio = m_fGamepadPointerDrawSpeed;
	}
	
	// Aggiorno il cursore del gamepad con joy combinato dello schermo
	public static void UpdateGamepadPointer()
	{
		if (GetTouchesCountFromType(CM_Utils.PlatformFamily.FAMILY_TOUCH) == 0 &&
			GetTouchesCountFromType(CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD) == 0)
		{
			// Prefisso
			String strPrefix = Application.platform == RuntimePlatform.Android ? "Android_" : "Win32_";
			
			// Delta tempo
			float fDeltaTime = Time.realtimeSinceStartup - m_fPreviousTimestamp;
			m_fPreviousTimestamp = Time.realtimeSinceStartup;
			
			// Pointer pos
			m_vGamepadPointerPos.x += Input.GetAxis(strPrefix + m_strLeftStickNames[0]) * m_fGamepadPointerSpeed * m_fGamepadPointerSpeedRatio * fDeltaTime;
			if (m_vGamepadPointerPos.x < 0) m_vGamepadPointerPos.x = 0;
			if (m_vGamepadPointerPos.x >= CM_Utils.ScreenWidth) m_vGamepadPointerPos.x = CM_Utils.ScreenWidth;
			
			m_vGamepadPointerPos.y += Input.GetAxis(strPrefix + m_strLeftStickNames[1]) * m_fGamepadPointerSpeed * m_fGamepadPointerSpeedRatio * fDeltaTime;
			if (m_vGamepadPointerPos.y < 0) m_vGamepadPointerPos.y = 0;
			if (m_vGamepadPointerPos.y >= CM_Utils.ScreenHeight) m_vGamepadPointerPos.y = CM_Utils.ScreenHeight;
			
			m_fGamepadTriggerValue = Input.GetAxis(strPrefix + m_strTriggerName) * m_fGamepadTriggerSpeed * fDeltaTime;
			
			// Resetto il valore
			m_fGamepadPointerSpeedRatio = 1.0f;
		}

		// Polling dei tasti
		for (int i = 0; i < (int) GPButtonName.GB_COUNT; ++i)
		{
			GamepadButtonState sButtonState;
			if (m_sDictButtonStates.TryGetValue((GPButtonName) i, out sButtonState))
			{
				sButtonState.Update();
			}
		}
	}
}
