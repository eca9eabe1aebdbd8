using UnityEngine;



/** Component representing a pointer cursor, using the gamepad
  * state.
  */
public class CM_Pointer : MonoBehaviour
{
    /** /internal /brief Texture for normal-state cursor (unpressed), @see #m_rCursorPressed */
    public Texture m_rCursorNormal = null;
    /** /internal /brief Texture for pressed-state cursor, @see #m_rCursorNormal */
    public Texture m_rCursorPressed = null;
    
    /** /internal /brief Pressed cursor display area, @see m_rectNormalArea */
    private Rect m_rectPressArea = new Rect( 0, 0, 0, 0 );
    /** /internal /brief Normal cursor display area, @see #m_rectPressArea */
    private Rect m_rectNormalArea = new Rect( 0, 0, 0, 0 );
    
    private float m_fTextureScaleFactor = 0.45f;
    
    /** /internal /brief True if pointer is pressed (=has active touches), false otherwise */
    private bool m_bPressedPointer = false;
    
    /** /internal /brief Delay to freeze input gamepad pointer after using the left stick. */
    private float m_fNoPointerDelay = 3.0f;
    /** /internal /brief Time to fade out the gamepad pointer. */
    private float m_fNoPointerFadeTime = 0.1f;
    /** /internal /brief Timestamp of visibility end
     *
     * The pointer will be frozen until this timestamp is reached.
     */
    private float m_fNoPointerTimestamp = 0.0f;
    
    /** /internal /brief Current alpha value being displayed */
    private float m_fAlphaValue = 1.0f;

    private Vector3 Position
    {
        get { return CM_InputManager.GamepadPointerPosition; }
    }

    private bool IsPointerInsideScreen()
    {
        bool bIsInsideScreen = false;

        if( Position.x >= 0.0f )
        {
            if( Position.x < Screen.width )
            {
                if( Position.y >= 0.0f )
                {
                    if( Position.y < Screen.height )
                    {
                        bIsInsideScreen = true;
                    }
                }
            }
        }

        return bIsInsideScreen;
    }

    /** Update the cursor's position and press state from global data.
      *
      * @see CM_InputManager::GamepadPointerPosition
      */
    public void Update()
    {
        if( m_rCursorPressed != null )
        {
            m_rectPressArea = new Rect(
                                         Position.x,
                                         Screen.height - Position.y - m_rCursorPressed.height * m_fTextureScaleFactor,
                                         m_rCursorPressed.width * m_fTextureScaleFactor,
                                         m_rCursorPressed.height * m_fTextureScaleFactor
                                      );
        }
        if( m_rCursorNormal != null )
        {
            m_rectNormalArea = new Rect(
                                         Position.x,
                                         Screen.height - Position.y - m_rCursorNormal.height * m_fTextureScaleFactor,
                                         m_rCursorNormal.width * m_fTextureScaleFactor,
                                         m_rCursorNormal.height * m_fTextureScaleFactor
                                      );
        }
        
        // If cat has been moved with the stick"s gamepad, we prevent the pointer
        // from moving quickly after hiding it.
        if( CM_InputManager.IsLeftStickMoving && !CM_InputManager.IsTriggerMoving && CM_InputManager.ActiveDevice == CM_Utils.PlatformFamily.FAMILY_GAMEPAD )
        {
            m_fNoPointerTimestamp = Time.time + m_fNoPointerDelay;
        }
        else
        {
            if( m_fNoPointerTimestamp > Time.time )
            {
                if( CM_InputManager.IsTriggerMoving || CM_InputManager.ActiveDevice != CM_Utils.PlatformFamily.FAMILY_GAMEPAD )
                {
                    if( ( m_fNoPointerTimestamp - Time.time ) > m_fNoPointerFadeTime )
                    {
                        m_fNoPointerTimestamp = Time.time + m_fNoPointerFadeTime;
                    }
                }
            }
        }
        
        // Update alpha
        m_fAlphaValue = ( m_fNoPointerTimestamp - Time.time ) / m_fNoPointerFadeTime;
        if( m_fAlphaValue > 1.0f )
        {
            m_fAlphaValue = 1.0f;
        }
        else if( m_fAlphaValue < 0.0f )
        {
            m_fAlphaValue = 0.0f;
        }
        
        m_bPressedPointer = !( CM_InputManager.GetTouchesCountFromType( CM_Utils.PlatformFamily.FAMILY_GAMEPAD ) == 0 );
    }
    
    public void OnGUI()
    {
        GUI.color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaValue);
        if( m_bPressedPointer && m_rCursorPressed != null )
        {
            GUI.DrawTexture( m_rectPressArea, m_rCursorPressed );
        }
        else if( !m_bPressedPointer && m_rCursorNormal != null )
        {
            GUI.DrawTexture( m_rectNormalArea, m_rCursorNormal );
        }
        GUI.color = Color.white;
    }
}
