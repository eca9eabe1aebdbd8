using UnityEngine;

public class CM_CameraManager_Simple : MonoBehaviour {
	
	// Use this for initialization
	public void Awake () {
		if ( CM_GameConfig.Instance().UseAdMobPlugin ||
			CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE ) {
			
			// La camera normalizzata del gameplay deve rimanere dentro ai confini del banner + safe area padding.
			Rect kRect = gameObject.camera.rect;
			kRect.width = 1.0f;
			kRect.height = CM_Utils.LandscapeHeightNormalized;
			kRect.y = CM_Utils.LandscapeVerticalOffsetNormalized;
			gameObject.camera.rect = kRect;
		}
	}
	
}
