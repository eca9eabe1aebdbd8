/*
 * Shared base for the game's cameras. The constructor fits the Unity camera's viewport rect around
 * the HUD strip for the current device orientation and leaves the camera's GameObject inactive.
 * Initialize attaches an AudioListener and activates the object. Update is an empty per-frame hook
 * that derived cameras override with the same target list and target position. Shutdown removes
 * the listener and deactivates the object again. The protected helpers project the view frustum
 * onto the z = 0 level plane and pick a field of view that fits a set of weighted targets, and
 * IsPointIntoCameraViewport tests screen input against this camera's rect.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_BaseCamera
{
	/// <summary>
	/// CAM_NONE = -1 marks no camera, and CAM_COUNT follows the last real entry, so it equals the
	/// number of named cameras (4).
	/// </summary>
	public enum CameraName
	{
		CAM_NONE = -1,
		CAM_INTRO = 0,
		CAM_EDIT,
		CAM_PAN,
		CAM_TV,
		CAM_COUNT
	};
	
	private enum FrustumPlanes
	{
		FRUSTUM_LEFT_PLANE = 0,
		FRUSTUM_RIGHT_PLANE,
		FRUSTUM_BOTTOM_PLANE,
		FRUSTUM_TOP_PLANE,
		FRUSTUM_NEAR_PLANE,
		FRUSTUM_FAR_PLANE
	};
	
	protected Camera		m_rCamera;
	protected	CM_Level	m_rGameLevel;
	
	protected CameraName	m_eCameraName = CameraName.CAM_NONE;
	
	//============================================================================
	public CM_BaseCamera( Camera rCamera, CameraName eCameraName, CM_Level rGamelLevel)
	{
		m_rCamera = rCamera;
		m_eCameraName = eCameraName;
		m_rGameLevel = rGamelLevel;

		// Rect values are normalized screen fractions (0..1). In landscape a strip on the left, as
		// wide as the bottom HUD's reference width, is left free, and the vertical placement comes
		// from the landscape offset and height. Otherwise a strip at the bottom is left free.
		switch( CM_Utils.DeviceOrientationType )
		{
		case CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE:
			{				
				float fScreenOffset = CM_GUILayouts.BottomHUDRefSize.x / CM_Utils.RefScreenSize.x;

				rCamera.rect = new Rect(fScreenOffset, CM_Utils.LandscapeVerticalOffsetNormalized, 1.0f - fScreenOffset, CM_Utils.LandscapeHeightNormalized);
			}
			break;
		default:
			{
				// For example, a HUD 200 units tall on a 1000-unit reference screen gives 0.2, so
				// without ads the rect is (0, 0.2, 1, 0.8).
				float fScreenOffset = CM_GUILayouts.BottomHUDRefSize.y / CM_Utils.RefScreenSize.y;
				
				// With the ad plugin enabled the rect starts higher by
				// LandscapeVerticalOffsetNormalized and loses the same amount of height, so its
				// top edge stays at 1.
				if(CM_GameConfig.Instance().UseAdMobPlugin) 
				{
					rCamera.rect = new Rect(0.0f, fScreenOffset + CM_Utils.LandscapeVerticalOffsetNormalized, 1.0f, 1.0f - fScreenOffset - CM_Utils.LandscapeVerticalOffsetNormalized);
				}
				else 
				{
					rCamera.rect = new Rect(0.0f, fScreenOffset, 1.0f, 1.0f - fScreenOffset);
				}
			}
			break;
		}
		
		// Cameras start inactive and stay so until Initialize is called on them.
		m_rCamera.gameObject.SetActive (false);
	}
	
	//============================================================================
	public Camera MyCamera
	{
		get { return m_rCamera; }
	}
	
	//============================================================================
	public	virtual bool 	GestureIsActive
	{
		get { return false; }
	}
	
	//============================================================================
	public virtual void Initialize( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition )
	{
		// The listener is added only when missing, so repeated Initialize calls do not stack
		// listeners; Shutdown removes it again.
		if(m_rCamera.gameObject.GetComponent<AudioListener>() == null) 
		{
			m_rCamera.gameObject.AddComponent<AudioListener>();
		}
        
		m_rCamera.gameObject.SetActive(true);
	}
	//============================================================================
	public virtual void Update( ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition )
	{
	}
	
	//============================================================================
	public void Shutdown()
	{
		// Mirrors Initialize by dropping the listener and deactivating the GameObject; the Camera
		// reference itself is kept, so Initialize can be called again later.
		if(m_rCamera.gameObject.GetComponent<AudioListener>()!= null) 
		{
			GameObject.Destroy(m_rCamera.gameObject.GetComponent<AudioListener>());
		}
		
		m_rCamera.gameObject.SetActive (false);
	}
	
	//============================================================================
	protected void FrustumWithFloorIntersection( Camera rCamera, out Vector3 vLeftBottomPoint, out Vector3 vRightBottomPoint, out Vector3 vLeftTopPoint, out Vector3 vRightTopPoint )
	{
		vLeftBottomPoint = Vector3.zero;
		vRightBottomPoint = Vector3.zero;
		vLeftTopPoint = Vector3.zero;
		vRightTopPoint = Vector3.zero;
		
		// Full frustum height at the far clip distance, 2 * far * tan(fov / 2); the corner offsets
		// below halve it again. With far = 100 and fov = 60 this is 2 * 100 * 0.577, about 115.5,
		// so each corner sits about 57.7 above or below the far-plane centre.
		float heightHalfAtDistance = 2.0f * rCamera.farClipPlane * Mathf.Tan(rCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float widthHalfAtDistance = heightHalfAtDistance * rCamera.aspect;
		
		Vector3 vCamRight = rCamera.transform.right;
		Vector3 vCamUp = rCamera.transform.up;
		
		// Centre of the far plane, on the view axis.
		Vector3 vFarPoint = rCamera.transform.position + rCamera.transform.forward * rCamera.farClipPlane;
		
		Vector3 vCorner1 = -vCamRight*widthHalfAtDistance*0.5f + -vCamUp*heightHalfAtDistance*0.5f;
		Vector3 vCorner2 = vCamRight*widthHalfAtDistance*0.5f + -vCamUp*heightHalfAtDistance*0.5f;
		Vector3 vCorner3 = -vCamRight*widthHalfAtDistance*0.5f + vCamUp*heightHalfAtDistance*0.5f;
		Vector3 vCorner4 = vCamRight*widthHalfAtDistance*0.5f + vCamUp*heightHalfAtDistance*0.5f;
		
		Vector3 vCorner1Point = vFarPoint + vCorner1;
		Vector3 vCorner2Point = vFarPoint + vCorner2;
		Vector3 vCorner3Point = vFarPoint + vCorner3;
		Vector3 vCorner4Point = vFarPoint + vCorner4;	
		
		// Plane through the origin with normal -z, which is the z = 0 floor that all corner rays
		// are intersected with.
		Plane levelPlane = new Plane(Vector3.back, Vector3.zero);
		
		// Each output is where the ray from the camera through the matching far-plane corner meets
		// the floor; corners 1 and 2 are the bottom ones, 3 and 4 the top ones.
		vLeftBottomPoint = CM_Utils.RayPlaneIntersection(levelPlane, rCamera.transform.position, (vCorner1Point - rCamera.transform.position).normalized);
		vRightBottomPoint = CM_Utils.RayPlaneIntersection(levelPlane, rCamera.transform.position, (vCorner2Point - rCamera.transform.position).normalized);
		vLeftTopPoint = CM_Utils.RayPlaneIntersection(levelPlane, rCamera.transform.position, (vCorner3Point - rCamera.transform.position).normalized);
		vRightTopPoint = CM_Utils.RayPlaneIntersection(levelPlane, rCamera.transform.position, (vCorner4Point - rCamera.transform.position).normalized);
	}
	//============================================================================
	protected void OrthoFrustumWithFloorIntersection( Camera rCamera, out Vector3 vLeftBottomPoint, out Vector3 vRightBottomPoint, out Vector3 vLeftTopPoint, out Vector3 vRightTopPoint )
	{
		vLeftBottomPoint = Vector3.zero;
		vRightBottomPoint = Vector3.zero;
		vLeftTopPoint = Vector3.zero;
		vRightTopPoint = Vector3.zero;
		
		// orthographicSize is half the view height, so half the width is that times aspect; size 5
		// with aspect 1.5 gives half extents of 7.5 by 5.
		Vector3 vHorizHalf = rCamera.orthographicSize * rCamera.aspect * rCamera.transform.right;
		Vector3 vVertHalf = rCamera.orthographicSize * rCamera.transform.up;
		
		Vector3 vBottomLeftPlanePoint = rCamera.transform.position - vHorizHalf - vVertHalf;
		Vector3 vBottomRightPlanePoint = rCamera.transform.position + vHorizHalf - vVertHalf;
		Vector3 vTopLeftPlanePoint = rCamera.transform.position - vHorizHalf + vVertHalf;
		Vector3 vTopRightPlanePoint = rCamera.transform.position + vHorizHalf + vVertHalf;	
		
		Plane levelPlane = new Plane(Vector3.back, Vector3.zero);
		
		// Orthographic view rays are parallel, so each corner of the view rectangle around the
		// camera position is cast along the camera's forward direction onto the floor.
		vLeftBottomPoint = CM_Utils.RayPlaneIntersection(levelPlane, vBottomLeftPlanePoint, rCamera.transform.forward);
		vRightBottomPoint = CM_Utils.RayPlaneIntersection(levelPlane, vBottomRightPlanePoint, rCamera.transform.forward);
		vLeftTopPoint = CM_Utils.RayPlaneIntersection(levelPlane, vTopLeftPlanePoint, rCamera.transform.forward);
		vRightTopPoint = CM_Utils.RayPlaneIntersection(levelPlane, vTopRightPlanePoint, rCamera.transform.forward);
	}
	
	//============================================================================
	protected void BottomFrustumWithFloorIntersection( Camera rCamera, out Vector3 vLeftBottomPoint, out Vector3 vRightBottomPoint )
	{
		vLeftBottomPoint = Vector3.zero;
		vRightBottomPoint = Vector3.zero;
		
		Vector3 vTmp1 = Vector3.zero;
		Vector3 vTmp2 = Vector3.zero;
		
		// Reuses the perspective version and discards the two top corners.
		FrustumWithFloorIntersection(rCamera, out vLeftBottomPoint, out vRightBottomPoint, out vTmp1, out vTmp2);
	}
	
	//============================================================================
	protected float Camera_CalculateAdjustedFOV( Camera rCamera, float fMinimumFOV, ref List<CM_WeightedTarget> vConcurringTargets, ref Vector3 vTargetPosition  )
	{
		//finding intersection of rays from camera to targets with camera far plane
		if(vConcurringTargets.Count == 1) 
		{
			// A single target leaves nothing to frame, so the result is the minimum FOV when a
			// positive one is given, otherwise the camera's current field of view.
			if(fMinimumFOV > 0.0f) 
			{
				return fMinimumFOV;
			}
			return rCamera.fieldOfView;
		}
		
		// The ray from the camera toward each target is extended until it meets this plane, which
		// is built from the camera's z plus the far clip distance, so targets at different depths
		// are compared at one common depth.
		List<Vector3> vTargetsOnFarPlane = new List<Vector3>();
		Plane rCameraFarPlane = new Plane(-rCamera.transform.forward, rCamera.transform.position.z + rCamera.farClipPlane);
		foreach(CM_WeightedTarget rTarget in vConcurringTargets) 
		{
			float fDistanceFromCamera = 0.0f;
			Ray rRay = new Ray(rCamera.transform.position, (rTarget.Position - rCamera.transform.position).normalized);
			
			rCameraFarPlane.Raycast( rRay, out fDistanceFromCamera);
			Vector3 vInterestPoint = rCamera.transform.position + rRay.direction * fDistanceFromCamera;

			vTargetsOnFarPlane.Add(vInterestPoint);
		}
		
		List<Vector3> vTargetsAtZero = new List<Vector3>();
		// Each projected point becomes a 2D offset from this point on the view axis, measured
		// along the camera's right and up axes with z dropped, so the bounding box below measures
		// how far the targets spread as seen from the camera.
		Vector3 vNearPoint = rCamera.transform.position + rCamera.transform.forward * rCamera.farClipPlane;
		foreach(Vector3 vPoint in vTargetsOnFarPlane) 
		{
			Vector3 vLocalSpace = vPoint - vNearPoint;
			
			Vector3 vOffset = vLocalSpace;
			vLocalSpace.x = Vector3.Dot(vOffset,rCamera.transform.right);
			vLocalSpace.y = Vector3.Dot(vOffset,rCamera.transform.up);
			vLocalSpace.z = 0.0f;
			
			vTargetsAtZero.Add(vLocalSpace);
		}
		
		Vector3 vLocalMinimum = Vector3.zero;
		Vector3 vLocalMaximum = Vector3.zero;
		// Only the x and y differences of the resulting min and max corners feed the FOV below.
		CM_Utils.ComputeAABB( ref vTargetsAtZero, ref vLocalMinimum, ref vLocalMaximum );
		
		//x & y in camera coordinates
		Vector3 vHorizontalMin = new Vector3(vLocalMinimum.x,vLocalMaximum.y,0.0f);
		Vector3 vHorizontalMax = new Vector3(vLocalMaximum.x,vLocalMinimum.y,0.0f);
		
		//x & y in world space coordinates
		Vector3 vWorldMinimum = new Vector3(Vector3.Dot(vLocalMinimum,Vector3.right),Vector3.Dot(vLocalMinimum,Vector3.up),0.0f);
		Vector3 vWorldMaximum = new Vector3(Vector3.Dot(vLocalMaximum,Vector3.right),Vector3.Dot(vLocalMaximum,Vector3.up),0.0f);
		Vector3 vWorldHMin = new Vector3(Vector3.Dot(vHorizontalMin,Vector3.right),Vector3.Dot(vHorizontalMin,Vector3.up),0.0f);
		Vector3 vWorldHMax = new Vector3(Vector3.Dot(vHorizontalMax,Vector3.right),Vector3.Dot(vHorizontalMax,Vector3.up),0.0f);
		
		//back to 3D, global coordinates
		vWorldMinimum += vNearPoint;
		vWorldMaximum += vNearPoint;
		vWorldHMin += vNearPoint;
		vWorldHMax += vNearPoint;
		
		float fHorizFOVRad = 0.0f;
		
		// By default the FOV is the vertical angle whose view, widened by aspect, spans the box
		// width at the distance to vTargetPosition; when the box is narrower than the screen
		// shape, the height decides instead. Example: width 20, height 5, aspect 2 and distance 10
		// give ratio 4, which is not below 2, so the FOV is 2 * atan(0.5 * 10 / 10), about 53.1.
		if(vConcurringTargets.Count > 1) 
		{
			float fWidth = vLocalMaximum.x - vLocalMinimum.x;
			float fHeigth = vLocalMaximum.y - vLocalMinimum.y;
			
			//parecchio approssimativo
			float fShapeRatio = fWidth/fHeigth;
			float fDistance = (vTargetPosition - rCamera.transform.position).magnitude;

			// Rad2Deg converts the angle, so the value is in degrees like Camera.fieldOfView
			// despite the variable's name.
			fHorizFOVRad = 2.0f * Mathf.Atan( 0.5f * (fWidth / rCamera.aspect) / fDistance ) * Mathf.Rad2Deg;
			
			if(fShapeRatio < rCamera.aspect) 
			{
				fHorizFOVRad = 2.0f * Mathf.Atan( 0.5f * fHeigth / fDistance ) * Mathf.Rad2Deg;
			}
		}
		
		// The minimum FOV acts as a floor only when it is positive.
		if(fMinimumFOV > 0.0f && fHorizFOVRad < fMinimumFOV) 
		{
			fHorizFOVRad = fMinimumFOV;
		}
		return fHorizFOVRad;
	}
	
	//============================================================================
	public bool IsPointIntoCameraViewport( Vector3 vPoint )
	{
		bool bPointIsValid = false;
		
		// vPoint is a pixel position. ScreenToViewportPoint maps it relative to this camera's
		// rect, so a touch on the HUD strip left free by the constructor falls outside 0..1. Edges
		// count as inside, and z is ignored.
		Vector3 vViewportPoint = m_rCamera.ScreenToViewportPoint(vPoint);
		if(vViewportPoint.x >= 0.0f && vViewportPoint.x <= 1.0f && vViewportPoint.y >= 0.0f && vViewportPoint.y <= 1.0f)
		{
			bPointIsValid = true;
		}
		
		return bPointIsValid;
	}
}
