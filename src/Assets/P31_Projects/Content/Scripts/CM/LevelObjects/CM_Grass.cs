/*
 * Runs a grass tile modifier with two states. Run-phase start switches it on, and edit-phase start
 * returns it to idle. FixedUpdate polls for these messages, and SaveCurrentState applies the
 * queued requests. While on, ApplyModificator lowers the tile value of the single cell under the
 * grass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CM_Grass : CM_TileModifier
{
    /// <summary>
    /// Subtracted from the tile value of the cell under the grass. For example, a value of 3.0
    /// becomes 2.0.
    /// </summary>
    private readonly float m_fMalusGrade = 1.0f;
    public enum States
    {
        STATE_NONE = -1,
        STATE_IDLE = 0,
        STATE_ON
    }

    public override void Awake()
    {
        m_eObjectType = Type.TYPE_GRASS;
        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        CurrentState = (int)States.STATE_IDLE;
    }


    public override void ApplyModificator(List<CM_WorldTile.ExportData> i_worldtile)
    {
        // Only the grass's own cell is affected. A negative index, meaning off the grid, leaves
        // the list unchanged.
        if (CurrentState == (int)States.STATE_ON)
        {

            Vector3 vCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);

            int index = m_rGameLevel.WorldDescriptor.CellToVectorIndex(vCell);

            if (index >= 0)
            {
                CM_WorldTile.ExportData dat = i_worldtile[index];
                dat.m_expTileProperty -= m_fMalusGrade;
                i_worldtile[index] = dat;
            }
        }
    }

    public override void FixedUpdate()
    {
        switch ((States)CurrentState)
        {
            case States.STATE_IDLE:
                {
                    UpdateIdleState();
                }
                break;
            case States.STATE_ON:
                {
                    UpdateONState();
                }
                break;
            default:
                break;
        }

        base.FixedUpdate();
    }

    public override void SaveCurrentState()
    {
        // The requests are copied and the list is cleared, then any idle request in the batch
        // wins. Otherwise the last request is used, with a warning in debug builds when several
        // arrived.
        if (m_vChangeStateRequest.Count > 0)
        {
            List<int> changeStateClone = new List<int>(m_vChangeStateRequest);

            m_vChangeStateRequest.Clear();

            bool bHasServedEditPhase = false;
            foreach (int req in changeStateClone)
            {
                if (req == (int)States.STATE_IDLE)
                {
                    bHasServedEditPhase = true;
                }
            }

            if (bHasServedEditPhase == true)
            {
                NextState = (int)States.STATE_IDLE;
            }
            else
            {
                NextState = changeStateClone[changeStateClone.Count - 1];

                if (Debug.isDebugBuild && changeStateClone.Count > 1)
                {
                    Debug.LogWarning("ATTENZIONE " + this.name + " ha subito più di un cambio di stato nello stesso frame.");
                }
            }
            switch ((States)NextState)
            {
                case States.STATE_IDLE:
                    {
                        InitializeIdleState();
                    }
                    break;
                case States.STATE_ON:
                    {
                        InitializeONState();
                    }
                    break;
                default:
                    break;
            }
        }

        // The base class runs after the new state's Initialize method.
        base.SaveCurrentState();
    }

    private void InitializeIdleState()
    {

    }

    private void UpdateIdleState()
    {
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            CurrentState = (int)States.STATE_ON;
        }
    }

    private void InitializeONState()
    {
        // Tells the path manager that this modifier changed state, passing this object inside the
        // message.
        MessageHandler.SendMessage(m_rGameLevel.PathManager.MessageHandler, new CM_LevelMessage(MessageID.MSGID_TILEMODIFIER_CHANGESTATE, MessageHandler, this));
    }

    private void UpdateONState()
    {
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            CurrentState = (int)States.STATE_IDLE;
        }
    }
}
