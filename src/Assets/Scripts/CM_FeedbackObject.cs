/*
 * Runs one pooled on-screen feedback through a small state machine. Init finds the animation and
 * plane children once, sizes and textures the plane, places the object at its target plus an
 * offset, and starts the enter clip, or the middle clip when there is no enter clip. Update moves
 * from enter to middle when the clip stops and replays middle; once no KeepAlive has come within
 * the keep-alive window, it plays the exit clip or releases at once. LateUpdate re-places the
 * object on its target after that frame's movement. Release resets the state to none, which hides
 * the plane and makes IsAlive false.
 */
using UnityEngine;

// CM_FeedbackObject		One pooled feedback of CM_FeedbackGenerator. Prefab: root (this component) -> "feedback_anim" (Animation
//				playing the enter/middle/exit clips) -> "feedback_obj" (the textured plane, local position zero).
//				After Init it plays enter, then middle (replayed) while its owner calls KeepAlive every frame, then exit.
public class CM_FeedbackObject : MonoBehaviour
{
	private enum States
	{
		STATE_NONE = -1,
		STATE_ENTER = 0,
		STATE_MIDDLE,
		STATE_EXIT
	}

	// Game time a feedback survives without KeepAlive (owners refresh it every frame)
	private static readonly float m_sfKeepAliveTimeLength = 0.1f;

	/// <summary>
	/// STATE_NONE marks a free object; IsAlive reads only this field.
	/// </summary>
	private States m_eCurrentState = States.STATE_NONE;
	private FeedbackData m_rData = null;
	private Transform m_rTarget = null;
	private float m_fKeepAliveTimestamp = 0.0f;
	private bool m_bVisible = true;

	private GameObject m_rAnimObject = null;
	private GameObject m_rPlaneObject = null;
	private Vector3 m_vPrefabPlaneScale = Vector3.one;
	private Vector3 m_vOriginalScale = Vector3.one;

	#region Properties
	public bool IsAlive
	{
		get { return m_eCurrentState != States.STATE_NONE; }
	}

	public bool Active
	{
		set { gameObject.SetActive( value ); }
	}

	public bool Visible
	{
		set
		{
			m_bVisible = value;
			UpdatePlaneVisibility();
		}
	}

	// Plane scale of this kind of feedback (prefab plane scale times FeedbackData.m_vLocalScale)
	public Vector3 OriginalScale
	{
		get { return m_vOriginalScale; }
	}

	public Vector3 PlaneLocalScale
	{
		get { return m_rPlaneObject.transform.localScale; }
		set { m_rPlaneObject.transform.localScale = value; }
	}

	public Vector3 PlaneLocalPosition
	{
		set { m_rPlaneObject.transform.localPosition = value; }
	}
	#endregion

