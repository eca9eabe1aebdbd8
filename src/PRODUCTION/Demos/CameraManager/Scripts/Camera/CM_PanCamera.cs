/*
 * Moves a pan camera in x and y to follow a target point, leaving its rotation and depth
 * unchanged. Initialize jumps straight to the computed pose. Update eases position and field of
 * view toward it each frame with spring interpolation. Both call CalculatePositionAndFOV, which
 * projects the target onto the camera's plane and asks the base class for a field of view that
 * fits the concurring targets. It then shifts the result so the frustum's bottom edge stays within
 * the map corners.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_PanCamera : CM_BaseCamera
{ 
	//************************************************
	// PanCamera Configuration
	//************************************************
	private float 		m_PanCamera_MinFoV 						= 50.0f;
	private float 		m_fMovement_Time 						= 0.5f; 
	private float 		m_fFoV_ZoomOut_ShortTime 				= 0.1f; 
	/// <summary>
	/// Used when zooming in with more than one target, so the view narrows only slowly.
	/// </summary>
	private float 		m_fFoV_ZoomIn_LongTime 					= 100.0f;
	private float 		m_fFoV_ZoomIn_ShortTime 				= 0.5f;

	//************************************************
	// Constructor
	//************************************************	
	public CM_PanCamera( Camera rCamera, CameraName eCameraName, CM_Level rGameLevel ): base(rCamera, eCameraName, rGameLevel){}
	
	//************************************************
	// Camera state virtual functionality
	//************************************************    		
	public override void Initialize( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition )
	{
		base.Initialize( ref vConcurringTargets, ref vTargetPosition );

		Vector3 vDesiredPosition;
		float vDesiredFOV;
		CalculatePositionAndFOV(ref vConcurringTargets, ref vTargetPosition, out vDesiredPosition, out vDesiredFOV);
		m_rCamera.transform.position = vDesiredPosition;
		m_rCamera.fieldOfView = vDesiredFOV;
	}
	
    public override void Update( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition )
	{
		Vector3 vDesiredPosition;
		float vDesiredFOV;
		CalculatePositionAndFOV(ref vConcurringTargets, ref vTargetPosition, out vDesiredPosition, out vDesiredFOV);
		m_rCamera.transform.position = CM_Utils.SpringInterpolationVector( m_rCamera.transform.position, vDesiredPosition, m_fMovement_Time, Time.deltaTime, 1.0f);
		float vDeltaFOV = vDesiredFOV - m_rCamera.fieldOfView;
		float vFOVZoomTime = m_fFoV_ZoomOut_ShortTime;
		// A negative delta means zooming in; widening always uses the short zoom-out time.
		if (vDeltaFOV < 0)
		{
			if (vConcurringTargets.Count > 1)
			{
				vFOVZoomTime = m_fFoV_ZoomIn_LongTime;
			}
			else
			{
				vFOVZoomTime = m_fFoV_ZoomIn_ShortTime;
			}
		}
		m_rCamera.fieldOfView =  CM_Utils.SpringInterpolationFloat( m_rCamera.fieldOfView, vDesiredFOV, vFOVZoomTime, Time.deltaTime );
	}

	
	private void CalculatePositionAndFOV( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition, out Vector3 vPosition, out float vFoV)
	{
		vPosition = Vector3.zero;
		vFoV = 0.0f;
		// Save previous status
		Vector3 vPreviousPosition = m_rCamera.transform.position;
		float vPreviousFOV = m_rCamera.fieldOfView;

		vPosition = CalculatePosition( vTargetPosition, m_rCamera.transform.position, m_rCamera.transform.forward );
		// The candidate pose is written onto the camera because the FoV and constraint helpers
		// read m_rCamera directly. The saved values are restored afterwards, so Update's spring
		// still starts from the real pose.
		m_rCamera.transform.position = vPosition;
		vFoV = Camera_CalculateAdjustedFOV( m_rCamera, m_PanCamera_MinFoV, ref vConcurringTargets, ref vTargetPosition );
		m_rCamera.fieldOfView = vFoV;
		// After calculating fov, check if the position respects boundaries, if not, update the position keeping the fov
		vPosition = AdjustPositionConstraints();
		// Restore the camera state.
		m_rCamera.transform.position = vPreviousPosition;
		m_rCamera.fieldOfView = vPreviousFOV;
	}

	private Vector3 CalculatePosition(Vector3 vDesiredTargetPosition, Vector3 vCameraPosition, Vector3 vCameraForward)
	{
		// Compute the position of the target with respect to the camera independently of the camera rotation (keeping the translation)
		Plane vPlane = new Plane(Vector3.back,vCameraPosition);
		// The plane has normal Vector3.back and passes through the camera, so it keeps the
		// camera's z. Casting back along the view direction from the target finds where the camera
		// must sit to keep the target on its forward axis. For example, a camera at z -10 looking
		// along +z with the target at (3,4,0) gives (3,4,-10).
		Ray vRay = new Ray(vDesiredTargetPosition , -vCameraForward );
		float vT = 0.0f;
		vPlane.Raycast(vRay, out vT);
		Vector3 vProjectedDesiredTargetPosition = vDesiredTargetPosition + vRay.direction * vT;
		return vProjectedDesiredTargetPosition;
	}

	private Vector3 AdjustPositionConstraints()
	{
		Vector3 vBottomFrustumIntersection;
		Vector3 vBottomFrustumLeftIntersection;
		Vector3 vMapBottomLeftCorner= m_rGameLevel.WorldDescriptor.BottomLeftCorner; 
		Vector3 vMapBottomRightCorner= m_rGameLevel.WorldDescriptor.BottomRightCorner;
		Vector3 vCameraPosition = m_rCamera.transform.position;
		BottomFrustumWithFloorIntersection( m_rCamera, out vBottomFrustumIntersection, out vBottomFrustumLeftIntersection);
		// Raise the camera by however far the frustum's bottom edge falls below the map's bottom
		// edge.
		if( vBottomFrustumIntersection.y < vMapBottomLeftCorner.y )
		{
			vCameraPosition.y += vMapBottomLeftCorner.y - vBottomFrustumIntersection.y;
		}
				
		// If the frustum's bottom edge is wider than the map, centre it rather than clamp it. With
		// map x 0..10 and frustum x -2..14 the shift is (10 - 12) * 0.5 = -1.
		if( Mathf.Abs(vBottomFrustumIntersection.x - vBottomFrustumLeftIntersection.x) > Mathf.Abs(vMapBottomLeftCorner.x - vMapBottomRightCorner.x) )
		{
			vCameraPosition.x += ( vMapBottomLeftCorner.x + vMapBottomRightCorner.x - ( vBottomFrustumLeftIntersection.x + vBottomFrustumIntersection.x ) ) * 0.5f;
		}
		
		else if( vBottomFrustumIntersection.x < vMapBottomLeftCorner.x )
		{
			// Otherwise, shift the camera by however far one side overhangs the map corners.
			vCameraPosition.x += vMapBottomLeftCorner.x - vBottomFrustumIntersection.x;
		}
		else if( vBottomFrustumLeftIntersection.x > vMapBottomRightCorner.x )
		{
			vCameraPosition.x += vMapBottomRightCorner.x - vBottomFrustumLeftIntersection.x;
		}
		
		return vCameraPosition;
	}
}
