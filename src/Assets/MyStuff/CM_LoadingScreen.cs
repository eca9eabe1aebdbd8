using System;
using UnityEngine;


/**
 * GUI Class for loading scenes.
 */
public class CM_LoadingScreen : MonoBehaviour
{
    /// <summary>
    /// This stays null until LoadingOperation is set, and OnGUI draws nothing while it is null.
    /// </summary>
    private AsyncOperation m_rAsyncOperation = null;
    private Vector2 m_vLoadingScreenPos;

    // The loading screen background
    private CM_GUITexture m_textLoadingScreenBackground = null;
    // The background progress bar
    private CM_GUITexture m_textBackgroundProgressBar = null;
    // The progress bar
    private CM_GUITexture m_textProgressBar = null;
    
    // Position of the empty progress bar    
    private Vector2 m_vProgressEmpty;

    // Position of the progress bar
    private Vector2 m_vProgressFullPos;

    public void Awake()
    {
        

        m_vLoadingScreenPos = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER ); 
        
        // Progress bar position
        m_vProgressEmpty = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_LOADING_PROGRESS_BACKGROUND );
        m_vProgressFullPos = CM_GUILayouts.GetScaledComponentPosition( CM_GUILayouts.GUIComponentNames.NAME_LOADING_PROGRESS_FOREGROUND );

        // Load the loading screen background texture, black
        m_textLoadingScreenBackground = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_PAUSE_DIMSCREEN ] );
        
        // Load the background progress bar
        m_textBackgroundProgressBar = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_LOADING_PROGRESS_BAR_EMPTY ] );
        
        // Load the progress bar
        m_textProgressBar = new CM_GUITexture( CM_Utils.m_sdictTextureNames[ CM_Utils.TextureId.TEXTUREID_LOADING_PROGRESS_BAR_FULL ] );
    }
    
    /// <summary>
    /// Disabling the behaviour stops Unity's per-frame callbacks for it, OnGUI included, until
    /// enabled is set back to true.
    /// </summary>
    public void Start()
    {
        // Dont participate to update calls
		enabled = false;
    }
    
    /**
     * Property of teh loading scene connection. The class will wait if this property is null.
     */
	public AsyncOperation LoadingOperation
	{
		get
        {
		    return m_rAsyncOperation;
		}    
		  
		set
        {
            m_rAsyncOperation = value;
		}    
	}   
    
    /*
     * Draw the loading screen, backgrounds and progress bar.
     */
    public void OnGUI()
    {
        // If the loading operation has began
        if( m_rAsyncOperation != null ) 
        {
            // Draw the loading screen with alpha=1
            GUI.depth = (int)CM_Utils.GUIDepth.GUI_LOADING;
             // Set color to black for loading screen
            GUI.color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
            // The black tint turns the dim texture into an opaque black backdrop, placed from the
            // screen-centre layout point.
            m_textLoadingScreenBackground.UpdateAndDrawWithCustomCoords( new Rect( m_vLoadingScreenPos.x, m_vLoadingScreenPos.y, CM_Utils.ScreenWidth, CM_Utils.LandscapeHeight ), 
                                                                         new Rect( 0.0f, 0.0f, 1.0f, 1.0f ), 
                                                                         false 
                                                                       );
            // The colour is reset to white so the bars are not tinted black. The filled bar's
            // width and its UV width both scale by progress (0..1), so the texture is cropped
            // rather than squashed. At 0.5 on a 300 px bar, 150 px of its left half show.
            GUI.color = Color.white;
            // Draw the background progress bar
            m_textBackgroundProgressBar.UpdateAndDraw( m_vProgressEmpty );
            
            // Draw the progress bar
            m_textProgressBar.UpdateAndDrawSmellbar( new Rect(
                                                                CM_Utils.ScreenWidth * 0.5f  + ( m_vProgressFullPos.x - m_textProgressBar.ScaledTextureSize.x * 0.5f ),
                                                                CM_Utils.ScreenHeight * 0.5f + ( m_vProgressFullPos.y - m_textProgressBar.ScaledTextureSize.y * 0.5f ),
                                                                m_textProgressBar.ScaledTextureSize.x * m_rAsyncOperation.progress,
                                                                m_textProgressBar.ScaledTextureSize.y
                                                             ), 
                                                     new Rect(
                                                                0.0f,
                                                                0.0f,
                                                                m_rAsyncOperation.progress, 
                                                                1.0f
                                                             ),
                                                     false );
        }            
    }
}
