/*
 * Provides a scene singleton for pointer, screen and ringer-mode queries whose answers are fixed:
 * no pointers, zero coordinates, no stylus touch and a normal ringer mode. Only the screen size is
 * read live, from Unity's Screen.
 */
using UnityEngine;

public class CM_SPenPlugin : CM_BasePlugin
{
	//====================================
	// SINGLETON SETUP
	//====================================
	private static CM_SPenPlugin		m_rPluginReference			= null;	// singleton reference
	
	//==============================
	// SETUP
	//==============================
	public void Awake()
	{
		// Instance() returns this reference, so it is null before Awake runs, and it points to the
		// latest instance if several wake.
		m_rPluginReference = this;
	}
	
	//----------------------------------------
	
	public int PointerCount
	{
		get
		{
			// With a count of zero, loops that index GetPointerId, GetX and GetY make no passes.
			return(0);
		}
	}
	
	//----------------------------------------
	
	public int GetPointerId(int iPointerIndex)
	{
		return(0);
	}
	
	//----------------------------------------
	
	public bool IsStylusTouch
	{
		get
		{
			return(false);
		}
	}
	
	//----------------------------------------
	
	public float GetX(int iPointerIndex)
	{
		return(0f);
	}
	
	//----------------------------------------
	
	public float GetY(int iPointerIndex)
	{
		return(0f);
	}
	
	//----------------------------------------
	
	public int ScreenWidth { get { return(Screen.width); } }
	
	//----------------------------------------
	
	public int ScreenHeight { get { return(Screen.height); } }
	
	//----------------------------------------
	
	public bool isRingerModeNormal
	{
		get
		{
			return(true);
		}
	}
	
	//----------------------------------------
	
	public void goToSCanvas()
	{
	}
	
	//==============================
	// INTERFACE
	//==============================
	public static CM_SPenPlugin Instance()
	{
		return(m_rPluginReference);
	}
}
