/*
 * A static layer over session handling and event registration that holds no state of its own.
 * IsSessionValid reports a fixed true, and GetSessionPermissions returns a new empty list on each
 * call. The other members are init, login, logout and write-permission requests, plus one
 * Add/Remove pair per event. Each pair is typed as a plain Action or an Action<T> over P31Error,
 * string, object or bool, so handlers with those signatures, such as the ones on
 * CM_FacebookPlugin, can be passed directly as method groups.
 */
using System;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Every member is static, so callers use the type itself and there is no instance to create or
/// dispose.
/// </summary>
public class CM_FacebookWrapper
{
	// Check whether if there is already a session started
	public static bool IsSessionValid()
	{
		// The value is fixed at true, so any caller that branches on this check always takes the
		// session-exists branch.
		bool vRetValue = true;
		
		return(vRetValue);
	}
	
	//----------------------------------------
	
	public static void Init()
	{
	}
	
	//----------------------------------------
	
	public static void LoginWithReadPermissions()
	{
	}
	
	//----------------------------------------
	
	public static void Logout()
	{
	}
	//----------------------------------------
	public static List<object> GetSessionPermissions()
	{
		// A new list is built on each call, so a caller may change it without affecting later
		// calls. Because it is empty, any search for a given permission finds nothing, even while
		// IsSessionValid reports true.
		return(new List<object>());
	}
	
	//----------------------------------------
	
	public static void AskForWritePermissions()
	{
	}
	
	//----------------------------------------
	
	public static void AddSessionOpenedEvent(Action evtSessionOpenedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddLoginFailedEvent(Action<P31Error> evtLoginFailedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddDialogCompletedEvent(Action<string> evtDialogCompletedWithUrlEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddDialogFailedEvent(Action<P31Error> evtDialogFailedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddGraphRequestCompletedEvent(Action<object> evtGraphRequestCompletedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddFacebookCustomRequestFailed(Action<P31Error> evtGraphRequestFailedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddFacebookComposerCompletedEvent(Action<bool> evtFacebookComposerCompletedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddReauthorizationFailedEvent(Action<P31Error> evtReauthorizationFailedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void AddReauthorizationSucceededEvent(Action evtReauthorizationSucceededEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveSessionOpenedEvent(Action evtSessionOpenedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveLoginFailedEvent(Action<P31Error> evtLoginFailedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveDialogCompletedEvent(Action<string> evtDialogCompletedWithUrlEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveDialogFailedEvent(Action<P31Error> evtDialogFailedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveGraphRequestCompletedEvent(Action<object> evtGraphRequestCompletedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveFacebookCustomRequestFailed(Action<P31Error> evtGraphRequestFailedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveFacebookComposerCompletedEvent(Action<bool> evtFacebookComposerCompletedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveReauthorizationFailedEvent(Action<P31Error> evtReauthorizationFailedEvent)
	{
	}
	
	//----------------------------------------
	
	public static void RemoveReauthorizationSucceededEvent(Action evtReauthorizationSucceededEvent)
	{
	}
}
