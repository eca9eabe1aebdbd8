using System.Collections.Generic;

/// <summary>
/// Port of messages.
/// </summary>
public class CM_MessageHandler
{
    #region Attributes

    private uint                            m_uId                   = 0;
    private bool                            m_bEnable                = true;
    protected Queue<CM_BaseMessage>         m_qReceivedMessages  = null;

    private static readonly int		        m_siBaseCapacity        = 5;

    private CM_MessageDispatcher            m_rMessageDispatcher    = null;

    #endregion


    #region Properties

    /// <value>
    /// Id of the handler.
    /// </value>
    public uint Id
    {
        get
        {
            return m_uId;
        }// !get
        set
        {
            m_uId   = value;
        }// !set
    }// !Id

    /// <value>
    /// Handler enabled or not.
    /// </value>
    public bool Enable
    {
        get
        {
            return m_bEnable;
        }// !get
        set
        {
            m_bEnable   = value;
        }// !set
    }// !Enable

    /// <value>
    /// Are there messages on the message queue?
    /// </value>
    public bool HasMessages
    {
        get
        {
            return m_qReceivedMessages.Count > 0;
        }// !get
    }// !HasMessages

    #endregion


    #region Constructor

    public CM_MessageHandler()
    {
        m_uId                   = 0;
        m_bEnable                = true;
        m_qReceivedMessages  = new Queue<CM_BaseMessage>( m_siBaseCapacity );

        m_rMessageDispatcher        = CM_MessageDispatcher.Instance();

        // subscripe to dispater
        AddToDispatcher();
    }// !CM_Messagehandler()

    #endregion


    #region Methods

    /// <summary>
    /// Subscribe to dispatcher
    /// </summary>
    public void AddToDispatcher()
    {
        m_rMessageDispatcher.AddListener( this );
    }// !Subscribe()

    /// <summary>
    /// Unsubscribe from dispatcher
    /// </summary>
    public void RemoveFromDispatcher()
    {
        m_rMessageDispatcher.RemoveListener( this );
    }// !Unsubscribe()

    /// <summary>
    /// Add a message to the received message queue.
    /// </summary>
    /// <param name="rMessage">
    /// Message to be received.
    /// </param>
    public void ReceiveMessage( CM_BaseMessage rMessage )
    {
        m_qReceivedMessages.Enqueue( rMessage );
    }// !ReceiveMessage()

    /// <summary>
    /// Send a message to another message handler.
    /// </summary>
    /// <param name="rTarget">
    /// The target of the message.
    /// </param>
    /// <param name="rMessage">
    /// The message to be sent.
    /// </param>
    public void SendMessage( CM_MessageHandler rTarget, CM_BaseMessage rMessage )
    {
        m_rMessageDispatcher.RequestSendMessage( rTarget, rMessage );
    }// !SendMessage()

    /// <summary>
    /// cleaning up the message queue.
    /// </summary>
    public void CleanMessages()
    {
        m_qReceivedMessages.Clear();
    }// !CleanMessages()

    /// <summary>
    /// Return the first message in the queue that has the correct ID.
    /// </summary>
    /// <param name="eMessageID">
    /// The ID of the message.
    /// </param>
    public CM_BaseMessage ReceivedMessageWithID( MessageID eMessageID )
    {
        CM_BaseMessage  rMessage    = null;

        foreach( CM_BaseMessage rCurrentMessage in m_qReceivedMessages )
        {
            if( rCurrentMessage.m_eMessageID == eMessageID )
            {
                rMessage    = rCurrentMessage;
                break;
            }// !if
        }// !foreach

        return rMessage;
    }// !ReceivedMessageWithID()

    /// <summary>
    /// Return the messages in the queue that has the correct ID.
    /// </summary>
    /// <param name="eMessageID">
    /// The ID of the message.
    /// </param>
    public List<CM_BaseMessage> ReceivedMessagesWithID( MessageID eMessageID )
    {
        List<CM_BaseMessage>    vMessages   = new List<CM_BaseMessage>();

        foreach( CM_BaseMessage rCurrentMessage in m_qReceivedMessages )
        {
            if( rCurrentMessage.m_eMessageID == eMessageID )
            {
                vMessages.Add( rCurrentMessage );
            }// !if
        }// !foreach

        return vMessages;
    }// !ReceivedMessageWithID()
    
    #endregion
}// !CM_MessageHandler
