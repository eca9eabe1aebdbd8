using UnityEngine;

// A sprite of the texture atlases drawn from OnGUI, optionally a frame animation (frame N of "name" is "name_N", N from 1).
// Positions of UpdateAndDraw / UpdateAndDrawWithCustomCoords are offsets of the sprite centre from the screen centre;
// the rect of UpdateAndDrawSmellbar is in screen coordinates (top-left). The bool after the coordinates holds the
// animation on its current frame.
public class CM_GUITexture
{
	private TextureInfo[] m_aTextureInfo;

	private int m_iFrameRate;
	private bool m_bLoop;
	private float m_fDelay;

	private bool m_bPlaying;
	private float m_fAnimationTime;
	private float m_fLastUpdateTime;
	private int m_iCurrentFrame;

	public CM_GUITexture ( string strTextureName ) : this ( strTextureName, 1, 1, false, 0.0f )
	{
	}

	public CM_GUITexture ( string strTextureName, int iFrames, int iFrameRate ) : this ( strTextureName, iFrames, iFrameRate, false, 0.0f )
	{
	}

	public CM_GUITexture ( string strTextureName, int iFrames, int iFrameRate, bool bLoop ) : this ( strTextureName, iFrames, iFrameRate, bLoop, 0.0f )
	{
	}

	public CM_GUITexture ( string strTextureName, int iFrames, int iFrameRate, bool bLoop, float fDelay )
	{
		m_iFrameRate = iFrameRate;
		m_bLoop = bLoop;
		m_fDelay = fDelay;

		m_aTextureInfo = new TextureInfo[ Mathf.Max ( iFrames, 1 ) ];
		for ( int i = 0; i < m_aTextureInfo.Length; ++i )
		{
			m_aTextureInfo[ i ] = LoadFrame ( m_aTextureInfo.Length > 1 ? strTextureName + "_" + ( i + 1 ) : strTextureName );
		}

		m_bPlaying = false;
		m_iCurrentFrame = 0;
	}

	#region Animation
	public bool IsPlaying
	{
		get { return m_bPlaying; }
	}

	public bool LastFrame
	{
		get { return m_iCurrentFrame == m_aTextureInfo.Length - 1; }
	}

	public void Play ()
	{
		m_bPlaying = true;
		m_fAnimationTime = -m_fDelay;
		m_fLastUpdateTime = Time.time;
		m_iCurrentFrame = 0;
	}// !Play()

	public void Stop ()
	{
		m_bPlaying = false;
		m_iCurrentFrame = 0;
	}// !Stop()

	// A non looping animation stays on its last frame (still playing) until Stop().
	private void UpdateAnimation ( bool bHold )
	{
		if ( m_bPlaying )
		{
			if ( !bHold )
			{
				m_fAnimationTime += Time.time - m_fLastUpdateTime;
			}
			m_fLastUpdateTime = Time.time;

			int iFrame = Mathf.FloorToInt ( Mathf.Max ( m_fAnimationTime, 0.0f ) * m_iFrameRate );
			m_iCurrentFrame = m_bLoop ? iFrame % m_aTextureInfo.Length : Mathf.Min ( iFrame, m_aTextureInfo.Length - 1 );
		}
	}// !UpdateAnimation()
	#endregion

	#region Drawing
	public Vector2 ScaledTextureSize
	{
		get { return new Vector2 ( CurrentFrame.m_rectSpriteSourceSize.width, CurrentFrame.m_rectSpriteSourceSize.height ); }
	}

	public void UpdateAndDraw ( Vector2 vPosition )
	{
		UpdateAndDraw ( vPosition, false, false );
	}

	public void UpdateAndDraw ( Vector2 vPosition, bool bHold )
	{
		UpdateAndDraw ( vPosition, bHold, false );
	}

	public void UpdateAndDraw ( Vector2 vPosition, bool bHold, bool bIgnoreTrimOffset )
	{
		UpdateAnimation ( bHold );

		TextureInfo rFrame = CurrentFrame;
		Vector2 vCenter = CM_Utils.ScreenSize * 0.5f + vPosition;
		Rect rectScreen = new Rect ( 0.0f, 0.0f, rFrame.m_rectSpriteSourceSize.width, rFrame.m_rectSpriteSourceSize.height );

		if ( rFrame.m_bTrimmed && !bIgnoreTrimOffset )
		{
			float fScale = CM_TextureManager.Instance.GetTextureScaleFactor ();
			rectScreen.x = vCenter.x + ( rFrame.m_rectSpriteSourceSize.x - rFrame.m_vOriginalSize.x * 0.5f ) * fScale;
			rectScreen.y = vCenter.y + ( rFrame.m_rectSpriteSourceSize.y - rFrame.m_vOriginalSize.y * 0.5f ) * fScale;
		}
		else
		{
			rectScreen.center = vCenter;
		}

		Draw ( rFrame, rectScreen, new Rect ( 0.0f, 0.0f, 1.0f, 1.0f ) );
	}// !UpdateAndDraw()

