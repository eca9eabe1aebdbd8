using UnityEngine;

// Classe base per un messaggio scambiabile tra due handler
public class CM_BaseMessage
{
    public CM_MessageHandler    m_rSender;
    public MessageID            m_eMessageID    = MessageID.MSGID_NONE;

    #region Constructor

    public CM_BaseMessage( MessageID eMessageID, CM_MessageHandler rSender )
    {
        m_eMessageID    = eMessageID;
        m_rSender       = rSender;
    }// !CM_BaseMessage()

    #endregion
}// !CM_BaseMessage

// Classe di messaggio che informa il Flurry Brdige Objet di mandare un messaggio ad un oggetto registrato in Flurry
public class CM_KamcordFlurryMessage : CM_BaseMessage
{
    public string m_strTitle          = string.Empty;
    public string m_strDescription    = string.Empty;

    #region Constructor
    
    public CM_KamcordFlurryMessage( CM_MessageHandler rSender, string strTitle, string strDescription ) : 
        base( MessageID.MSGID_FLURRY_KAMCORD_SHARING, rSender )
    {
        m_strTitle          = strTitle;
        m_strDescription    = strDescription;
    }// !CM_BaseMessage()

    #endregion
}// !CM_KamcordFlurryMessage

// Classe di messaggio che informa il Flurry Brdige Objet di mandare un messaggio ad un oggetto registrato in Flurry
public class CM_RatingPromptFlurryMessage : CM_BaseMessage
{
    public int m_iPromptCount = 0;
    public CM_MainPage.MenuButtonsName m_eButtonName = CM_MainPage.MenuButtonsName.NAME_NONE;

    #region Constructor
    
    public CM_RatingPromptFlurryMessage( CM_MessageHandler rSender, CM_MainPage.MenuButtonsName eButtonName, int iPromptCount ) : 
        base( MessageID.MSGID_FLURRY_RATING_PROMPT, rSender )
    {
        m_eButtonName   = eButtonName;
        m_iPromptCount  = iPromptCount;
    }// !CM_BaseMessage()

    #endregion
}// !CM_RatingPromptFlurryMessage

// Classe specifica per i messaggi relativi ai livelli 
public class CM_LevelMessage : CM_BaseMessage
{
    public CM_LevelObject    m_rLevelObject    = null;

    #region Constructor

    public CM_LevelMessage( MessageID eMessageID, CM_MessageHandler rSender, CM_LevelObject rLevelObject ) : 
        base( eMessageID, rSender )
    {
        m_rLevelObject = rLevelObject;
    }// !CM_BaseMessage()

    #endregion
}// !CM_LevelMessage

// Classe di messaggio che indica al LevelObject (e di conseguenza al trigger) che il cane ha abbaiato
public class CM_LevelBarkingMessage : CM_LevelMessage
{
    public RaycastHit       m_hitInfo;

    #region Constructor

    public CM_LevelBarkingMessage( CM_MessageHandler rSender, CM_LevelObject rLevelObject, RaycastHit hitInfo ) : 
        base( MessageID.MSGID_DOG_IS_BARKING, rSender, rLevelObject )
    {
        m_hitInfo = hitInfo;
    }// !CM_LevelBarkingMessage()

    #endregion
}// !CM_LevelBarkingMessage

// Classe di messaggio che chiede di aggiornare lo stato di un achievement
public class CM_UpdateAchievementMessage : CM_BaseMessage
{
    public enum UpdateType
    {
        TYPE_STATUS = 0,
        TYPE_INCREMENT,
        TYPE_COMPLETE
    }// !enum UpdateType

    public UpdateType                       m_eUpdateType           = UpdateType.TYPE_STATUS;
    public CM_AchievementListener           m_rAchievementListener  = null;
    public int                              m_iStatus               = 0;

    #region Constructor

    public CM_UpdateAchievementMessage( CM_MessageHandler rSender,
                                        CM_AchievementListener rAchievementListener,
                                        UpdateType eUpdateType,
                                        int iStatus ) : 
        base( MessageID.MSGID_UPDATE_ACHIEVEMENT_STATUS, rSender )
    {
        m_rAchievementListener  = rAchievementListener;
        m_eUpdateType           = eUpdateType;
        m_iStatus               = iStatus;
    }// !CM_UpdateAchievementMessage()

    #endregion
}// !CM_UpdateAchievementMessage
