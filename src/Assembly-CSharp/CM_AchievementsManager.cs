/*
 * Tracks achievement progress. Awake builds one listener per achievement, all sharing a single
 * message handler, and deactivates those already unlocked on the social side or already at their
 * local limit. Each FixedUpdate takes the status-update messages from that handler and turns them
 * into a stored status through UpdateAchievementStatus, IncrementAchievementStatus or
 * CompleteAchievementStatus. It then plays one sound if anything unlocked and saves once if any
 * data changed. Progress is stored in CM_AppDataManager and reported to CM_SocialDataManager as a
 * percentage of each achievement's limit.
 */
using System.Collections.Generic;

using UnityEngine;

public class CM_AchievementsManager : MonoBehaviour
{
	/// <summary>
	/// Holds one listener per achievement; Awake fills every slot, and the loops in Awake,
	/// OnDestroy and FixedUpdate walk the whole array without null checks.
	/// </summary>
	private						CM_AchievementListener[]				m_vAchievementListeners;
	/// <summary>
	/// Status value at which each achievement counts as complete. Every entry is 1 except
	/// maze_solver, which needs 6. Status at or above the limit gives a ratio of 1.0, which unlocks
	/// the achievement. Each listener's id must be present here, because Awake and
	/// CompleteAchievementStatus index this table directly.
	/// </summary>
	private		static readonly	Dictionary<Achievements, int>			m_vAchievementsLimits = new Dictionary<Achievements, int>() { { Achievements.fc_achiev_the_first_one, 1 },
                                                                                                                                  { Achievements.fc_achiev_scaring_a_cat, 1 },
																																  { Achievements.fc_achiev_cat_instigator, 1 },
																																  { Achievements.fc_achiev_untouchable, 1 },
																																  { Achievements.fc_achiev_im_free, 1 },
																																  { Achievements.fc_achiev_faster_and_faster, 1 },
																																  { Achievements.fc_achiev_rats_leader, 1 },
																																  { Achievements.fc_achiev_puzzle_solver, 1 },
																																  { Achievements.fc_achiev_3_stars_hero, 1 },
																																  { Achievements.fc_achiev_high_performer, 1 },
																																  { Achievements.fc_achiev_the_perfectionist_1, 1 },
																																  { Achievements.fc_achiev_the_perfectionist_2, 1 },
																																  { Achievements.fc_achiev_the_traveller, 1 },
																																  { Achievements.fc_achiev_rats_killer, 1 },
																																  { Achievements.fc_achiev_rats_instigator, 1 },
																																  { Achievements.fc_achiev_the_collector_1, 1 },
																																  { Achievements.fc_achiev_the_collector_2, 1 },
																																  { Achievements.fc_achiev_time_walker_1, 1 },
																																  { Achievements.fc_achiev_time_walker_2, 1 },
																																  { Achievements.fc_achiev_first_among_everyone, 1 },
																																  { Achievements.fc_achiev_maze_solver, 6 },
																																  { Achievements.fc_achiev_smooth_the_way, 1 },
																																  { Achievements.fc_achiev_go_easy, 1 },
																																  { Achievements.fc_achiev_stay_down, 1 },
																																  { Achievements.fc_achiev_the_pacifist, 1 },
																																  { Achievements.fc_achiev_king_maze, 1 },
																																  { Achievements.fc_achiev_out_of_my_way, 1 },
                                                                                                                                  { Achievements.fc_achiev_miracle_of_the_day, 1 } };

	/// <summary>
	/// The one handler passed to every listener's constructor; FixedUpdate reads the messages it
	/// has received.
	/// </summary>
	protected	CM_MessageHandler		m_rMessageHandler = null;