	// rectScreen: centre offset from the screen centre and size of the whole sprite, stretched; rectUV: part of the sprite.
	public void UpdateAndDrawWithCustomCoords ( Rect rectScreen, Rect rectUV, bool bHold )
	{
		UpdateAndDrawWithCustomCoords ( rectScreen, rectUV, bHold, false );
	}

	public void UpdateAndDrawWithCustomCoords ( Rect rectScreen, Rect rectUV, bool bHold, bool bIgnoreTrimOffset )
	{
		UpdateAnimation ( bHold );

		TextureInfo rFrame = CurrentFrame;
		Rect rectOutput = new Rect ( 0.0f, 0.0f, rectScreen.width, rectScreen.height );
		rectOutput.center = CM_Utils.ScreenSize * 0.5f + new Vector2 ( rectScreen.x, rectScreen.y );

		if ( rFrame.m_bTrimmed && !bIgnoreTrimOffset )
		{
			float fScale = CM_TextureManager.Instance.GetTextureScaleFactor ();
			float fScaleX = rectOutput.width / ( rFrame.m_vOriginalSize.x * fScale );
			float fScaleY = rectOutput.height / ( rFrame.m_vOriginalSize.y * fScale );
			rectOutput = new Rect ( rectOutput.x + rFrame.m_rectSpriteSourceSize.x * fScale * fScaleX,
									rectOutput.y + rFrame.m_rectSpriteSourceSize.y * fScale * fScaleY,
									rFrame.m_rectSpriteSourceSize.width * fScaleX,
									rFrame.m_rectSpriteSourceSize.height * fScaleY );
		}

		Draw ( rFrame, rectOutput, rectUV );
	}// !UpdateAndDrawWithCustomCoords()

	// rectScreen: top-left in screen coordinates; draws the rectUV part of the sprite at the sprite's own scaled size (a partly filled bar).
	public void UpdateAndDrawSmellbar ( Rect rectScreen, Rect rectUV, bool bHold )
	{
		UpdateAndDrawSmellbar ( rectScreen, rectUV, bHold, false );
	}

	public void UpdateAndDrawSmellbar ( Rect rectScreen, Rect rectUV, bool bHold, bool bIgnoreTrimOffset )
	{
		UpdateAnimation ( bHold );

		TextureInfo rFrame = CurrentFrame;
		Rect rectOutput = new Rect ( rectScreen.x, rectScreen.y, rFrame.m_rectSpriteSourceSize.width * rectUV.width, rFrame.m_rectSpriteSourceSize.height * rectUV.height );

		if ( rFrame.m_bTrimmed && !bIgnoreTrimOffset )
		{
			float fScale = CM_TextureManager.Instance.GetTextureScaleFactor ();
			rectOutput.x += rFrame.m_rectSpriteSourceSize.x * fScale;
			rectOutput.y += rFrame.m_rectSpriteSourceSize.y * fScale;
		}

		Draw ( rFrame, rectOutput, rectUV );
	}// !UpdateAndDrawSmellbar()

	private void Draw ( TextureInfo rFrame, Rect rectScreen, Rect rectUV )
	{
		Rect rectFrame = rFrame.m_rectNormalizedFrame;
		Rect rectTexCoords = new Rect ( rectFrame.x + rectUV.x * rectFrame.width,
										rectFrame.y + rectUV.y * rectFrame.height,
										rectUV.width * rectFrame.width,
										rectUV.height * rectFrame.height );

		GUI.DrawTextureWithTexCoords ( rectScreen, rFrame.m_rTextureAtlas, rectTexCoords );
	}// !Draw()
	#endregion

	#region Textures
	private TextureInfo CurrentFrame
	{
		get { return m_aTextureInfo[ m_iCurrentFrame ]; }
	}

	// Atlas data through CM_TextureManager.
	private static TextureInfo LoadFrame ( string strFrameName )
	{
		return CM_TextureManager.Instance.GetTextureInfo ( strFrameName );
	}// !LoadFrame()
	#endregion
}
