/*
 * Holds a sprite's atlas texture, its normalized frame within it, and its trim-size data.
 */
using UnityEngine;

public class TextureInfo
{
	public Texture m_rTextureAtlas;
	public Rect m_rectNormalizedFrame;
	
	public bool m_bTrimmed		= false;
	public Rect m_rectSpriteSourceSize;
	public Vector2 m_vOriginalSize;
	
	public TextureInfo()
	{
		m_bTrimmed				= false;
	}
}
