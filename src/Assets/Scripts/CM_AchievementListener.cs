using UnityEngine;

// Superclasse per i listener di achievements
public class CM_AchievementListener {
	//
	// Protected
	//

	// Dati
	protected	CM_MessageHandler	m_rMessageHandler;	// MessageHandler necessario a ricevere i messaggi da altri oggetti
	// Funzioni
	public		CM_AchievementListener(Achievements eAchievementId, int iWorld, CM_MessageHandler rDestinationMessageHandler) {
		// The field initializer already sets this to true; the constructor sets it again, so every
		// listener starts active.
		m_bActive = true;
		
		m_iWorld = iWorld;
		m_eAchievementId = eAchievementId;
		
		// Questo messageHandler viene usato per mandare i messaggi al listener che ha creato il gameObject CM_AchievementListener
		m_rDestinationMessageHandler = rDestinationMessageHandler;

		// Questo messageHandler riceve i messaggi dagli altri oggetti
		m_rMessageHandler = new CM_MessageHandler();
	}

	//
	// Public
	//

	// Dati
	public		bool				IsActive {
		get { return m_bActive; }
		// While false, the subclasses' Update methods neither send updates nor record incoming
		// messages.
		set { m_bActive = value; }
	}
	public		Achievements		AchievementId {
		get { return m_eAchievementId; }
	}
	public		int					World {
		get { return m_iWorld; }
	}

	protected	bool				m_bActive			= true;			// Indica se l'achievement e' attivo

	// Funzioni
	public		virtual void		OnDestroy() {
		// Subclasses that override this must call base.OnDestroy() so the handler created in the
		// constructor is removed from the dispatcher.
		m_rMessageHandler.RemoveFromDispatcher();
	}
	public		virtual void		Update() {
	}
	public		virtual void		Reset() {
	}
	
	//
	// Protected
	//

	// Dati
	protected	CM_MessageHandler	m_rDestinationMessageHandler;	// MessageHandler necessario a mandare i messaggi al listener che ha creato il gameObject CM_AchievementListener

	/// <summary>
	/// This is never left at -1, because the constructor always overwrites it. Subclasses compare
	/// it with CM_AppDataManager's CurrentWorld.
	/// </summary>
	protected	int					m_iWorld			= -1;						// Mondo a cui appartiene l'achievement
	protected	Achievements		m_eAchievementId	= Achievements.ACHIEV_NONE;	// Id del achievement
}

// Achievement listener che aspetta un messaggio per trimpostarsi a COMPLETE
public class CM_SimpleEvent_Achievement : CM_AchievementListener {
	//
	// Protected
	//

	// Dati
	protected	MessageID			m_eMessageId		= MessageID.MSGID_NONE;	// Id del messaggio atteso

	// Funzioni
	public							CM_SimpleEvent_Achievement(Achievements eAchievementId, int iWorld, CM_MessageHandler rDestinationMessageHandler, MessageID eMessageId) : base(eAchievementId, iWorld, rDestinationMessageHandler) {
		m_eMessageId	= eMessageId;
	}
	/// <summary>
	/// This sends COMPLETE on every Update in which the message is reported as received while
	/// active. Nothing in this class clears IsActive, so stopping further sends is up to whoever
	/// sets it. The value -1 is passed because only STATUS updates carry a number.
	/// </summary>
	public override void			Update() {
		// Nota: e' necessario fare il controllo sul livello perche' quello stesso messaggio e' stato mandato da quel mondo e viene ricevuto anche da questo achievement

		// Controlla se ha ricevuto l'evento atteso
		if (IsActive && m_rMessageHandler.ReceivedMessageWithID(m_eMessageId) != null && CM_AppDataManager.Instance().CurrentWorld == m_iWorld) {
			// Comunico al listener di questo achievement che l'achievement ha finito
			m_rMessageHandler.SendMessage(m_rDestinationMessageHandler, new CM_UpdateAchievementMessage(m_rMessageHandler, this, CM_UpdateAchievementMessage.UpdateType.TYPE_COMPLETE, -1));
		}
		
		base.Update();
	}
}

