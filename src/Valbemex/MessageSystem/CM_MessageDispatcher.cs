using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that manage the sending and the receiving of messages between Message Handlers
/// </summary>
public class CM_MessageDispatcher : MonoBehaviour
{
    private struct MessageInfo
    {
        public CM_MessageHandler    m_rTarget;
        public CM_BaseMessage       m_rMessage;

        /// <summary>
        /// Constructor of the structure MessageInfo.
        /// </summary>
        /// <param name="rTarget">
        /// The target of the message.
        /// </param>
        /// <param name="rMessage">
        /// The message to be sent.
        /// </param>
        public MessageInfo( CM_MessageHandler rTarget, CM_BaseMessage rMessage )
        {
            m_rTarget   = rTarget;
            m_rMessage  = rMessage;
        }// !MessageInfo rTarget rMessage
    }// !structure MessageInfo


    #region Singleton Mechanism

    private static CM_MessageDispatcher    m_rInstance = null;

    /// <summary>
    /// Return the singleton MessageDispatcher instance.
    /// </summary>
    /// <returns>
    /// A reference to the MessageDispatcher instance.
    /// </returns>
    public static CM_MessageDispatcher Instance()
	{
		if( m_rInstance == null )
		{
            // create a new gameobject for the singleton
			GameObject go = new GameObject();
			go.AddComponent<CM_MessageDispatcher>();
            go.name = "MessageDispatcher";
            // don't destroy it when changing scene
			DontDestroyOnLoad( go );
            // get the instance
			m_rInstance = go.GetComponent<CM_MessageDispatcher>();
		}// !if
			
		return m_rInstance;
	}// !Instance()

    #endregion


    private uint                                        m_uIdGenerator;
    private Queue<MessageInfo>                          m_vMessageQueue;
    private List<CM_MessageHandler>                     m_vHandlers;

    private static readonly int                         m_iQueueCapacity = 30;
    private static readonly int                         m_iListCapacity = 200;

    #region Unity overridden methods

    public void Awake()
    {
        m_vMessageQueue = new Queue<MessageInfo>( m_iQueueCapacity );
        m_vHandlers     = new List<CM_MessageHandler>( m_iListCapacity );
    }// !Awake()

    public void OnEnable()
    {

    }// !OnEnable()

    public void OnDestroy()
    {
        m_rInstance     = null;
    }// !OnDestroy()

    public void FixedUpdate()
    {
        // clean up old messages
        foreach( CM_MessageHandler handler in m_vHandlers )
            handler.CleanMessages();

        // procedure to send messages
        while( m_vMessageQueue.Count > 0 )
        {
            MessageInfo   messageInfo    = m_vMessageQueue.Dequeue();

            if( messageInfo.m_rTarget == null )
            {
                // send to all handlers
                foreach( CM_MessageHandler handler in m_vHandlers )
                    handler.ReceiveMessage( messageInfo.m_rMessage );
            }// !if
            else
            {
                // find and send the message
                messageInfo.m_rTarget.ReceiveMessage( messageInfo.m_rMessage );
            }// !else
        }// !while

        m_vMessageQueue.Clear();
    }// !FixedUpdate()

    #endregion


    #region Methods

    /// <summary>
    /// Add a message handler to the message dispatcher.
    /// </summary>
    /// <param name="rListener">
    /// The message handler to be added.
    /// </param>
    public void AddListener( CM_MessageHandler rListener )
    {
        m_vHandlers.Add( rListener );

        // set the message handler Id
        rListener.Id = m_uIdGenerator;
        m_uIdGenerator++;
    }// !AddListener() rListener

    /// <summary>
    /// Remove a message handler from the message dispatcher.
    /// </summary>
    /// <param name="rListener">
    /// The message handler to be removed.
    /// </param>
    public void RemoveListener( CM_MessageHandler rListener )
    {
        m_vHandlers.Remove( rListener );
    }// !RemoveListener() rListener

    /// <summary>
    /// Adds a message to the message queue.
    /// </summary>
    /// <param name="rTarget">
    /// The target of the message.
    /// </param>
    /// <param name="rMessage">
    /// The message to send.
    /// </param>
    public void RequestSendMessage( CM_MessageHandler rTarget, CM_BaseMessage rMessage )
    {
        m_vMessageQueue.Enqueue( new MessageInfo( rTarget, rMessage ) );
    }// !RequestSendMessage() rTarget rMessage

    #endregion
}// !CM_MessageDispatcher
