/*
 * Shows a frames-per-second readout in debug builds: Update averages the rate over fUpdateInterval
 * seconds, and OnGUI draws it at the top of the screen, listing the debug key labels while H is
 * held.
 */
using UnityEngine;

public class CM_FPSDraw : MonoBehaviour {
	private float fAccum = 0.0f;
	private int iFrames = 0;
	private float fTimeleft;
	private float fFpsToDraw;
	public float fUpdateInterval = 0.5f;
	private bool m_bDrawInfo;

	public void OnEnable()
	{
	}

	void Start()
	{
		// Outside debug builds Start disables the component, which stops both Update and OnGUI.
		if(Debug.isDebugBuild)
		{
			enabled = true;
		}
		else
		{
			enabled = false;
		}
		fTimeleft = fUpdateInterval;
		m_bDrawInfo = false;
	}
	
	void Update()
	{
		// Frames with a paused time scale or a zero delta are skipped, which also avoids dividing
		// by zero.
		if( Time.timeScale > 0.0f && Time.deltaTime > 0.0f)
		{
			fTimeleft -= Time.deltaTime;
			// Each frame adds its instantaneous rate scaled by timeScale; a deltaTime of 0.02 at
			// timeScale 1 adds 50.
			fAccum += Time.timeScale/Time.deltaTime;
			++iFrames;
			
			if( fTimeleft <= 0.0)
			{
				fFpsToDraw = (fAccum/ iFrames);
				
				// Below 30 the counters are not reset, so each later frame recomputes the average
				// over the whole window since the last reset.
				if(fFpsToDraw >= 30.0f)
				{
					fTimeleft = fUpdateInterval;
					fAccum = 0.0f;
					iFrames = 0;
				}
			}
		}
		
		if (Input.GetKey(KeyCode.H)) {
			m_bDrawInfo = true;
			
		} else {
			m_bDrawInfo = false;
		}
	}

	void OnGUI()
	{
		GUI.color = Color.black;
		
		GUI.Label (new Rect (CM_Utils.ScreenWidth*0.5f, 0, 200, 100), "FPS: " + fFpsToDraw.ToString("f2"));
		
		if(m_bDrawInfo == true)
		{
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 20, 300, 100), "F1 - stampa in console le info sulla traccia" );
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 40, 300, 100), "F2 - premi tutti i bottoni" );
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 60, 300, 100), "F5 - disegno delle aree di attivazione del gatto" );
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 80, 300, 100), "F6 - stampa lo stato di tutti gli achievements" );
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 100, 300, 100), "F10 - carica la traccia da file" );
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 120, 300, 100), "F11 - salva la traccia su file" );
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 140, 300, 100), "F12 - cancella tutti i dati di gioco" );
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 160, 300, 100), "Space - tenere premuto per cancellare invece che disegnare" );
		}
		else
		{
			GUI.Label (new Rect (CM_Utils.ScreenWidth*0.4f, 20, 300, 100), "H - tenere premuto per visualizzare l'help" );
		}
		
		GUI.color = Color.white;
	}
}