// Achievement listener che aspetta due messaggi per impostarsi completato
public class CM_DoubleEvent_Achievement : CM_AchievementListener {
	//
	// Protected
	//

	// Dati
	protected	bool				m_bFirstMessageReceived;	// Indica se e' stato ricevuto un imput
	protected	bool				m_bSecondMessageReceived;	// Indica se e' stato ricevuto un imput
	protected	MessageID			m_eFirstMessageId		= MessageID.MSGID_NONE;	// Id del primo messaggio
	protected	MessageID			m_eSecondMessageId		= MessageID.MSGID_NONE;	// Id del secondo messaggio

	// Funzioni
	public							CM_DoubleEvent_Achievement(Achievements eAchievementId, int iWorld, CM_MessageHandler rDestinationMessageHandler, MessageID eFirstMessageId, MessageID eSecondMessageId) : base(eAchievementId, iWorld, rDestinationMessageHandler) {
		m_eFirstMessageId	= eFirstMessageId;
		m_eSecondMessageId	= eSecondMessageId;
		
		m_bFirstMessageReceived	= false;
		m_bSecondMessageReceived		= false;
	}
	/// <summary>
	/// The two messages may arrive in different frames and in either order, because each flag
	/// latches once set. IsActive and the world are checked only when a flag is set, not at the
	/// final check.
	/// </summary>
	public override void			Update() {
		// Nota: e' necessario fare il controllo sul livello perche' quello stesso messaggio e' stato mandato da quel livello e viene ricevuto anche da questo achievement
		
		if (IsActive && !m_bFirstMessageReceived && m_rMessageHandler.ReceivedMessageWithID(m_eFirstMessageId) != null && CM_AppDataManager.Instance().CurrentWorld == m_iWorld) {
			m_bFirstMessageReceived = true;
		}
		if (IsActive && !m_bSecondMessageReceived && m_rMessageHandler.ReceivedMessageWithID(m_eSecondMessageId) != null && CM_AppDataManager.Instance().CurrentWorld == m_iWorld) {
			m_bSecondMessageReceived = true;
		}

		// Se ha ricevuto entrambi i messaggi manda il messaggio di achievement COMPLETE
		if (m_bFirstMessageReceived && m_bSecondMessageReceived) {
			// Comunico al listener di questo achievement che l'achievement ha finito
			m_rMessageHandler.SendMessage(m_rDestinationMessageHandler, new CM_UpdateAchievementMessage(m_rMessageHandler, this, CM_UpdateAchievementMessage.UpdateType.TYPE_COMPLETE, -1));

			// Ha finito di ascoltare
			m_bFirstMessageReceived	= false;
			// Both flags are cleared so that the pair must be received again before another
			// COMPLETE is sent.
			m_bSecondMessageReceived		= false;
		}
		
		base.Update();
	}
}

/// <summary>
/// On every mouse win in its own world, this recounts the maze levels of that world with at least
/// one star and sends the total as STATUS. The value is absolute, not an increment. For example, 3
/// maze levels of which 2 have stars sends 2.
/// </summary>
public class CM_MazesCompleted_Achievement : CM_AchievementListener {
	//
	// Protected
	//

	
	// Funzioni
	public							CM_MazesCompleted_Achievement(Achievements eAchievementId, int iWorld, CM_MessageHandler rDestinationMessageHandler) : base(eAchievementId, iWorld, rDestinationMessageHandler) {
	}
	public override void			Update() {
		// Controlla se ha ricevuto l'evento che indica che il topo ha vinto
		if (IsActive && m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_ACHIEV_MOUSE_WIN) != null && CM_AppDataManager.Instance().CurrentWorld == m_iWorld) {
			// Andare a contare quanti livelli di tipo maze completo
			int iMazeCompleted = 0;
			int iNumOfLevels = CM_AppDataManager.Instance().GetLevelsCount(m_iWorld);
			for (int iLevel = 0; iLevel < iNumOfLevels; ++iLevel) {
				// This indexes by world and then level, so m_WorldsLevelsData must have at least
				// GetLevelsCount(m_iWorld) entries for this world.
				LevelType	eLevelType = CM_SceneData.m_WorldsLevelsData[m_iWorld][iLevel].m_LevelType;
				
				if (eLevelType == LevelType.TYPE_MAZE && CM_AppDataManager.Instance().GetLevelEarnedStars(m_iWorld, iLevel, true) > 0) {
					++iMazeCompleted;
				}
			}
			
			// Comunico al listener di questo achievement lo status dell'achievement
			m_rMessageHandler.SendMessage(m_rDestinationMessageHandler, new CM_UpdateAchievementMessage(m_rMessageHandler, this, CM_UpdateAchievementMessage.UpdateType.TYPE_STATUS, iMazeCompleted));
		}
		
