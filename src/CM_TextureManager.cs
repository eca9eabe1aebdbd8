/*
 * Loads sprite atlases and their JSON frame descriptions from Resources, picking a file suffix and
 * scale by device, and serves per-sprite TextureInfo lookups. The lazily created singleton keeps
 * two shared caches: atlases by file name and sprite data by frame name. LoadTexture fills both
 * from an atlas, and UnloadTexture removes every sprite entry that points at that atlas before
 * releasing it. GetTextureInfo finds sprites from loaded atlases, and if a name is not cached it
 * loads the file as a standalone full-rect texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CM_TextureManager
{
	/// <summary>
	/// Atlas textures keyed by resource file name, including the quality suffix.
	/// </summary>
	private Dictionary< string, Texture > m_dictTextures;
	/// <summary>
	/// Sprite data keyed by frame name from the atlas JSON, or by the last path segment for
	/// standalone textures.
	/// </summary>
	private Dictionary< string, TextureInfo > m_dictTextureData;
	
	private CM_TextureManager ()
	{
		m_dictTextures = new Dictionary< string, Texture > ();
		m_dictTextureData = new Dictionary< string, TextureInfo > ();
	}
	
	private static CM_TextureManager m_rSingleton = null;
	
	/// <summary>
	/// Created on first access; every caller then shares the same caches.
	/// </summary>
	public static CM_TextureManager Instance
	{
		get
		{
			if ( m_rSingleton == null )
				m_rSingleton = new CM_TextureManager ();
		
			return m_rSingleton;
		}
	}
	
	/// <summary>
	/// Only the listed older device generations get MID when the screen is not large-and-portrait;
	/// every other case is HD. GetTextureScaleFactor and GetTextureSuffix handle QUALITY_LOW, but
	/// this method only returns HD or MID.
	/// </summary>
	private TextureQuality TexturesQuality ()
	{
		TextureQuality eQuality = TextureQuality.QUALITY_HD;
		
		if ( CM_Utils.GetAspectRatioSize() == CM_Utils.AspectRatioSize.SIZE_LARGE && CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT )
		{
			eQuality = TextureQuality.QUALITY_HD;
		}
		else if ( iPhone.generation == iPhoneGeneration.iPad1Gen ||
			iPhone.generation == iPhoneGeneration.iPhone4 ||
			iPhone.generation == iPhoneGeneration.iPhone3GS || 
			iPhone.generation == iPhoneGeneration.iPhone3G || 
			iPhone.generation == iPhoneGeneration.iPodTouch4Gen ||
			iPhone.generation == iPhoneGeneration.iPodTouch3Gen ||
			iPhone.generation == iPhoneGeneration.iPodTouch2Gen ||
			iPhone.generation == iPhoneGeneration.iPodTouch1Gen )
		{
			eQuality = TextureQuality.QUALITY_MID;
		}
		else
		{
			eQuality = TextureQuality.QUALITY_HD;
		}
		
		return eQuality;
	}
	
	/// <summary>
	/// Lower quality atlases are drawn smaller, so sprite sizes are multiplied by this value to
	/// keep them the same size on screen. For example, MID doubles a 64-wide sprite to 128.
	/// </summary>
	public float GetTextureScaleFactor ()
	{
		float fScale = 1;
		
		switch ( TexturesQuality() )
		{
		case TextureQuality.QUALITY_HD:
			fScale = 1;
			break;
		case TextureQuality.QUALITY_MID:
			fScale = 2;
			break;
		case TextureQuality.QUALITY_LOW:
			fScale = 2.857f;
			break;
		}
		
		return fScale;
	}
	
	public string GetTextureSuffix ()
	{
		string strSuffix = "-hd";
		
		switch ( TexturesQuality() )
		{
		case TextureQuality.QUALITY_HD:
			strSuffix = "-hd";
			break;
		case TextureQuality.QUALITY_MID:
			strSuffix = "-mid";
			break;
		case TextureQuality.QUALITY_LOW:
			strSuffix = "-low";
			break;
		}
		
		return strSuffix;
	}
	
	/// <summary>
	/// Does nothing if the atlas is already cached. The atlas is cached only when both the texture
	/// and a same-named TextAsset of frame data load. Calling it twice therefore cannot add
	/// duplicate frame keys.
	/// </summary>
	public void LoadTexture ( CM_Utils.TextureId eTextureId )
	{
		// For example, an id mapped to "menu" on a MID device gives "menu-mid".
		string strFileName = CM_Utils.m_sdictTextureNames [ eTextureId ] + GetTextureSuffix ();
		
		if ( Debug.isDebugBuild )
			Debug.Log ( "CM_TextureManager.UseHDTextures() -> iPhone generation " + iPhone.generation );
		
		Texture tTexture = null;
		
		if ( !m_dictTextures.TryGetValue ( strFileName, out tTexture ) )
		{
			Texture zTexture = ( Texture ) Resources.Load ( strFileName, typeof ( Texture ) );
			TextAsset textAsset = ( TextAsset )Resources.Load ( strFileName, typeof ( TextAsset ) );
			
			if ( zTexture != null && textAsset != null )
			{
				string strText = textAsset.text;
				
				Dictionary<string, object> hash = MiniJsonExtensions.hashtableFromJson( strText );

				// Expects the frame data as a JSON object whose "frames" entry maps each sprite
				// name to an object with "frame", "spriteSourceSize", "sourceSize" and "trimmed".
				IDictionary framesDictionary = ( IDictionary )hash[ "frames" ];
				foreach ( DictionaryEntry frame in framesDictionary )
				{
					IDictionary frameDictionary = ( IDictionary ) (( IDictionary ) frame.Value)[ "frame" ];
					float fFrameX = float.Parse ( frameDictionary[ "x" ].ToString () );
					float fFrameY = float.Parse ( frameDictionary[ "y" ].ToString () );
					float fFrameWidth = float.Parse ( frameDictionary[ "w" ].ToString () );
					float fFrameHeight = float.Parse ( frameDictionary[ "h" ].ToString () );
					
					IDictionary sourceSpriteDictionary = ( IDictionary ) (( IDictionary ) frame.Value)[ "spriteSourceSize" ];
					float fSpriteSourceX = float.Parse ( sourceSpriteDictionary[ "x" ].ToString () );
					float fSpriteSourceY = float.Parse ( sourceSpriteDictionary[ "y" ].ToString () );
					float fSpriteSourceWidth = float.Parse ( sourceSpriteDictionary[ "w" ].ToString () );
					float fSpriteSourceHeight = float.Parse ( sourceSpriteDictionary[ "h" ].ToString () );
					
					bool bTrimmed = ( bool ) (( IDictionary ) frame.Value)[ "trimmed" ];
					
					Vector2 vOriginalSize = Vector2.zero;
					IDictionary sourceSourceDictionary = ( IDictionary ) (( IDictionary ) frame.Value)[ "sourceSize" ];
					
					vOriginalSize.x = float.Parse ( sourceSourceDictionary[ "w" ].ToString () ) * CM_Utils.ScaleFactor;
					vOriginalSize.y = float.Parse ( sourceSourceDictionary[ "h" ].ToString () ) * CM_Utils.ScaleFactor;
					
					TextureInfo rTextureInfo = new TextureInfo ();
					rTextureInfo.m_rTextureAtlas = zTexture;
					// JSON frames use a top-left origin but UVs start at the bottom left, so Y is
					// flipped. For example, in a 1024x1024 atlas, frame x=10, y=20, w=100, h=50
					// becomes (10/1024, 954/1024, 100/1024, 50/1024).
					rTextureInfo.m_rectNormalizedFrame = new Rect ( fFrameX / zTexture.width, ( zTexture.height - fFrameY - fFrameHeight ) / zTexture.height, fFrameWidth / zTexture.width, fFrameHeight / zTexture.height );
					// Only width and height take the quality factor. The x and y offsets are
					// scaled by CM_Utils.ScaleFactor alone.
					rTextureInfo.m_rectSpriteSourceSize = new Rect ( fSpriteSourceX * CM_Utils.ScaleFactor, fSpriteSourceY * CM_Utils.ScaleFactor, fSpriteSourceWidth * CM_Utils.ScaleFactor * GetTextureScaleFactor (), fSpriteSourceHeight * CM_Utils.ScaleFactor * GetTextureScaleFactor () );
					rTextureInfo.m_bTrimmed = bTrimmed;
					rTextureInfo.m_vOriginalSize = vOriginalSize;
					
					// Add throws if another loaded atlas already registered the same frame name.
					m_dictTextureData.Add ( frame.Key.ToString(), rTextureInfo );
				}
				
				m_dictTextures.Add ( strFileName, zTexture );
				
				// The JSON is no longer needed once the frames are parsed; only the texture stays
				// loaded.
				Resources.UnloadAsset ( textAsset );
				
				textAsset = null;
			}
			else if ( Debug.isDebugBuild )
			{
				Debug.LogWarning ( "CM_TextureManager.UnloadTexture: impossibile trovare il file " + strFileName );
			}
		}
	}
	
	public void UnloadTexture ( CM_Utils.TextureId eTextureId )
	{
		string strFileName = CM_Utils.m_sdictTextureNames [ eTextureId ] + GetTextureSuffix ();
		
		if ( Debug.isDebugBuild )
			Debug.Log ( "CM_TextureManager.UseHDTextures() -> iPhone generation " + iPhone.generation );
		
		Texture tTexture = null;
		
		if ( m_dictTextures.TryGetValue ( strFileName, out tTexture ) )
		{
			// The dictionary is rebuilt rather than edited inside the loop, because a Dictionary
			// cannot be changed while it is being enumerated.
			Dictionary< string, TextureInfo > dictOldTextureData = m_dictTextureData;
			
			m_dictTextureData = new Dictionary< string, TextureInfo > ();
			
			foreach ( KeyValuePair < string, TextureInfo > kvp in dictOldTextureData )
			{
				// Instance IDs identify the atlas object, so every sprite cut from this texture is
				// dropped, whatever its key.
				if ( kvp.Value.m_rTextureAtlas.GetInstanceID () != tTexture.GetInstanceID () )
				{
					m_dictTextureData.Add ( kvp.Key, kvp.Value );
				}
			}
			
			Resources.UnloadAsset ( tTexture );
			
			m_dictTextures.Remove ( strFileName );
			
			tTexture = null;
			dictOldTextureData = null;
		}
		else if ( Debug.isDebugBuild )
		{
			Debug.LogError ( "CM_TextureManager.UnloadTexture: impossibile trovare il file " + strFileName );
		}
	}
	
	public TextureInfo GetTextureInfo ( string strTextureName )
	{
		TextureInfo rTextureInfo = null;
		
		// Only the last path segment is the cache key. For example, "UI/Icons/star" is stored as
		// "star".
		string[] strTempTextName = strTextureName.Split(new char[] {'/'});
		
		if ( !m_dictTextureData.TryGetValue ( strTempTextName[strTempTextName.Length - 1] , out rTextureInfo ) )
		{
			Texture zTexture = ( Texture ) Resources.Load ( strTextureName, typeof ( Texture ) );
			
			if ( zTexture != null )
			{
				rTextureInfo = new TextureInfo ();
				rTextureInfo.m_rTextureAtlas = zTexture;
				// Standalone textures use the whole image, are untrimmed and keep the default
				// original size.
				rTextureInfo.m_rectNormalizedFrame = new Rect ( 0, 0, 1, 1 );
				rTextureInfo.m_rectSpriteSourceSize = new Rect ( 0, 0, zTexture.width * CM_Utils.ScaleFactor, zTexture.height * CM_Utils.ScaleFactor );
				rTextureInfo.m_bTrimmed = false;
				
				m_dictTextureData.Add ( strTempTextName[strTempTextName.Length - 1], rTextureInfo );
				m_dictTextures.Add ( strTempTextName[strTempTextName.Length - 1], zTexture );
			}
			else if ( Debug.isDebugBuild )
			{
				Debug.LogError ( "CM_TextureManager.GetTextureInfo: " + strTextureName + " inesistente!" );
			}
		}

		return rTextureInfo;
	}
	
	private enum TextureQuality
	{
		QUALITY_NONE = -1,
		QUALITY_HD,
		QUALITY_MID,
		QUALITY_LOW
	}
}
