using System;
using System.Collections.Generic;
using UnityEngine;


/**
 * Base class of objects in the centipede theater, including the CM_Level, all
 * static objects (obstacles, toys) and all mobile ones (mouse, rat, dog...) .
 */
public class CM_LevelObject : MonoBehaviour
{
    /**
     * Initial vector capacity
     */
    private static readonly int m_siBaseCapacity = 5;
    
    /**
     * Type of properties that a LevelObject can
     * use or have.
     *
     * \enum Property PROP_NONE No property
     * \enum Property PROP_CAN_USE_BUTTONS The object can tap a button
     * \enum Property PROP_CAT_TARGET The object can be targeted by cat
     * \enum Property PROP_RODENT_TARGET The object can be targeted by any rodent
     * \enum Property PROP_DOG_TARGET The object can be targeted by dog
     * \enum Property PROP_TILE_MODIFIER The object is a tile modifier
     * \enum Property PROP_SMELL_CREATION The object creates smells
     * \enum Property PROP_SMELLRESIZER The object is a resizer for smells
     */
    public enum Property
    {
        PROP_NONE = 0,
        PROP_CAN_USE_BUTTONS = ( 1 << 0 ),
        PROP_CAT_TARGET      = ( 1 << 1 ),
        PROP_RODENT_TARGET   = ( 1 << 2 ),
        PROP_DOG_TARGET      = ( 1 << 3 ),
        PROP_TILE_MODIFIER   = ( 1 << 4 ),
        PROP_SMELL_CREATION  = ( 1 << 5 ),
        PROP_SMELLRESIZER    = ( 1 << 6 ),
    }


    /**
     * Type of LevelObjects.
     * 
     * \enum Type TYPE_NONE Default value
     * \enum Type TYPE_LEVEL_MANAGER Level manager
     * \enum Type TYPE_PATH_MANAGER Path manager
     * \enum Type TYPE_CAMERA_MANAGER Camera manager
     * \enum Type TYPE_PATH_PAINTER CM_Level painter
     * \enum Type TYPE_WORLD_DESCRIPTOR World descriptor
     * \enum Type TYPE_SMELL_PARTICLE Smell particle
     * \enum Type TYPE_FEEDBACK_OBJECT Feedback object
     * \enum Type TYPE_CAT Cat
     * \enum Type TYPE_MOUSE Mouse
     * \enum Type TYPE_RAT Rat
     * \enum Type TYPE_DOG Dog
     * \enum Type TYPE_BUTTON Button
     * \enum Type TYPE_DOOR Door
     * \enum Type TYPE_GRASS Grass
     * \enum Type TYPE_FAN Fan
     * \enum Type TYPE_COUNT Maximum number of LevelObject
     */
    public enum Type
    {
        TYPE_NONE = -1,
        TYPE_LEVEL_MANAGER = 0,  
        TYPE_PATH_MANAGER,       
        TYPE_CAMERA_MANAGER,
        TYPE_PATH_PAINTER,
        TYPE_WORLD_DESCRIPTOR,
        TYPE_SMELL_PARTICLE,
        TYPE_FEEDBACK_OBJECT,
        TYPE_CAT,                
        TYPE_MOUSE,
        TYPE_RAT,
        TYPE_DOG,
        TYPE_BUTTON,
        TYPE_DOOR,
        TYPE_GRASS,
        TYPE_FAN,
        TYPE_TOUCH_FEEDBACK,
        TYPE_COUNT, // Always last !
    }

    /**
     * Current state of the object.
     */
    public int CurrentState
    {
        get
        {
            return m_iLevelObjectState; 
        }
        set
        {
            m_vChangeStateRequest.Add( value );
        }
    }
    
    /**
     * Next state of the object.
     */
    protected int NextState
    {
        get
        {
            return m_iLevelObjectNextState;
        }
        set
        {
            m_iLevelObjectNextState = value;
        }
    }

