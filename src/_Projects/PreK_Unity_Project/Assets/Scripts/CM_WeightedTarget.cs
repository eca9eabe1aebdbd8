/*
 * Gives a level object a time-varying weight and registers it with a camera manager at
 * construction. Each int state added with AddState carries a base weight and a boost. Entering a
 * state sets the boost to its full value and interpolates it toward 0 over the boost length, and
 * Weight returns the base plus what remains. Update must run each frame to advance that
 * interpolation. UpdateOffScreenFeedback keeps a feedback marker at a position supplied by the
 * camera manager while the object's renderer is not visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_WeightedTarget
{
	private struct StateWeightInfo
	{
		public float fStateWeight;
		public float fWeightBoost;
		public float fBoostLenght;
		
		public StateWeightInfo( float _fStateWeight, float _fWeightBoost, float _fBoostLenght )
		{
			fStateWeight = _fStateWeight;
			fWeightBoost = _fWeightBoost;
			fBoostLenght = _fBoostLenght;
		}
	};
	
	private CM_CameraManager	m_rCameraManager;
	private CM_LevelObject		m_rLevelObject;
	private Renderer			m_rObjectRenderer;
	
	/// <summary>
	/// Stays -1 until a CurrentState assignment succeeds; Weight returns 0 while the current state
	/// has no entry.
	/// </summary>
	private int					m_iCurrentStateName		= -1;
	private CM_FloatInterpolator m_rFloatInterpolator;
	private	Dictionary<int, StateWeightInfo> m_rStateDict;
	
	private CM_FeedbackGenerator m_rFeedbackGenerator;
	private CM_FeedbackObject m_rFeedbackObject;

	//============================================================================
	public CM_WeightedTarget( 	CM_CameraManager rCameraManager, 
								CM_LevelObject rLevelObject, 
								CM_FeedbackGenerator rFeedbackGenerator )
	{
		m_rFloatInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		m_rStateDict = new Dictionary<int, StateWeightInfo>();
		rCameraManager.RegisterWeightedTarget(this);
		m_rCameraManager = rCameraManager;
		m_rLevelObject = rLevelObject;
		// The renderer is searched in the object's children. If none is found, only a warning is
		// logged, and isVisible then stays false, so the object is always treated as off-screen.
		m_rObjectRenderer = CM_Utils.FindRendererInChildren(rLevelObject.gameObject);
		m_rFeedbackGenerator = rFeedbackGenerator;
		
		if(m_rObjectRenderer == null) 
		{
			Debug.LogWarning("ATTENZIONE: Impossibile ricavare il renderer per l'oggetto \"" + rLevelObject.name + "\"");
		}
		
	}
	
	//============================================================================
	public Vector3 Position
	{
		get {	return m_rLevelObject.transform.position;	}
	}
	
	//============================================================================
	public bool isVisible
	{
		get {	return m_rObjectRenderer != null && m_rObjectRenderer.isVisible;}
	}
	
	//============================================================================
	public int CurrentState
	{
		get {	return m_iCurrentStateName;}
		set 
		{	
			// Only states added with AddState are accepted; anything else leaves the state
			// unchanged and logs a warning only in debug builds. Reassigning the current state
			// restarts its boost. Example: weight 1, boost 2 and length 0.5 give 3 right after the
			// change, falling toward 1 over 0.5 s.
			if(m_rStateDict.ContainsKey(value)) 
			{
				m_iCurrentStateName = value;
				StateWeightInfo rWeightInfo = m_rStateDict[m_iCurrentStateName];
				m_rFloatInterpolator.SetInterpolationValues( rWeightInfo.fWeightBoost, 0.0f, Time.time, Time.time + rWeightInfo.fBoostLenght, CM_IntMethod.Options.OPT_NONE );
			}
			else if(Debug.isDebugBuild)
			{
				Debug.LogWarning("ATTENZIONE: Richiesta transizione ad uno stato inesistente (" + value + ") per un'istanza di CM_WeightedTarget");
			}
		}
	}
	
	//============================================================================
	public float Weight
	{
		get 
		{
			if(m_rStateDict.ContainsKey(m_iCurrentStateName)) 
			{
				StateWeightInfo rStateWeight = m_rStateDict[m_iCurrentStateName];
				return rStateWeight.fStateWeight + m_rFloatInterpolator.CurrentValue;
			}
			else if(Debug.isDebugBuild)
			{
				Debug.LogWarning("ATTENZIONE: Impossibile calcolare il peso corrente per un'istanza di CM_WeightedTarget, stato inesistente (" + m_iCurrentStateName + ")");
			}
			return 0.0f;
		}
	}
	
	//============================================================================
	public void AddState(int iStateName, float fStateWeight, float fWeightBoost, float fBoostLength)
	{
		// Dictionary.Add throws an ArgumentException if the state was already added.
		m_rStateDict.Add( iStateName,  new StateWeightInfo(fStateWeight, fWeightBoost, fBoostLength));
	}
	
	//============================================================================
	public void Update()
	{
		// Advances the boost interpolation to Time.time; Weight reads the result through
		// CurrentValue.
		m_rFloatInterpolator.Update(Time.time);
	}

	//============================================================================
	public void UpdateOffScreenFeedback()
	{
		bool	bCalculatedPositionIsValid = false;
		
		if(!isVisible) 
		{
			Vector3 vOutPosition = Vector3.zero;

			// The manager decides whether a marker position exists for this world point; if not,
			// the marker is left untouched for this call.
			bCalculatedPositionIsValid = m_rCameraManager.CalculateOffScreenFeedbackPosition(m_rLevelObject.transform.position, out vOutPosition);

			if(bCalculatedPositionIsValid) 
			{
				// The marker is requested once and reused, and KeepAlive is called on every call
				// that positions it.
				if(m_rFeedbackObject == null) 
				{
					m_rFeedbackObject = m_rFeedbackGenerator.RunFeedback(CM_FeedbackGenerator.FeedbackName.FEED_MOUSE_CONFUSED);
				}
				
				m_rFeedbackObject.transform.position = vOutPosition;
				
				m_rFeedbackObject.KeepAlive();
			}
		}
		else 
		{
			// Once the object is visible, the reference is dropped without further calls, so the
			// next off-screen spell requests a new marker.
			m_rFeedbackObject = null;
		}
	}
}
