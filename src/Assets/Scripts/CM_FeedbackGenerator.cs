using UnityEngine;
using System.Collections.Generic;

// FeedbackData contains all the data used by every instance of CM_FeedbackGenerator to create feedbacks automatically. The generator uses an hashtable to retrieve the correct set of feedback data depending on which kind
// of feedback need to be played. 
public class FeedbackData {
	/// <summary>
	/// Enter and Exit may be null, as they are for PEN and FINGER. Middle is never assigned in this
	/// file.
	/// </summary>
	public AnimationClip m_rAnimationEnter;
	public AnimationClip m_rAnimationMiddle;
	public AnimationClip m_rAnimationExit;
	/// <summary>
	/// Keyed by texture id. Only key 0 is filled here, and that is the id the overloads without
	/// iTextureId pass.
	/// </summary>
	public Dictionary<int, TextureInfo> m_rTextureDict;
	public Vector3 m_vLocalPosition;
	public Vector3 m_vLocalScale;

	public FeedbackData(){
		m_rAnimationEnter = null;
		m_rAnimationMiddle = null;
		m_rAnimationExit = null;
		m_rTextureDict = new Dictionary<int, TextureInfo>();
		m_vLocalPosition = Vector3.zero;
		m_vLocalScale = Vector3.one;
	}
}

/// <summary>
/// This is a pool of CM_FeedbackObject instances. 10 are created in Awake and more are added on
/// demand; instances are never removed.
/// </summary>
public class CM_FeedbackGenerator : MonoBehaviour {
	////////////
	//
	//	ENUM
	//
	
	// NOTE: This enum is used to access into different sets of feedback datas. Please always add new feedbacks after the last one.
	public enum FeedbackName{
		/// <summary>
		/// The values are the dictionary keys. Every member needs a record in
		/// LoadResourcesAndCreateHashMap, otherwise RunFeedback throws KeyNotFoundException for it.
		/// </summary>
		FEED_MOUSE_CONFUSED = 0,
		FEED_CAT_CONFUSED,
		FEED_RODENT_SURPRISED,
		FEED_WARNING,
		FEED_PEN,
		FEED_FINGER
	};
	
	////////////
	//
	//	PRIVATE
	//
	
	// m_aFeedbacks				An array containing all the instances of CM_FeedbackObject the Generator has to manage
	private List<CM_FeedbackObject> m_aFeedbacks = new List<CM_FeedbackObject>();
	// m_iNumOfFeedbacks		The number of CM_FeedbackObject instances contained in the array (see above)
	private int m_iNumOfFeedbacks = 10;
	// m_dAnimations			m_dAnimations is the dictionary with feedback resources and data. Every instance of the CM_FeedbackObject uses data stored in the dictionary
	// @private
	private Dictionary<FeedbackName, FeedbackData> m_dAnimations = new Dictionary<FeedbackName, FeedbackData>();
	
	////////////
	//
	//	EXPOSED
	//
	
	// m_goPrefabs				Reference to the Prefab asset CM_FeedbackGenerator instantiates in Awake()
	public GameObject m_goPrefabs;
	
	//////////////
	//
	//	MONOBEHAVIOUR
	//
	
	// OnEnable		Unity magic function
	public void OnEnable(){
	}
	