    /**
     * Object type.
     * @see Type
     */
    public Type ObjectType
    {
        get{ return m_eObjectType; }
    }
    
    /**
     * Message handler.
     * @see CM_MessageHandler
     */
    public CM_MessageHandler MessageHandler
    {
        get{ return m_rMessageHandler; }
    }
    
    /**
     * Boolean to know whether or not an object is active. If false, does not
     * participate to the game.
     */
    public virtual bool LevelObjectActive
    {
        get{ return true; }
    }
    
    /** /internal
     * Object properties.
     * @see Property
     */
    private uint m_uObjectProperties = 0;

    /** /internal
     * Message handler.
     */
    protected CM_MessageHandler m_rMessageHandler = null;
    
    /** /internal
     * Game level connection.
     */
    protected CM_Level m_rGameLevel = null;
    
    /** /internal
     * Object type.
     * @see Type()
     */
    protected Type m_eObjectType = Type.TYPE_NONE;

    /** /internal
     * Current state.
     * @see CurrentState
     */
    private int m_iLevelObjectState = int.MinValue;
    
    /** /internal
     * Next state.
     * @see NextState
     */
    private int m_iLevelObjectNextState = int.MinValue;
    
    /** /internal
     * Vector of change state requests to handle.
     */
    protected List<int> m_vChangeStateRequest = new List<int>( m_siBaseCapacity );

    /** /internal
     * Object's animation speed.
     */
    protected float m_fAnimationSpeedRatio = 1.0f;
    
    /** /internal
     * Remember last motion set.
     */
    protected CM_Utils.MotionSetId m_eLastMotionSet = CM_Utils.MotionSetId.MSID_NONE;
    
    /**
     * Awake: called when script instance is being loaded, before start.
    */
	public virtual void Awake()
    {
        m_rGameLevel = GameObject.Find( CM_Utils.m_sdictLabels[ CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE ] ).GetComponent< CM_Level >();
        
        // Register at level
        m_rGameLevel.RegisterLevelObject( this );
 
        m_rMessageHandler = new CM_MessageHandler();
	}
    
    /**
     * Called when the object is enabled.
     */
	public virtual void OnEnable()
	{
	}
    /**
     * Called when the object is destroyed.
     */
	public virtual void OnDestroy()
	{
        m_rMessageHandler.RemoveFromDispatcher();
	}
	
	/**
     * Start is called after Awake.
     */
	public virtual void Start()
	{
	}
	
	/**
     * Called every frame.
     */
	public virtual void Update()
    {
    }

	/**
     * Used to call physics and game engine objects.
     */
	public virtual void FixedUpdate()
    {
    }

    /**
     * Copy next state to current state and reset next state.
     *
     * \note Must be called by heirs in Late update to update states directly
     * after Update.
     */
	public virtual void SaveCurrentState()
	{
        if( m_iLevelObjectNextState != int.MinValue )
        {
            m_iLevelObjectState = m_iLevelObjectNextState;
            m_iLevelObjectNextState = int.MinValue;
        }
	}

	/**
     * Add new property.
     */
    public void AddProperty( Property eAttribute )
    {
        m_uObjectProperties |= ( uint ) eAttribute;
    }

    /**
     * Test if object has the specified property (represented by its bit value).
     */
    public bool HasProperty( Property eProperty )
    {
        bool bHasProperty = false;

        if( ( m_uObjectProperties & ( uint ) eProperty ) > 0 )
        {
            bHasProperty = true;
        }

        return bHasProperty;
    }

    /**
     * Check the creation of a smell.
     */
    public virtual void CheckSmellCreation( Vector3 vPosition ) {}

    /**
     * Called by mobile objects, allow objects to use fixed animation.
     * @note : Do not use on static objects (toys).
     */
    protected float GetFixedTime()
	{        
	    return Time.fixedTime * m_fAnimationSpeedRatio;
	}
}
