/*
 * Orthographic level camera with two states. In STATE_INTRO it follows the object found by the
 * mouse label at a third of the edit size. In STATE_EDIT it shows the whole level and reacts to
 * gestures inside its viewport: spread zooms toward the touched point, pinch returns to the full
 * view, and scroll drags the zoomed view. Each Update picks a target size and position, then snaps
 * or springs toward them over m_fTargetMovementTime. CalculatePosition turns a point into a camera
 * position at the current depth and can keep the view footprint inside the level, or centred on it
 * when larger. CurrentState must be set before Initialize, which reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_EditCamera : CM_BaseCamera
{
	public enum States
	{
		STATE_NONE	= -1,
		STATE_INTRO	= 0,
		STATE_EDIT
	};
	
	/// <summary>
	/// Starts at STATE_NONE; callers choose the state through CurrentState, and in STATE_NONE
	/// Update only keeps springing toward the current targets.
	/// </summary>
	private States m_eCurrentState;
	
	/// <summary>
	/// Goals that Update moves the camera toward each frame; m_fTargetMovementTime is the time
	/// parameter passed to the spring interpolation.
	/// </summary>
	private Vector3 m_vTargetPosition = Vector3.zero;
	private float	m_fTargetSize;
	private float	m_fTargetMovementTime;
	
	/// <summary>
	/// One-shot flags: when one is set, the next Update snaps size or position straight to its
	/// target and clears the flag.
	/// </summary>
	private bool m_bInstantResize;
	private bool m_bInstantTranslate;
	
	/// <summary>
	/// The z = 0 level plane, used to turn touch rays into world points.
	/// </summary>
	private Plane	m_rTouchPlane;
	
	/// <summary>
	/// True only for a frame in which a gesture other than GESTURE_NONE was seen inside the
	/// viewport; it is reset at the start of each Update.
	/// </summary>
	private bool	m_bGestureActive;
	
	/// <summary>
	/// Orthographic size that shows the whole level; pinch returns to this size.
	/// </summary>
	private float	m_fEditSize;
	
	private Transform m_rTargetTransform;
	
	/// <summary>
	/// Zoomed-in size, m_fZoomSizeRatio times the edit size; an edit size of 12 gives 7.2.
	/// </summary>
	private float	m_fZoomSize;
	
	private float	m_fEdit_Movement_Time = 0.5f;
	private float	m_fZoomSizeRatio = 0.6f;
	private float	m_fZoom_Movement_Time = 0.2f;
	
	/// <summary>
	/// Scroll tracking: the world point touched in the previous frame, the camera position when the
	/// drag began, and whether a drag is in progress.
	/// </summary>
	private Vector3	m_vOldScrollTouchPosition = Vector3.zero;
	private Vector3 m_vStartScrollCameraPosition =  Vector3.zero;
	private bool	m_bScrollStarted = false;

	//============================================================================
	public CM_EditCamera( Camera rCamera, CameraName eCameraName, CM_Level rGameLevel ) : base( rCamera, eCameraName, rGameLevel )
	{
		m_eCurrentState = States.STATE_NONE;
		m_rTouchPlane = new Plane(Vector3.forward, Vector3.zero);
		
		// In landscape the level's column count sets the size. Otherwise the row count is used,
		// scaled up by actual / reference aspect when the screen is wider than the reference; 10
		// rows with 0.75 against 0.5625 give about 13.3.
		switch( CM_Utils.DeviceOrientationType )
		{
		case CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE:
			{
				m_fEditSize = m_rGameLevel.WorldDescriptor.ColumnsCount;
			}
			break;
			
		default:
			{	
				if(CM_Utils.ActualAspectRatio > CM_Utils.RefAspectRatio) 
				{
					//Invalido lato largo
					m_fEditSize = m_rGameLevel.WorldDescriptor.RowsCount * (CM_Utils.ActualAspectRatio / CM_Utils.RefAspectRatio);
				}
				else 
				{
					//Standard Game
					m_fEditSize = m_rGameLevel.WorldDescriptor.RowsCount;
				}
			}
			break;
		}
		
		// The camera starts at a third of the edit size, the same size Update uses in STATE_INTRO.
		m_rCamera.orthographicSize = m_fTargetSize = m_fEditSize * 0.33f;
		
		m_fZoomSize = m_fEditSize * m_fZoomSizeRatio;
		
		// The followed object is looked up by name once; if no active object has that name,
		// GameObject.Find returns null and reading .transform throws a NullReferenceException.
		m_rTargetTransform = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MOUSE]).transform;
		// Places the camera over the level centre, clamped to the level, at its starting size.
		m_rCamera.transform.position = CalculatePosition( m_rGameLevel.WorldDescriptor.Center, true, m_rCamera.orthographicSize, true );	
	}
	
	//============================================================================
	public States CurrentState
	{
		get { return m_eCurrentState; }
		set { m_eCurrentState = value; }
	}
	
	//============================================================================
	public bool	InstantResize
	{
		get { return m_bInstantResize; }
		set { m_bInstantResize = value; }
	}
	
	//============================================================================
	public float	CurrentSize
	{
		get { return m_rCamera.orthographicSize;	}
		set { m_rCamera.orthographicSize = value;	}
	}
	
	//============================================================================
	public override bool GestureIsActive
	{
		get { return m_bGestureActive; }
	}
	
	
	//============================================================================
	public override void Initialize( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition )
	{
		base.Initialize( ref vConcurringTargets, ref vTargetPosition) ;
		
		// The target size is cleared and then set per state. In STATE_INTRO the first Update fills
		// in the follow size, and m_bInstantResize makes it snap there instead of springing.
		m_fTargetSize = 0.0f;
		
		switch( m_eCurrentState )
		{
		case States.STATE_INTRO:
			m_bInstantResize = true;
			break;
		case States.STATE_EDIT:
			// Entering edit springs over m_fEdit_Movement_Time (0.5 s) from the current framing to
			// the whole level, centred.
			m_fTargetSize = m_fEditSize;
			m_fTargetMovementTime = m_fEdit_Movement_Time;
			m_vTargetPosition = CalculatePosition( m_rGameLevel.WorldDescriptor.Center, true, m_fTargetSize, true );
			break;
		}
	}
	
	//============================================================================
	public override void Update( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition )
	{
		m_bGestureActive = false;
		
		switch( m_eCurrentState ) 
		{
		case States.STATE_INTRO: 
			{
				// Recomputed every frame, so the camera keeps tracking the moving object, clamped
				// to the level.
				m_fTargetSize = m_fEditSize * 0.33f;
				m_vTargetPosition = CalculatePosition(m_rTargetTransform.position, true, m_fTargetSize, true);
				m_fTargetMovementTime = m_fEdit_Movement_Time;
			}
			break;
		case States.STATE_EDIT:
			{
				// Gestures are read only when the level allows them, and acted on only when their
				// screen position lies in this camera's viewport.
				if(m_rGameLevel.CanDoGestures) 
				{
					CM_InputManager.GestureInfo rGesture = CM_InputManager.CheckGestures();
					
					if(IsPointIntoCameraViewport(rGesture.m_vGesturePosition)) 
					{
						// Spread zooms in only when not already zooming: the target size becomes
						// m_fZoomSize, and the view is centred on the touched world point, clamped
						// without the extra top offset.
						if(m_fTargetSize != m_fZoomSize && rGesture.m_eGestureName == CM_InputManager.GestureName.GESTURE_SPREAD ) 
						{
							m_fTargetSize = m_fZoomSize;
							Ray rRay = m_rCamera.ScreenPointToRay(rGesture.m_vGesturePosition);
							m_vOldScrollTouchPosition = m_vTargetPosition = CalculatePosition(CM_Utils.RayPlaneIntersection(m_rTouchPlane, rRay.origin, rRay.direction), true, m_fTargetSize, false);
							m_fTargetMovementTime = m_fZoom_Movement_Time;

							CM_AppDataManager.Instance().ZoomUsed = true;
						}
						else if(m_fTargetSize != m_fEditSize && rGesture.m_eGestureName == CM_InputManager.GestureName.GESTURE_PINCH ) 
						{
							// Pinch returns to the full level view, centred, using the faster zoom
							// time.
							m_fTargetSize = m_fEditSize;
							m_vTargetPosition = CalculatePosition( m_rGameLevel.WorldDescriptor.Center, true, m_fTargetSize, true );
							m_fTargetMovementTime = m_fZoom_Movement_Time;
						}
						//Calculate the delta from last touch - current touch
						else if(Mathf.Approximately(m_rCamera.orthographicSize, m_fZoomSize) && rGesture.m_eGestureName == CM_InputManager.GestureName.GESTURE_SCROLL)
						{
							// Scrolling is honoured only once the size has actually reached the
							// zoom size, not while the zoom spring is still running. The camera
							// position is frozen on the first scroll frame of a drag.
							if(m_bScrollStarted == false) 
							{
								m_vStartScrollCameraPosition = m_rCamera.transform.position;
							}
							
							Vector3 oldPos = m_rCamera.transform.position;
							// The touch ray is cast from the camera as it stood when the drag
							// began, and then the camera is put back. Measuring every touch in
							// that fixed frame keeps the camera's own movement from feeding back
							// into the drag delta.
							m_rCamera.transform.position = m_vStartScrollCameraPosition;
							
							Ray rRay = m_rCamera.ScreenPointToRay(rGesture.m_vGesturePosition);
							Vector3 vCurrentTouchPosition = CM_Utils.RayPlaneIntersection(m_rTouchPlane, rRay.origin, rRay.direction);
							
							m_rCamera.transform.position = oldPos;
							
							if(m_bScrollStarted == false) 
							{
								m_vOldScrollTouchPosition = vCurrentTouchPosition;
								m_bScrollStarted = true;
							}
							
							// Old minus current moves the target opposite to the finger in world
							// terms, so the level follows the finger: a touch going from (2,1) to
							// (3,1) shifts the target by (-1,0). The result is clamped at the
							// current size and applied instantly.
							Vector3 vDeltaMove = m_vOldScrollTouchPosition - vCurrentTouchPosition;
							
							m_vTargetPosition = CalculatePosition( m_vTargetPosition + vDeltaMove, true, m_rCamera.orthographicSize, false );
							m_bInstantTranslate= true;
							//Store current as old
							m_vOldScrollTouchPosition = vCurrentTouchPosition;
						}

						// Any gesture other than GESTURE_NONE counts as active, even one that none
						// of the branches above acted on.
						if(rGesture.m_eGestureName != CM_InputManager.GestureName.GESTURE_NONE) 
						{
							m_bGestureActive = true;
						}

						// A drag ends as soon as a frame reports anything other than a scroll, or
						// the touch leaves the viewport, so the next scroll sets a fresh anchor.
						if(rGesture.m_eGestureName != CM_InputManager.GestureName.GESTURE_SCROLL) 
						{
							m_bScrollStarted = false;
						}
					}
					else 
					{
						m_bScrollStarted = false;
					}
				}
				else 
				{
					// With gestures disabled, all scroll tracking is cleared.
					m_bGestureActive = false;
					m_bScrollStarted = false;
					m_vOldScrollTouchPosition = Vector3.zero;
				}
			} 
			break;
		}
		
		// Size and position are applied independently, so a scroll can move the camera instantly
		// while a size change still springs.
		if(m_bInstantResize) 
		{
			m_rCamera.orthographicSize = m_fTargetSize;
			m_bInstantResize = false;
		}
		else	
		{
			// The spring steps from the current value toward the target using this frame's
			// deltaTime.
			m_rCamera.orthographicSize = CM_Utils.SpringInterpolationFloat(m_rCamera.orthographicSize, m_fTargetSize, m_fTargetMovementTime, Time.deltaTime);
		}
		
		if(m_bInstantTranslate) 
		{
			m_rCamera.transform.position = m_vTargetPosition;
			m_bInstantTranslate = false;
		}
		else
		{
			m_rCamera.transform.position = CM_Utils.SpringInterpolationVector(
				m_rCamera.transform.position, 
				m_vTargetPosition, 
				m_fTargetMovementTime, 
				Time.deltaTime, 
				1.0f);
		}
	}
	
	//============================================================================
	private Vector3 CalculatePosition( Vector3 vTargetPosition, bool bBoundariesCheck, float fCameraSize, bool bAddVerticalOffsets )
	{
		// The camera's size is set to fCameraSize for the whole call so the frustum footprint
		// matches the size being planned for. Both size and position are restored before
		// returning, so the camera is left as it was found.
		float fOldCameraZoom = m_rCamera.orthographicSize;
		m_rCamera.orthographicSize = fCameraSize;
		
		// The target is slid back along the view axis until it reaches the camera's z plane,
		// giving a position at the current depth that looks straight at it.
		Plane rLevelPlane = new Plane(Vector3.back, m_rCamera.transform.position);
		Ray rLevelRay = new Ray( vTargetPosition, -m_rCamera.transform.forward );
		
		float fLevelPlaneDistance = 0.0f;
		rLevelPlane.Raycast( rLevelRay, out fLevelPlaneDistance );
		
		Vector3 vBasePosition = vTargetPosition + rLevelRay.direction * fLevelPlaneDistance;
		
		if( bBoundariesCheck ) 
		{
			Vector3 vStartPosition = m_rCamera.transform.position;
			
			//guardo l'altezza e la larghezza del livello (tutte maiuscole)
			//viene quindi calcolata la posizione della camera che contiene il target in X,Y
			Vector3 vBottomLeft, vBottomRight, vTopLeft, vTopRight;//dei frustum della camera
			
			
			//The following vectors must be evaluated according to current camera mode!
			Vector3 vLevelBottomLeftPoint = m_rGameLevel.WorldDescriptor.BottomLeftCorner;
			Vector3 vLevelBottomRightPoint = m_rGameLevel.WorldDescriptor.BottomRightCorner;
			Vector3 vLevelTopLeftPoint = m_rGameLevel.WorldDescriptor.TopLeftCorner;
			
			// The footprint is measured with the camera temporarily at the candidate position.
			m_rCamera.transform.position = vBasePosition;
			
			OrthoFrustumWithFloorIntersection(m_rCamera, out vBottomLeft, out vBottomRight, out vTopLeft, out vTopRight);
			
			m_rCamera.transform.position = vStartPosition;

			// In landscape the axes are swapped so the same x and y checks serve the rotated
			// layout; only the result is swapped back at the end.
			if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
			{
				CM_Utils.SwapXY(ref vBottomLeft);
				CM_Utils.SwapXY(ref vBottomRight);
				CM_Utils.SwapXY(ref vTopLeft);
				CM_Utils.SwapXY(ref vTopRight);
				CM_Utils.SwapXY(ref vLevelBottomLeftPoint);
				CM_Utils.SwapXY(ref vLevelBottomRightPoint);
				CM_Utils.SwapXY(ref vLevelTopLeftPoint);
				CM_Utils.SwapXY(ref vBasePosition);
			}
			
			// A view wider than the level is centred on it; otherwise the view is pushed back
			// inside, with the low-x edge checked first. With the level spanning 0..10, a
			// footprint of -1..5 moves by +1, and a footprint of -2..14 moves by (10 - 12) * 0.5 =
			// -1, which centres it.
			if(Mathf.Abs(vBottomLeft.x - vBottomRight.x) > Mathf.Abs(vLevelBottomLeftPoint.x - vLevelBottomRightPoint.x)) 
			{
				vBasePosition.x += ((vLevelBottomLeftPoint.x + vLevelBottomRightPoint.x) - (vBottomRight.x + vBottomLeft.x)) * 0.5f;
			}
			else 
			{
				if(vBottomLeft.x < vLevelBottomLeftPoint.x)
				{
					vBasePosition.x += vLevelBottomLeftPoint.x - vBottomLeft.x;		
				}
				else if(vBottomRight.x > vLevelBottomRightPoint.x)
				{
					vBasePosition.x += vLevelBottomRightPoint.x - vBottomRight.x;
				}
			}
			
			// Vertically the rule is the same, except that centring is skipped in STATE_EDIT, so
			// there the bottom edge is clamped first even when the view is taller than the level.
			if(m_eCurrentState != States.STATE_EDIT && Mathf.Abs(vBottomLeft.y - vTopLeft.y) > Mathf.Abs(vLevelBottomLeftPoint.y - vLevelTopLeftPoint.y))
			{
				vBasePosition.y += ((vLevelTopLeftPoint.y + vLevelBottomLeftPoint.y) - (vTopLeft.y + vBottomLeft.y)) * 0.5f;
			}
			else 
			{
				if(vBottomLeft.y < vLevelBottomLeftPoint.y) 
				{
					vBasePosition.y += vLevelBottomLeftPoint.y - vBottomLeft.y;
				}
				else if(vTopLeft.y > vLevelTopLeftPoint.y) 
				{
					// When the top is clamped and bAddVerticalOffsets is set, the view's top ends
					// CellSize.y beyond the level's top edge instead of on it.
					float fVerticalOffset = bAddVerticalOffsets ? CM_WorldDescriptor.CellSize.y : 0.0f;
					vBasePosition.y += vLevelTopLeftPoint.y - vTopLeft.y + fVerticalOffset;
				}
			}
			
			if(CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE)
			{
				CM_Utils.SwapXY(ref vBasePosition);
			}
			
		}
		
		m_rCamera.orthographicSize = fOldCameraZoom;
		return vBasePosition;
	}
}