	// Awake		Unity magic function that initializes internal data. CM_FeedbackGenerator creates the container with the
	//			feedback instances and the dictionary with data.
	// @public
	public void Awake(){
		// GetFirstFree finds this container again by name. The name must stay unique and the
		// object active, because GameObject.Find skips inactive objects.
		GameObject rContainer = new GameObject( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER ] );
		for (int i = 0; i < m_iNumOfFeedbacks; ++i ) {
			m_aFeedbacks.Add (CreateFeedback(rContainer, i));
		}
		LoadResourcesAndCreateHashMap ();
	}
	
	//
	// Private
	//
	
	// CreateFeedback		Creates a new feedback instance
	// @private
	private CM_FeedbackObject CreateFeedback(GameObject rParentNode, int iIndex){
		// The following method instantiates the prefab and parents it to the given container object
		GameObject newFeedback = Instantiate (m_goPrefabs) as GameObject;
		newFeedback.transform.parent = rParentNode.transform;
		// Instances are named the container label followed by the index, for example label + "0"
		// to label + "9".
		newFeedback.name = CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER ] + iIndex;
		return newFeedback.GetComponent<CM_FeedbackObject> ();
	}
	
	// GetFirstFree		This method helps the Generator to get the first available feedback instance, searching for an
	//			instance with no assigned feedback in progress. When a free slot is not found, it means that more 
	//			feedbacks have been spawned than the number the generator is initially configured for. In this case 
	//			we need to add a new feedback instance for buffering
	// @private
	private CM_FeedbackObject GetFirstFree(){
		CM_FeedbackObject rFreeItem = null;
		// Search for a free feedback instance
		foreach (CM_FeedbackObject item in m_aFeedbacks) {
			// A free instance is one that is not alive. The first one in list order is reused.
			if( !item.IsAlive ){
				rFreeItem = item;
				break;
			}
		}
		
		// If no free conteiners have been found, CM_FeedbackGenerator instances a new container
		if (rFreeItem == null) {
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("CM_FeedbackGenerator.GetFirstFree: Si sta richiedendo un Feedback nuovo quando sono tutti occupati! Ne creo uno nuovo...");
			}
			// Using Count as the index continues the naming. With 10 instances, the next one gets
			// index 10.
			rFreeItem = CreateFeedback(GameObject.Find(CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER ] ), m_aFeedbacks.Count);
			m_aFeedbacks.Add(rFreeItem);
		}
		
		return rFreeItem;
	}
	
	//
	// FeedbackGenerator API
	//
	
	// RunFeedback		Search for the first free feedback instance, according to the parameters return the object
	//			that already have the correct parent, position and animation
	// @public
	public CM_FeedbackObject RunFeedback(FeedbackName iAnimationKey){
		return RunFeedback(iAnimationKey, null, 0);
	}
	public CM_FeedbackObject RunFeedback(FeedbackName iAnimationKey, int iTextureId){
		return RunFeedback(iAnimationKey, null, iTextureId);
	}
	public CM_FeedbackObject RunFeedback(FeedbackName iAnimationKey, GameObject rParent){
		return RunFeedback(iAnimationKey, rParent, 0);
	}
	public CM_FeedbackObject RunFeedback(FeedbackName iAnimationKey, GameObject rParent, int iTextureId){
		CM_FeedbackObject rFreeFeedback = GetFirstFree();
		// This is null only if the prefab has no CM_FeedbackObject component, because GetFirstFree
		// creates an instance rather than returning none.
		if(rFreeFeedback != null) {
			// This throws KeyNotFoundException if iAnimationKey has no record. rParent is null in
			// the overloads that omit it.
			rFreeFeedback.Init(m_dAnimations[iAnimationKey], rParent, iTextureId);
		}
		return rFreeFeedback;
	}
	
	// LoadResources	This method loads the resources and creates the dictionary
	// @private
	private void LoadResourcesAndCreateHashMap() {
		FeedbackData rFeedbackRecord = null;
		
		////////
		
		// Mouse confused
		rFeedbackRecord = new FeedbackData();
		// The first four records use the same enter and exit clips. Resources.Load returns null
		// for a missing path.
		rFeedbackRecord.m_rAnimationEnter = (AnimationClip ) Resources.Load( CM_Utils.m_sdictMotionSetNames[ CM_Utils.MotionSetId.MSID_FEEDBACK_ENTER ] );
		rFeedbackRecord.m_rAnimationExit = ( AnimationClip ) Resources.Load( CM_Utils.m_sdictMotionSetNames[ CM_Utils.MotionSetId.MSID_FEEDBACK_EXIT ] );
		rFeedbackRecord.m_rTextureDict [0] =  CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_CONFUSED ]);
		rFeedbackRecord.m_vLocalPosition = new Vector3 (-0.5f, 0.5f, -2.1f);
		rFeedbackRecord.m_vLocalScale = Vector3.one * 1.2f;
		m_dAnimations[FeedbackName.FEED_MOUSE_CONFUSED] = rFeedbackRecord;

		// Cat confused
		rFeedbackRecord = new FeedbackData();
		rFeedbackRecord.m_rAnimationEnter = ( AnimationClip ) Resources.Load( CM_Utils.m_sdictMotionSetNames[ CM_Utils.MotionSetId.MSID_FEEDBACK_ENTER ] );
		rFeedbackRecord.m_rAnimationExit = ( AnimationClip ) Resources.Load( CM_Utils.m_sdictMotionSetNames[ CM_Utils.MotionSetId.MSID_FEEDBACK_EXIT ] );
		rFeedbackRecord.m_rTextureDict [0] =  CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_CONFUSED ]);
		rFeedbackRecord.m_vLocalPosition = new Vector3 (-0.2f, 0.2f, -1.1f);
		rFeedbackRecord.m_vLocalScale = Vector3.one * 1.2f;
		m_dAnimations[FeedbackName.FEED_CAT_CONFUSED] = rFeedbackRecord;

		// Rodent surprised
		rFeedbackRecord = new FeedbackData();
		rFeedbackRecord.m_rAnimationEnter = ( AnimationClip ) Resources.Load( CM_Utils.m_sdictMotionSetNames[ CM_Utils.MotionSetId.MSID_FEEDBACK_ENTER ] );
		rFeedbackRecord.m_rAnimationExit = ( AnimationClip ) Resources.Load( CM_Utils.m_sdictMotionSetNames[ CM_Utils.MotionSetId.MSID_FEEDBACK_EXIT ] );
		rFeedbackRecord.m_rTextureDict [0] =  CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_SURPRISED ]);
		rFeedbackRecord.m_vLocalPosition = new Vector3 (-0.5f, 0.7f, -2.1f);
		rFeedbackRecord.m_vLocalScale = Vector3.one * 1.2f;
		m_dAnimations[FeedbackName.FEED_RODENT_SURPRISED] = rFeedbackRecord;
		
		// Warning
		rFeedbackRecord = new FeedbackData();
		rFeedbackRecord.m_rAnimationEnter = ( AnimationClip ) Resources.Load( CM_Utils.m_sdictMotionSetNames[ CM_Utils.MotionSetId.MSID_FEEDBACK_ENTER ] );
		rFeedbackRecord.m_rAnimationExit = ( AnimationClip ) Resources.Load( CM_Utils.m_sdictMotionSetNames[ CM_Utils.MotionSetId.MSID_FEEDBACK_EXIT ] );
		rFeedbackRecord.m_rTextureDict [0] =  CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_SCARED ]);
		// No position is set, so the record keeps Vector3.zero from the constructor.
		rFeedbackRecord.m_vLocalScale = Vector3.one * 1.7f;
		m_dAnimations[FeedbackName.FEED_WARNING] = rFeedbackRecord;
		
		// Pen
		rFeedbackRecord = new FeedbackData();
		// PEN and FINGER have no enter or exit clips.
		rFeedbackRecord.m_rTextureDict [0] =  CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_DRAW ]);
		rFeedbackRecord.m_vLocalScale = Vector3.one * 1.5f;
		m_dAnimations[FeedbackName.FEED_PEN] = rFeedbackRecord;
		
		// Finger
		rFeedbackRecord = new FeedbackData();
		rFeedbackRecord.m_rTextureDict [0] =  CM_TextureManager.Instance.GetTextureInfo(CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_FEEDBACK_TEX_TRACE ]);
		rFeedbackRecord.m_vLocalScale = Vector3.one * 1.5f;
		m_dAnimations[FeedbackName.FEED_FINGER] = rFeedbackRecord;
	}
}