	public void Awake()
	{
		m_rMessageHandler = new CM_MessageHandler();
		
		// The array size must match the 28 assignments below, or an unassigned null slot would
		// make the later loops throw.
		m_vAchievementListeners = new CM_AchievementListener[28];
		m_vAchievementListeners[0] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_the_first_one, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_WIN_AGAINST_RATS);
		m_vAchievementListeners[1] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_scaring_a_cat, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_BARKING_DOG);
		m_vAchievementListeners[2] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_cat_instigator, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_CAT_RAT_BRAWL);
		m_vAchievementListeners[3] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_untouchable, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_WIN_AGAINST_2CATS);
		m_vAchievementListeners[4] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_im_free, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_DOOR_OPENED);
		m_vAchievementListeners[5] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_faster_and_faster, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_TRACE_TUTORIAL_COMPLETED);
		m_vAchievementListeners[6] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_rats_leader, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_RAT_AND_BUTTON);
		m_vAchievementListeners[7] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_puzzle_solver, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_PUZZLE_SOLVER);
		m_vAchievementListeners[8] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_3_stars_hero, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_3_STAR_HERO);
		m_vAchievementListeners[9] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_high_performer, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_HIGH_PERFORMER);
		m_vAchievementListeners[10] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_the_perfectionist_1, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_PERFECTIONIST_1);
		m_vAchievementListeners[11] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_the_perfectionist_2, 1, m_rMessageHandler, MessageID.MSGID_ACHIEV_PERFECTIONIST_2);
		m_vAchievementListeners[12] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_the_traveller, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_TRAVELLER);
		m_vAchievementListeners[13] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_rats_killer, 1, m_rMessageHandler, MessageID.MSGID_ACHIEV_RATS_KILLER);
		m_vAchievementListeners[14] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_rats_instigator, 1, m_rMessageHandler, MessageID.MSGID_ACHIEV_RAT_RAT_BRAWL);
		m_vAchievementListeners[15] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_the_collector_1, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_COLLECTOR_1);
		m_vAchievementListeners[16] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_the_collector_2, 1, m_rMessageHandler, MessageID.MSGID_ACHIEV_COLLECTOR_2);
		m_vAchievementListeners[17] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_time_walker_1, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_TIME_WALKER_1);
		m_vAchievementListeners[18] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_time_walker_2, 1, m_rMessageHandler, MessageID.MSGID_ACHIEV_TIME_WALKER_2);
		m_vAchievementListeners[19] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_first_among_everyone, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_FIRST_AMONG);
		// Maze solver is the only achievement with a limit above 1, and its listener takes no
		// message id.
		m_vAchievementListeners[20] = new CM_MazesCompleted_Achievement(Achievements.fc_achiev_maze_solver, 0, m_rMessageHandler);
		m_vAchievementListeners[21] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_smooth_the_way, 0, m_rMessageHandler, MessageID.MSGID_ACHIEV_FAN_CHANGED);
		// These three listeners take an extra number and two message ids; MSGID_NONE fills the
		// second id where only one is used.
		m_vAchievementListeners[22] = new CM_CompleteLevelUnlessEvent_Achievement(Achievements.fc_achiev_go_easy, 0, 20, m_rMessageHandler, MessageID.MSGID_ACHIEV_MOUSE_IS_RUNNING, MessageID.MSGID_NONE);
		m_vAchievementListeners[23] = new CM_CompleteLevelUnlessEvent_Achievement(Achievements.fc_achiev_stay_down, 0, 22, m_rMessageHandler, MessageID.MSGID_ACHIEV_BARKING_DOG, MessageID.MSGID_NONE);
		m_vAchievementListeners[24] = new CM_CompleteLevelUnlessEvent_Achievement(Achievements.fc_achiev_the_pacifist, 0, 32, m_rMessageHandler, MessageID.MSGID_ACHIEV_CAT_RAT_BRAWL, MessageID.MSGID_ACHIEV_RAT_RAT_BRAWL);
		// The double-event listener takes two message ids.
		m_vAchievementListeners[25] = new CM_DoubleEvent_Achievement(Achievements.fc_achiev_king_maze, 1, m_rMessageHandler, MessageID.MSGID_ACHIEV_RAT_RAT_BRAWL, MessageID.MSGID_ACHIEV_MAZE_KING);
		m_vAchievementListeners[26] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_out_of_my_way, 1, m_rMessageHandler, MessageID.MSGID_ACHIEV_OUT_OF_MY_WAY);
        m_vAchievementListeners[27] = new CM_SimpleEvent_Achievement(Achievements.fc_achiev_miracle_of_the_day, 1, m_rMessageHandler, MessageID.MSGID_ACHIEV_MIRACLE);

        // The social check runs first, so the local status is only read when the social side
        // reports the achievement as still locked. For example, maze_solver with a stored status
        // of 6 meets its limit of 6 and is deactivated.
        for (int I = 0; I < m_vAchievementListeners.Length; ++I)
		{
			if (CM_SocialDataManager.Instance().IsAchievementUnlocked(m_vAchievementListeners[I].AchievementId) ||
				CM_AppDataManager.Instance().GetAchievementStatus(m_vAchievementListeners[I].AchievementId) >= m_vAchievementsLimits[m_vAchievementListeners[I].AchievementId])
			{
				m_vAchievementListeners[I].IsActive = false;
			}
		}
	}

	public void OnDestroy()
	{		
		// Removes the shared handler from the dispatcher before each listener is torn down.
		m_rMessageHandler.RemoveFromDispatcher();
		
		for (int I = 0; I < m_vAchievementListeners.Length; ++I)
			m_vAchievementListeners[I].OnDestroy();
	}

	public void FixedUpdate()
	{
		if (m_rMessageHandler.HasMessages)
		{
			bool	bUnlockedAchievement = false;
			bool	bDataModified = false;

			// Every message with this id must be a CM_UpdateAchievementMessage, since the cast
			// below is unchecked.
			List<CM_BaseMessage>	rMessagesList = m_rMessageHandler.ReceivedMessagesWithID(MessageID.MSGID_UPDATE_ACHIEVEMENT_STATUS);
			for (int I = 0; I < rMessagesList.Count; ++I)
			{
				bool					bUnlocked = false;
				CM_UpdateAchievementMessage		rUpdateAchievementMessage = (CM_UpdateAchievementMessage)rMessagesList[I];
				// An update type outside these three cases changes nothing and leaves bUnlocked
				// false.
				switch (rUpdateAchievementMessage.m_eUpdateType)
				{
					case CM_UpdateAchievementMessage.UpdateType.TYPE_STATUS :
					{
						bDataModified |= UpdateAchievementStatus(rUpdateAchievementMessage.m_rAchievementListener.AchievementId, rUpdateAchievementMessage.m_iStatus, out bUnlocked);
					}
					break;

					case CM_UpdateAchievementMessage.UpdateType.TYPE_INCREMENT :
					{
						bDataModified |= IncrementAchievementStatus(rUpdateAchievementMessage.m_rAchievementListener.AchievementId, rUpdateAchievementMessage.m_iStatus, out bUnlocked);
					}
					break;

					case CM_UpdateAchievementMessage.UpdateType.TYPE_COMPLETE:
					{
						bDataModified |= CompleteAchievementStatus(rUpdateAchievementMessage.m_rAchievementListener.AchievementId, out bUnlocked);
					}
					break;
				}

				// The flags are combined across all messages, so one frame gets at most one sound
				// and one save however many updates arrive.
				bUnlockedAchievement |= bUnlocked;
			}

			if (bUnlockedAchievement)
				CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_ACHIEVEMENT_UNLOCKED, Camera.main.transform.position, 0.2f);

			if (bDataModified)
				CM_AppDataManager.Instance().SaveAchievementsData();

			// The reset runs after this frame's status updates have been applied. Only listeners
			// whose World is not -1 are reset.
			if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
			{
				for (int I = 0; I < m_vAchievementListeners.Length; ++I)
					if (m_vAchievementListeners[I].World != -1)
						m_vAchievementListeners[I].Reset();
			}
		}

		// Listeners are updated on every fixed step, whether or not any messages arrived.
		for (int I = 0; I < m_vAchievementListeners.Length; ++I)
			m_vAchievementListeners[I].Update();

	}


	/// <summary>
	/// Raises the stored status to iStatus if that is higher, so progress never goes down. It then
	/// reports the stored status as a percentage of the limit to the social side and deactivates
	/// the matching listeners once the ratio reaches 1. It returns true whenever the achievement is
	/// in the limits table, even if the stored value did not change.
	/// </summary>
	private	bool			UpdateAchievementStatus(Achievements eAchievementId, int iStatus, out bool bUnlocked)
	{
		bool	bDataModified = false;
		bUnlocked = false;

		if (m_vAchievementsLimits.ContainsKey(eAchievementId))
		{
			// Update local data
			if (CM_AppDataManager.Instance().GetAchievementStatus(eAchievementId) < iStatus)
				CM_AppDataManager.Instance().SetAchievementStatus(eAchievementId, iStatus);

			int iLimit = m_vAchievementsLimits[eAchievementId];
			if (iStatus < 0)
				iStatus = 0;

			// The ratio uses the stored status, not iStatus, so a lower incoming value still
			// reports the earlier progress. For example, a stored 3 against maze_solver's limit of
			// 6 gives 0.5, which is reported as 50.
			double dRatio = ((double)CM_AppDataManager.Instance().GetAchievementStatus(eAchievementId)) / ((double)iLimit);
			if (dRatio > 1.0)
				dRatio = 1.0;
			
			// Update Social data
			CM_SocialDataManager.Instance().ReportAchievementStatus(eAchievementId, dRatio*100.0);

			{
				// Unlock on social the achievement if needed
				if (dRatio >= 1.0)
				{
					// Deactivating every listener with this id stops them from sending more
					// updates for a finished achievement.
					bUnlocked = true;
					for (int I = 0; I < m_vAchievementListeners.Length; ++I)
					{
						if (m_vAchievementListeners[I].AchievementId == eAchievementId)
						{
							m_vAchievementListeners[I].IsActive = false;
						}
					}
				}

				// Set for any known id, so the caller saves after every update it processes.
				bDataModified = true;
			}
		}
		
		return bDataModified;
	}

	/// <summary>
	/// Adds iIncrement to the stored status and passes the sum to UpdateAchievementStatus. For
	/// example, a stored 4 plus an increment of 2 on maze_solver gives 6, which reaches the limit
	/// and unlocks it. An id not in the limits table returns false with nothing changed.
	/// </summary>
	private	bool			IncrementAchievementStatus(Achievements eAchievementId, int iIncrement, out bool bUnlocked)
	{
		bool	bDataModified = false;
		bUnlocked = false;

		if (m_vAchievementsLimits.ContainsKey(eAchievementId))
		{
			// local calculation
			bDataModified = UpdateAchievementStatus(eAchievementId, CM_AppDataManager.Instance().GetAchievementStatus(eAchievementId) + iIncrement, out bUnlocked);
		}
		
		return bDataModified;
	}

	/// <summary>
	/// Sets the status straight to the achievement's limit, which always gives a ratio of 1.0 and
	/// unlocks it. The direct table lookup throws KeyNotFoundException for an id not in the table,
	/// rather than returning false.
	/// </summary>
	private	bool			CompleteAchievementStatus(Achievements eAchievementId, out bool bUnlocked)
	{
		bUnlocked = false;
		return UpdateAchievementStatus(eAchievementId, m_vAchievementsLimits[eAchievementId], out bUnlocked);
	}
}
