using UnityEngine;
using System.Collections.Generic;

public class CM_TVCamera : CM_BaseCamera
{
	
	//************************************************
	// TVCamera Transforms
	//************************************************	
	private Transform		m_rTargetTransform;
	
	//************************************************
	// TVCamera Variables
	//************************************************	
	private Vector3			m_vCurrentLookAt 				= Vector3.zero;

	//************************************************
	// TVCamera Configuration
	//************************************************
	private float	 		m_TVCameraTrackLength 					= 0.8f;
	private float 			m_fMovement_Time 						= 0.5f;
	private float			m_fLook_Time							= 0.5f;
	private float 			m_fFoV_ZoomOut_ShortTime 				= 0.1f;
	private float 			m_fFoV_ZoomIn_LongTime 					= 100.0f;
	private float 			m_fFoV_ZoomIn_ShortTime 				= 0.5f;
	private float 			m_fSmallGridHeight 						= -10.0f; 
	private float 			m_fMediumGridHeight 					= -13.0f; 
	private float 			m_fBigGridHeight 						= -16.0f; 

	//************************************************
	// Constructor
	//************************************************
	public CM_TVCamera( Camera rCamera, CameraName eCameraName, CM_Level rGameLevel ): base(rCamera, eCameraName, rGameLevel){}
	
	//************************************************
	// Camera state virtual functionality
	//************************************************    		
	public override void Initialize( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition )
	{
		base.Initialize( ref vConcurringTargets, ref vTargetPosition );
		
		m_rTargetTransform = GameObject.Find( CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MOUSE] ).transform;
		