		base.Update();
	}
}

/// <summary>
/// This completes when the mouse wins the given world and level, unless one of the two "wrong"
/// messages arrived earlier while in that level. Once cleared, m_bStatus stays false until Reset().
/// </summary>
public class CM_CompleteLevelUnlessEvent_Achievement : CM_AchievementListener {
	//
	// Protected
	//
	
	// Dati
	protected	int		m_iLevel;
	protected	bool	m_bStatus			= true;
	protected	MessageID	m_eFirstWrongMessageId		= MessageID.MSGID_NONE;	// Id del primo messaggio per cui non si deve completare il level
	protected	MessageID	m_eSecondWrongMessageId		= MessageID.MSGID_NONE;	// Id del secondo messaggio per cui non si deve completare il level
	
	// Funzioni
	public							CM_CompleteLevelUnlessEvent_Achievement(Achievements eAchievementId, int iWorld, int iLevel, CM_MessageHandler rDestinationMessageHandler, MessageID eFirstWrongMessageId, MessageID eSecondWrongMessageId) : base(eAchievementId, iWorld, rDestinationMessageHandler) {
		m_iLevel			= iLevel;
		m_bStatus			= true;
		m_eFirstWrongMessageId		= eFirstWrongMessageId;
		m_eSecondWrongMessageId		= eSecondWrongMessageId;
	}
	/// <summary>
	/// The wrong-message checks run before the win check, so a wrong message received in the same
	/// frame as the win blocks completion. Messages received while in another world or level are
	/// ignored.
	/// </summary>
	public override void			Update() {
		// Controlla se il mondo e il livello correnti sono quelli dell'achievement
		if (IsActive && CM_AppDataManager.Instance().CurrentWorld == m_iWorld && CM_AppDataManager.Instance().CurrentLevel == m_iLevel) {
			// Se ha ricevuto il primo messaggio achievement non completato
			if (m_rMessageHandler.ReceivedMessageWithID(m_eFirstWrongMessageId) != null) {
				m_bStatus = false;
			}
			
			// Se ha ricevuto il secondo messaggio achievement non completato
			if (m_rMessageHandler.ReceivedMessageWithID(m_eSecondWrongMessageId) != null) {
				m_bStatus = false;
			}
			
			// Se ha ricevuto l'evento che indica che il completamento del livello
			if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_ACHIEV_MOUSE_WIN) != null && m_bStatus) {
				// Comunico al listener di questo achievement che l'achievement ha finito
				m_rMessageHandler.SendMessage(m_rDestinationMessageHandler, new CM_UpdateAchievementMessage(m_rMessageHandler, this, CM_UpdateAchievementMessage.UpdateType.TYPE_COMPLETE, -1));
			}
		}
		
		base.Update();
	}
	/// <summary>
	/// Without a call to this, a single wrong message blocks completion for the lifetime of the
	/// object.
	/// </summary>
	public override void			Reset() {
		m_bStatus = true;
		
		base.Reset();
	}
}
