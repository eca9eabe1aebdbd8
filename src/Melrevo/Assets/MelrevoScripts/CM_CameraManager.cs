/*
 * Chooses which of four camera wrappers (intro, edit, pan, TV) drives the level view and feeds it
 * the current targets every frame. Awake builds the wrappers from the camera rig that matches the
 * device orientation, and creates the target lists. Each Update rebuilds the concurring targets
 * from the registered ones, takes the centre of their bounding box, and passes both by ref to the
 * camera or cameras active in the current state. Phase messages read in FixedUpdate change
 * CurrentState. SaveCurrentState then applies the last requested state by initializing one camera,
 * shutting the others down and toggling the room walls. It also projects a target that is off
 * screen onto an inset screen border, where a feedback mark can be drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class CM_CameraManager : CM_LevelObject
{
	#region Macro
		private enum FrustumPlanes
		{
			FRUSTUM_LEFT_PLANE		= 0,
			FRUSTUM_RIGHT_PLANE		= 1,	
			FRUSTUM_BOTTOM_PLANE	= 2,	
			FRUSTUM_TOP_PLANE		= 3,
			FRUSTUM_NEAR_PLANE		= 4,
			FRUSTUM_FAR_PLANE		= 5
		}
		/// <summary>
		/// Values are stored as ints in CurrentState: NONE -1, IDLE 0, INTRO 1, EDIT 2, TV 3, PAN
		/// 4, COUNT 5; the camera cycling in FixedUpdate depends on this order.
		/// </summary>
		public enum States
		{
			STATE_NONE = -1				,
			STATE_IDLE					, // Camera all'interno del gameplay
			STATE_INTRO_CAMERA			, // Camera di intro
			STATE_EDIT_CAMERA			, // Camera per il Piazzamento degli oggetti
			STATE_TV_CAMERA				, // Camera da televisore
			STATE_PAN_CAMERA			, // Camera PAN nel caso il LEVEL non riesca a stare completamente nello schermo
			STATE_COUNT
		}
		
		// Lunghezza del lato minore della EDIT CAMERA. Uso la camera SIZE perche' 
		// nelle specifiche parla di lunghezza di un lato.
		static float m_fEditCameraReferenceSize = 13.8f;
		
	#endregion
	
	#region Variabili membro private
		private CM_BaseCamera m_rIntroCamera;
		private CM_EditCamera m_rEditCamera;
		private CM_PanCamera m_rPanCamera;
		private CM_TVCamera m_rTVCamera;
		
		/// <summary>
		/// Every target passed to RegisterWeightedTarget, kept for the whole level; nothing here
		/// removes entries.
		/// </summary>
		private List<CM_WeightedTarget> m_vWeightedTargets;
		/// <summary>
		/// Rebuilt each Update from m_vWeightedTargets, holding only the targets whose weight is
		/// above zero after their own Update.
		/// </summary>
		private List<CM_WeightedTarget> m_vConcurringTargets;
		
		private GameObject m_rRoomWalls;
		
		/// <summary>
		/// Bounding-box centre of the concurring targets, recomputed every Update and passed by ref
		/// to the active cameras.
		/// </summary>
		private Vector3 m_vTargetPosition = Vector3.zero;
	#endregion
	
	#region Accessors/Mutators
		/// <summary>
		/// True only in STATE_EDIT_CAMERA, not in STATE_IDLE, even though both states use the edit
		/// camera; it gates the off-screen feedback in Update.
		/// </summary>
		private bool PlayCameraOn
		{
			get 
			{
				bool bRes = false;
				if ( CurrentState == (int)States.STATE_EDIT_CAMERA ) {
					
					bRes = true;
				}
				return bRes;
			}
		}
		
		/// <summary>
		/// IDLE and any value outside the switch, including STATE_NONE, fall back to the edit
		/// camera; the result is null if that wrapper was not built in Awake.
		/// </summary>
		public CM_BaseCamera MainCameraHandler 
		{
			get 
			{
				CM_BaseCamera rRes = null;
				switch( (States)CurrentState ) 
				{
					case States.STATE_IDLE:
					default:							{ rRes = m_rEditCamera; 	} break;
					case States.STATE_INTRO_CAMERA: 	{ rRes = m_rIntroCamera; 	} break;
					case States.STATE_EDIT_CAMERA: 		{ rRes = m_rEditCamera; 	} break;
					case States.STATE_PAN_CAMERA: 		{ rRes = m_rPanCamera; 		} break;
					case States.STATE_TV_CAMERA: 		{ rRes = m_rTVCamera; 		} break;
				}
				return rRes;
			}		
		}

		/// <summary>
		/// Same state-to-wrapper mapping as MainCameraHandler, but it dereferences the wrapper, so
		/// a wrapper left null in Awake throws here.
		/// </summary>
		public Camera MainCamera 
		{
			get 
			{
				CM_BaseCamera rRes = null;
				switch( (States)CurrentState ) 
				{
					case States.STATE_IDLE:
					default:							{ rRes = m_rEditCamera; 	} break;
					case States.STATE_INTRO_CAMERA: 	{ rRes = m_rIntroCamera; 	} break;
					case States.STATE_EDIT_CAMERA: 		{ rRes = m_rEditCamera; 	} break;
					case States.STATE_PAN_CAMERA: 		{ rRes = m_rPanCamera; 		} break;
					case States.STATE_TV_CAMERA: 		{ rRes = m_rTVCamera; 		} break;
				}
				return rRes.MyCamera;
			}		
		}
		
		public static float EditCameraReferenceSize
		{
			get {return m_fEditCameraReferenceSize;}
		}
		
	#endregion
	#region Messaggi Base
		/// <summary>
		/// The object type is set before base.Awake so the base class already sees it.
		/// </summary>
		public override void Awake()
		{
			m_eObjectType	= Type.TYPE_CAMERA_MANAGER;
			base.Awake();
			
			GameObject rActiveCamera = null;
			
			// Both rigs are looked up before either is deactivated, because GameObject.Find only
			// returns active objects.
			GameObject rTallScreenCamera 
				= GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_TALLSCREENCAMERA]);
				
			GameObject rWideScreenCamera 
				= GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_WIDESCREENCAMERA]);
				
			rTallScreenCamera.SetActive(false);
			rWideScreenCamera.SetActive(false);

			// Landscape uses the wide-screen rig; every other orientation uses the tall-screen
			// rig.
			if ( CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_LANDSCAPE ) {
				rActiveCamera = rWideScreenCamera;
			}
			else {
				rActiveCamera = rTallScreenCamera;
			}
			
			rActiveCamera.SetActive(true);
			
			Camera rCamera = null;
			
			// The intro camera is searched scene-wide, while the edit, pan and TV cameras are
			// searched only under the active rig.
			rCamera = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_INTROCAMERA]).
					GetComponent<Camera>();
			
			// In a non-debug build a missing camera leaves its wrapper null and nothing is logged.
			if ( rCamera != null ) {
				m_rIntroCamera = new CM_BaseCamera(rCamera, CM_BaseCamera.CameraName.CAM_INTRO, m_rGameLevel);
			}
			else if ( Debug.isDebugBuild ) {
				Debug.LogError("CM_CameraManager.Start: non riesco a trovare la IntroCamera!");
				Debug.Break();
			}
			
			rCamera = CM_Utils.FindInChildren(rActiveCamera,CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_EDITCAMERA]).GetComponent<Camera>();
			
			if ( rCamera != null ) {
				m_rEditCamera = new CM_EditCamera(rCamera, CM_BaseCamera.CameraName.CAM_EDIT, m_rGameLevel);
			}
			else if ( Debug.isDebugBuild ) {
				Debug.LogError("CM_CameraManager.Start: non riesco a trovare la EditCamera!");
				Debug.Break();
			}
			
			rCamera = CM_Utils.FindInChildren(rActiveCamera,CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_PANCAMERA]).GetComponent<Camera>();
			
			if ( rCamera != null ) {
				m_rPanCamera = new CM_PanCamera(rCamera, CM_BaseCamera.CameraName.CAM_PAN, m_rGameLevel);
			}
			else if ( Debug.isDebugBuild ) {
				Debug.LogError("CM_LevelCameraManager.Start: non riesco a trovare la PanCamera!");
				Debug.Break();
			}
			
			rCamera = CM_Utils.FindInChildren(rActiveCamera,CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_TVCAMERA]).GetComponent<Camera>();
			
			if ( rCamera != null ) {
				m_rTVCamera = new CM_TVCamera(rCamera, CM_BaseCamera.CameraName.CAM_TV, m_rGameLevel);
			}
			else if ( Debug.isDebugBuild ) {
				Debug.LogError("CM_LevelCameraManager.Start: non riesco a trovare la TVCamera!");
				Debug.Break();
			}
			
			// The lists are created here, so RegisterWeightedTarget works only after this Awake
			// has run.
			m_vWeightedTargets = new List<CM_WeightedTarget>();
			m_vConcurringTargets = new List<CM_WeightedTarget>();
			
			// May be null; SaveCurrentState checks it before toggling.
			m_rRoomWalls = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_ROOM_WALLS]);
		}
		
		public override void Start()
		{
			base.Start();
			
			// If a scene manager object is present, the level starts in the intro camera;
			// otherwise it goes straight to idle.
			GameObject rSceneManger = 	GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
			if ( rSceneManger != null ) {
				CurrentState = (int)States.STATE_INTRO_CAMERA;
			}
			else {
				CurrentState = (int)States.STATE_IDLE;
			}
		}
		
		public override void Update()
		{	
			// Calcolo i concurring target.
			UpdateConcurringTargets(ref m_vWeightedTargets,ref m_vConcurringTargets);
			
			// Calcolo la posizione della camera.
			m_vTargetPosition = CalcAABBTargetCenter(ref m_vConcurringTargets);
			
			switch((States)CurrentState) 
			{
			// During the intro the edit camera is updated as well, so it keeps tracking the
			// targets while the intro camera is showing.
			case States.STATE_INTRO_CAMERA:	
					m_rIntroCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
					m_rEditCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				break;
				
			case States.STATE_IDLE: 			
			case States.STATE_EDIT_CAMERA:
					m_rEditCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				break;
			case States.STATE_PAN_CAMERA:
					m_rPanCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				break;
			case States.STATE_TV_CAMERA:
					m_rTVCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				break;
			default:
				break;
			}
			
			// Off-screen feedback is refreshed only for targets that currently have a positive
			// weight.
			if ( PlayCameraOn ) {
				foreach( CM_WeightedTarget rTarget in m_vConcurringTargets ) {
					rTarget.UpdateOffScreenFeedback();
				}
			}
			
			// Aggiornamento del Base.
			base.Update();
		}
		
		public override void FixedUpdate()
		{
			// Messages are checked in this fixed order, and only the first one found acts in a
			// given call.
			if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_INTRO_PHASE) != null ) {
				CurrentState = (int)States.STATE_INTRO_CAMERA;
			}
			else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null ) {
				CurrentState = (int)States.STATE_IDLE;
			}
			else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null ) {
				// Coming from any state other than IDLE, the edit camera is told to resize
				// instantly, and the state is then taken from the choice saved on file.
				if ( CurrentState != (int)States.STATE_IDLE ) {
					m_rEditCamera.InstantResize = true;
				}
				CurrentState = CM_AppDataManager.Instance().ChosenCamera_OnFile;
			}
			else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE) != null ) {
				// Niente.
			}
			else if ( MessageHandler.ReceivedMessageWithID(MessageID.MSGID_TO_NEXT_CAMERA) != null ) {
				m_rEditCamera.InstantResize = true;
				// Example: EDIT 2 becomes TV 3; TV 3 gives 4, which is >= PAN 4, so it wraps back
				// to EDIT 2. From IDLE 0 the result is INTRO 1. The new state is also written back
				// to the file.
				int iNextCamera = CurrentState + 1;
				if ( iNextCamera >= (int)States.STATE_PAN_CAMERA )
				{
					iNextCamera = (int)States.STATE_EDIT_CAMERA;
				}
				CM_AppDataManager.Instance().ChosenCamera_OnFile = CurrentState = iNextCamera;
			}
			
			// Update della base class.
			base.FixedUpdate();
		}
		
		public override void SaveCurrentState()
		{
			// Only the last state request of the frame is applied; earlier ones are discarded
			// after a warning in debug builds.
			if ( m_vChangeStateRequest.Count > 0 ) {
				NextState = m_vChangeStateRequest[m_vChangeStateRequest.Count-1];
				if ( Debug.isDebugBuild && m_vChangeStateRequest.Count > 1 ) {
					Debug.LogWarning("ATTENZIONE " + name + " ha subito piu' di un cambio di stato nello stesso frame.");
				}
				m_vChangeStateRequest.Clear();
				
				switch((States)NextState)
				{
				// The edit camera is put into its intro sub-state and then shut down, while Update
				// still calls its Update during the intro.
				case States.STATE_INTRO_CAMERA:
					m_rIntroCamera.Initialize(ref m_vConcurringTargets,ref m_vTargetPosition);
					m_rEditCamera.CurrentState = CM_EditCamera.States.STATE_INTRO;
					m_rEditCamera.Shutdown();
					m_rPanCamera.Shutdown();
					m_rTVCamera.Shutdown();
					// The room walls are shown in the intro, pan and TV states and hidden in the
					// idle and edit states.
					if ( m_rRoomWalls != null ) {
						m_rRoomWalls.SetActive(true);
					}
					break;
					
				case States.STATE_IDLE:
					m_rIntroCamera.Shutdown();
					// The edit camera's sub-state is set before Initialize, so Initialize runs
					// with that sub-state already in place.
					m_rEditCamera.CurrentState = CM_EditCamera.States.STATE_EDIT;
					m_rEditCamera.Initialize(ref m_vConcurringTargets,ref m_vTargetPosition);
					m_rPanCamera.Shutdown();
					m_rTVCamera.Shutdown();
					if ( m_rRoomWalls != null ) {
						m_rRoomWalls.SetActive(false);
					}
					break;
					
				case States.STATE_EDIT_CAMERA:
					m_rIntroCamera.Shutdown();
					m_rEditCamera.CurrentState = CM_EditCamera.States.STATE_EDIT;
					m_rEditCamera.Initialize(ref m_vConcurringTargets,ref m_vTargetPosition);
					m_rPanCamera.Shutdown();
					m_rTVCamera.Shutdown();
					if ( m_rRoomWalls != null ) {
						m_rRoomWalls.SetActive(false);
					}
					break;
					
				case States.STATE_PAN_CAMERA:
					m_rIntroCamera.Shutdown();
					m_rEditCamera.Shutdown();
					m_rPanCamera.Initialize(ref m_vConcurringTargets,ref m_vTargetPosition);
					m_rTVCamera.Shutdown();
					if ( m_rRoomWalls != null ) {
						m_rRoomWalls.SetActive(true);
					}
					break;
					
				case States.STATE_TV_CAMERA:
					m_rIntroCamera.Shutdown();
					m_rEditCamera.Shutdown();
					m_rPanCamera.Shutdown();
					m_rTVCamera.Initialize(ref m_vConcurringTargets,ref m_vTargetPosition);
					if ( m_rRoomWalls != null ) {
						m_rRoomWalls.SetActive(true);
					}
					break;
					
				default:
					break;
				}
			}
			// Salvataggio.
			base.SaveCurrentState();
		}
	#endregion
	#region Sensor Functions
		/// <summary>
		/// Return
		///  true if the vPoint is into the viewport of the current camera (avoid the HUD border).
		///  false otherwise
		/// </summary>
		/// <param name="vPoint"></param>
		public bool IsPointIntoCameraViewport(Vector3 vPoint)
		{
			// Delegates to whichever wrapper MainCameraHandler picks for the current state.
			return MainCameraHandler.IsPointIntoCameraViewport(vPoint);	
		}
		
	#endregion
	#region CM_WeightedTarget gestiti
		/// <summary>
		/// Register a CM_WeightedTarget to (possibly) aim
		/// </summary>
		/// <param name="rWeightedTarget">
		/// A <see cref="CM_WeightedTarget"/>
		/// </param>
		public void RegisterWeightedTarget(CM_WeightedTarget rWeightedTarget)
		{
			// There is no duplicate check, so a target registered twice is updated twice per frame
			// and counted twice in the concurring list.
			m_vWeightedTargets.Add(rWeightedTarget);
		}

		/// <summary>
		/// Update the weight of the CM_WeightedTarget into the list and
		/// add only those with weight > 0.
		/// </summary>
		/// <param name="vWeightedTargets">
		/// A <see cref="List<CM_WeightedTarget>"/>
		/// </param>
		/// <param name="vConcurringTargets">
		/// A <see cref="List<CM_WeightedTarget>"/>
		/// </param>
		private void UpdateConcurringTargets(ref List<CM_WeightedTarget> vWeightedTargets, ref List<CM_WeightedTarget> vConcurringTargets)
		{
			// Each target's Update runs before its weight is read, so the filter uses this frame's
			// weight. A weight of exactly 0 is excluded.
			vConcurringTargets.Clear();
			
			foreach ( CM_WeightedTarget rTarget in m_vWeightedTargets ) {
				rTarget.Update();
				if ( rTarget.Weight > 0.0f ) {
					vConcurringTargets.Add(rTarget);
				}
			}
		}
		
		/// <summary>
		/// Calculates the center of the interval composed by all the CM_WeightedTarget in the list
		/// </summary>
		/// <param name="arrTagets">
		/// A <see cref="Vector3[]"/>
		/// </param>
		/// <returns>
		/// A <see cref="Vector3"/>
		/// </returns>
		private Vector3 CalcAABBTargetCenter(ref List<CM_WeightedTarget> arrTagets)
		{
			// These starting values never reach the overload, because an out argument has to be
			// assigned by the callee; only the returned centre is kept.
			Vector3 vMin = new Vector3(float.MaxValue,float.MaxValue,0.0f);
			Vector3 vMax = new Vector3(float.MinValue,float.MinValue,0.0f);
			
			return CalcAABBTargetCenter(ref arrTagets, out vMin, out vMax);
		}
		
	#endregion
	#region Off Screen Feedback
		/// <summary>
		/// Calcola la posizione dell'Off Screen Feedback sul bordo dello schermo
		/// </summary>
		/// <param name="vTargetPosition"></param>
		/// <param name="vFeedbackPosition"></param>
		/// <returns>
		/// Sets vFeedbackPosition to the point of the screen edge where the mark'll be drawn
		/// Returns true if it succeds, false otherwise
		/// </returns>
		public bool CalculateOffScreenFeedbackPosition(Vector3 vTargetPosition, out Vector3 vFeedbackPosition)
		{
		    // The border is an inset rectangle whose vertical margin grows with the aspect ratio.
		    // For example, aspect 1.5 gives 0.15, so the edges run x 0.1 to 0.9 and y 0.15 to 0.85
		    // in viewport space.
		    float fEpsilon = 0.1f * MainCamera.aspect;
			vFeedbackPosition = Vector3.zero;
			
	        // Recupero le coordinate NORMALIZZATE del CM_WeightedTarget
	        // rispetto la camera.
	        Vector3 vCamera_normTargetCoordVec = MainCamera.WorldToViewportPoint( vTargetPosition );

			// Valori di ritorno della funzione per l'intersection
			Vector2 vBorderIntersection = Vector2.zero;
			
			// Centro dello schermo.
			Vector2 vScreenCenter = new Vector2(0.5f, 0.5f);
			
			// Punto sull'obiettivo
			Vector2 vTargetPoint = new Vector2(vCamera_normTargetCoordVec.x, vCamera_normTargetCoordVec.y);
			
			// The line from the screen centre to the target is tested against the left, right, top
			// and bottom edges in that order, and the first intersection found is kept.
			bool bIntersectionWasFound = CM_Utils.LinesIntersection( vScreenCenter, vTargetPoint,
						new Vector2(0.1f,fEpsilon), new Vector2(0.1f,1.0f-fEpsilon), out vBorderIntersection );
			
			if ( !bIntersectionWasFound ) {
				bIntersectionWasFound = CM_Utils.LinesIntersection( vScreenCenter, vTargetPoint,
							new Vector2(0.9f,fEpsilon), new Vector2(0.9f,1.0f-fEpsilon), out vBorderIntersection );
			}
			if ( !bIntersectionWasFound ) {
				bIntersectionWasFound = CM_Utils.LinesIntersection( vScreenCenter, vTargetPoint,
							new Vector2(0.1f,1.0f-fEpsilon), new Vector2(0.9f,1.0f-fEpsilon), out vBorderIntersection );
			}
			if ( !bIntersectionWasFound ) {
				bIntersectionWasFound = CM_Utils.LinesIntersection( vScreenCenter, vTargetPoint,
							new Vector2(0.1f,fEpsilon), new Vector2(0.9f,fEpsilon), out vBorderIntersection );
			}
			
			// The mark is placed at the border point, 5 world units nearer to the camera than the
			// target's depth.
			if ( bIntersectionWasFound ) {
				// Posizione in world space della intersezione
				
				vFeedbackPosition = MainCamera.ViewportToWorldPoint( new Vector3(vBorderIntersection.x, vBorderIntersection.y,
					vCamera_normTargetCoordVec.z - 5.0f));
			}
			
			// On false, vFeedbackPosition stays Vector3.zero.
			return bIntersectionWasFound;
		}		
	#endregion
};