	#region Feedback API
	// Init		Starts the feedback: rParent (optional) is followed at FeedbackData.m_vLocalPosition, iTextureId picks the
	//			texture of FeedbackData.m_rTextureDict.
	public void Init( FeedbackData rData, GameObject rParent, int iTextureId )
	{
		// The child lookup runs only on the first Init. The prefab plane scale is captured before
		// any Init rescales the plane, so reusing the object does not compound the scale.
		if ( m_rPlaneObject == null )
		{
			m_rAnimObject = CM_Utils.FindInChildren( gameObject, CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_ANIM ] );
			m_rPlaneObject = CM_Utils.FindInChildren( gameObject, CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_OBJ ] );
			m_vPrefabPlaneScale = m_rPlaneObject.transform.localScale;
		}

		m_rData = rData;
		m_rTarget = ( rParent != null ) ? rParent.transform : null;

		// Example: a prefab plane scale of (2, 2, 1) and a data scale of (0.5, 0.5, 1) give (1, 1,
		// 1) on every Init.
		m_vOriginalScale = new Vector3( m_vPrefabPlaneScale.x * rData.m_vLocalScale.x, m_vPrefabPlaneScale.y * rData.m_vLocalScale.y, m_vPrefabPlaneScale.z * rData.m_vLocalScale.z );
		m_rPlaneObject.transform.localScale = m_vOriginalScale;
		m_rPlaneObject.transform.localPosition = Vector3.zero;

		TextureInfo rTextureInfo = null;
		// An unknown texture id, or a null entry, leaves the material's previous offset and scale
		// in place.
		if ( rData.m_rTextureDict.TryGetValue( iTextureId, out rTextureInfo ) && rTextureInfo != null )
		{
			Material rMaterial = m_rPlaneObject.renderer.material;
			rMaterial.SetTextureOffset( "_MainTex", new Vector2( rTextureInfo.m_rectNormalizedFrame.x, rTextureInfo.m_rectNormalizedFrame.y ) );
			rMaterial.SetTextureScale( "_MainTex", new Vector2( rTextureInfo.m_rectNormalizedFrame.width, rTextureInfo.m_rectNormalizedFrame.height ) );
		}

		gameObject.SetActive( true );
		m_bVisible = true;
		// Init counts as a keep-alive, so the first Update does not expire the feedback.
		m_fKeepAliveTimestamp = Time.time;
		FollowTarget();

		if ( rData.m_rAnimationEnter != null )
		{
			PlayClip( rData.m_rAnimationEnter );
			m_eCurrentState = States.STATE_ENTER;
		}
		else
		{
			PlayClip( rData.m_rAnimationMiddle );
			m_eCurrentState = States.STATE_MIDDLE;
		}

		UpdatePlaneVisibility();
	}// !Init()

	public void KeepAlive()
	{
		m_fKeepAliveTimestamp = Time.time;
	}// !KeepAlive()
	#endregion

	#region MonoBehaviour
	public void Update()
	{
		switch ( m_eCurrentState )
		{
		case States.STATE_ENTER:
			if ( !m_rAnimObject.animation.isPlaying )
			{
				PlayClip( m_rData.m_rAnimationMiddle );
				m_eCurrentState = States.STATE_MIDDLE;
			}
			break;
		case States.STATE_MIDDLE:
			// The clip is replayed only when a middle clip exists. With none, the object stays in
			// middle until the keep-alive lapses.
			if ( m_rData.m_rAnimationMiddle != null && !m_rAnimObject.animation.isPlaying )
			{
				PlayClip( m_rData.m_rAnimationMiddle );
			}
			break;
		case States.STATE_EXIT:
			if ( !m_rAnimObject.animation.isPlaying )
			{
				Release();
			}
			break;
		default:
			break;
		}

		// This check runs after the state switch above, so an enter that just turned into middle
		// can expire in the same frame. Example: the last KeepAlive at 3.00 and Time.time at 3.15
		// gives 0.15 > 0.1, so the feedback ends.
		if ( ( m_eCurrentState == States.STATE_ENTER || m_eCurrentState == States.STATE_MIDDLE ) &&
			 Time.time - m_fKeepAliveTimestamp > m_sfKeepAliveTimeLength )
		{
			if ( m_rData.m_rAnimationExit != null )
			{
				PlayClip( m_rData.m_rAnimationExit );
				m_eCurrentState = States.STATE_EXIT;
			}
			else
			{
				Release();
			}
		}
	}// !Update()

	public void LateUpdate()
	{
		if ( IsAlive )
		{
			FollowTarget();
		}
	}// !LateUpdate()
	#endregion

	#region Private
	private void PlayClip( AnimationClip rClip )
	{
		if ( rClip != null )
		{
			m_rAnimObject.animation.clip = rClip;
			m_rAnimObject.animation.Play();
		}
	}// !PlayClip()

	private void FollowTarget()
	{
		if ( m_rTarget != null )
		{
			transform.position = m_rTarget.position + m_rData.m_vLocalPosition;
		}
	}// !FollowTarget()

	private void Release()
	{
		// The GameObject stays active; only the plane is hidden and the target dropped.
		m_eCurrentState = States.STATE_NONE;
		m_rTarget = null;
		UpdatePlaneVisibility();
	}// !Release()

	private void UpdatePlaneVisibility()
	{
		// The plane shows only while the feedback is both visible and alive. Setting Visible to
		// true on a released object leaves the plane hidden.
		m_rPlaneObject.SetActive( m_bVisible && IsAlive );
	}// !UpdatePlaneVisibility()
	#endregion
}// !CM_FeedbackObject