		Vector3 vDesiredPosition;
		float vDesiredFOV;
		Vector3 vDesiredLookAt;
		CalculatePositionFOVAndLookAt(ref vConcurringTargets, out vDesiredPosition, out vDesiredFOV, out vDesiredLookAt);
		m_rCamera.transform.position = vDesiredPosition;
		m_rCamera.fieldOfView = vDesiredFOV;
		m_vCurrentLookAt = vDesiredLookAt;
		m_rCamera.transform.rotation = CM_Utils.LookAtRotationQuaternion( m_rCamera.transform.forward, m_rCamera.transform.up, m_vCurrentLookAt - m_rCamera.transform.position, Vector3.back ) * m_rCamera.transform.rotation;
		// Since a LookAt is calculated none of these vectors is zero and thus no lerp is necessary
	}

	public override void Update( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition )
	{
		Vector3 vDesiredPosition;
		float vDesiredFOV;
		Vector3 vDesiredLookAt;
		CalculatePositionFOVAndLookAt(ref vConcurringTargets, out vDesiredPosition, out vDesiredFOV, out vDesiredLookAt);
		m_rCamera.transform.position = CM_Utils.SpringInterpolationVector( m_rCamera.transform.position, vDesiredPosition, m_fMovement_Time, Time.deltaTime, 1.0f);
		float vDeltaFOV = vDesiredFOV - m_rCamera.fieldOfView;
		float vFOVZoomTime = m_fFoV_ZoomOut_ShortTime;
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
		m_vCurrentLookAt = CM_Utils.SpringInterpolationVector( m_vCurrentLookAt, vDesiredLookAt, m_fLook_Time, Time.deltaTime, 1.0f);
		m_rCamera.transform.rotation = CM_Utils.LookAtRotationQuaternion( m_rCamera.transform.forward, m_rCamera.transform.up, m_vCurrentLookAt - m_rCamera.transform.position, Vector3.back ) * m_rCamera.transform.rotation;
		// Since a LookAt is calculated none of these vectors is zero and thus no lerp is necessary
	}


	private void CalculatePositionFOVAndLookAt( ref List<CM_WeightedTarget> vConcurringTargets, out Vector3 vPosition, out float vFoV, out Vector3 vLookAt )
	{
		vPosition = Vector3.zero;
		vLookAt = Vector3.zero;
		vFoV    = 0.0f;
		Vector3 vMapBottomLeftCorner = m_rGameLevel.WorldDescriptor.BottomLeftCorner;
		Vector3 vMapCenter= m_rGameLevel.WorldDescriptor.Center;
		vPosition = vMapBottomLeftCorner + (vMapCenter -  vMapBottomLeftCorner).normalized * 0.5f;
		if (m_rGameLevel.WorldDescriptor.SizeType == CM_WorldDescriptor.GridType.TYPE_SMALL)
		{
			vPosition.z = m_fSmallGridHeight;
		}
		else if (m_rGameLevel.WorldDescriptor.SizeType == CM_WorldDescriptor.GridType.TYPE_MEDIUM)
		{
			vPosition.z = m_fMediumGridHeight;
		}
		else if (m_rGameLevel.WorldDescriptor.SizeType == CM_WorldDescriptor.GridType.TYPE_BIG)
		{
			vPosition.z = m_fBigGridHeight;
		}
		
		vFoV = m_rCamera.fieldOfView;
		vLookAt = CalculateLookAtPosition( m_rTargetTransform.transform.position, m_rCamera.transform.position, Vector3.back);
	}

	private Vector3 CalculatePosition(Vector3 vDesiredTargetPosition, Vector3 vDesiredCameraPosition )
	{
		// TV Goal is position the camera always perpendicular and centered to the target at all times.
		// * Actually with full tracking the 2D camera would look at the target any time it has the possibility to move.
		// it's a compromise between showing the target in the centered and not losing the target.
		Vector3 vTVPosition = Vector3.zero;
		// Increment
		float vGridSizeY = m_rGameLevel.WorldDescriptor.GridSize.y;
		// Target desired positionY inside camera axis
		float vTargetPositionY = -m_rGameLevel.WorldDescriptor.FromWorldToGridPosition(vDesiredTargetPosition).y;
		if (vTargetPositionY < 0.0f) 
		{
			vTargetPositionY = 0.0f;
		}
		else if (vTargetPositionY > vGridSizeY)
		{
			vTargetPositionY = vGridSizeY;
		}
		// Center pivot point camera
		float vTargetDeltaCenter = vGridSizeY * 0.5f - vTargetPositionY;
		// Increment between center point and desired track coverage
		float vBaseTargetDistanceFromCenter = vTargetDeltaCenter * m_TVCameraTrackLength;
		Vector3 vBaseTVAdjustedCameraForward = m_rGameLevel.WorldDescriptor.FromGridToWorldPosition( new Vector3(0, -( vGridSizeY * 0.5f) + vBaseTargetDistanceFromCenter,0) );
		
		vTVPosition = new Vector3(vDesiredCameraPosition.x, vBaseTVAdjustedCameraForward.y, vDesiredCameraPosition.z);
       
		return vTVPosition;
	}

	private Vector3 CalculateLookAtPosition(Vector3 vDesiredTargetPosition, Vector3 vDesiredCameraPosition, Vector3 vWorldUp)
	{
		// TV tries to adjust the lookat to not show borders outside the map if possible
		Vector3 vCameraLookAt = vDesiredTargetPosition;
		float vThresholdX = 0.5f; 
		float vThresholdY = 0.3f; 
		
		Vector3 vCameraToTarget = vDesiredTargetPosition - vDesiredCameraPosition;
		Vector3 vCameraToFarRightTop =  m_rGameLevel.WorldDescriptor.TopRightCorner - vDesiredCameraPosition;
				
		if (vCameraToTarget.x >  vCameraToFarRightTop.x * vThresholdX)
		{
			vCameraToTarget.x = vCameraToFarRightTop.x * vThresholdX;
		}
		else if (vCameraToTarget.x <  vCameraToFarRightTop.x * vThresholdY)
		{
			vCameraToTarget.x =  vCameraToFarRightTop.x * vThresholdY;
		}
		
		if (Mathf.Abs(vCameraToTarget.y) > Mathf.Abs( vCameraToFarRightTop.y * vThresholdX ))
		{
			vCameraToTarget.y =  vCameraToFarRightTop.y * vThresholdX;
		}
		
		vCameraLookAt = vCameraToTarget + vDesiredCameraPosition;
		
		return vCameraLookAt;
	}

}
