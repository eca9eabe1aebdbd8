using UnityEngine;

using System;
using System.Collections.Generic;

//! Gestione dei font per iOS vs Android
public class CM_FontManager
{
	// Enumerazione dei font del gioco
	public enum Fonts
	{
		/// <summary>
		/// Lookups match on m_eFont, not on array position, so the table order does not have to
		/// follow these values.
		/// </summary>
		FONT_DEFAULT = 0,
		FONT_MAINMENU_STARCOUNT = 1,
		FONT_MAINMENU_IAP = 2,
		FONT_WORLDSPAGE_LOCKEDBUTTON_PORTRAIT = 3,
		FONT_WORLDSPAGE_LOCKEDBUTTON_LANDSCAPE = 4,
		FONT_WORLDSPAGE_UNLOCKEDBUTTON = 5,
		FONT_WORLDSPAGE_WORLDINFOS = 6,
		FONT_LEVELSPAGE_LOCKEDBUTTON = 7,
		FONT_LEVELSPAGE_LOCKEDBUTTON_LANDSCAPE = 8,
		FONT_LEVELSPAGE_UNLOCKEDBUTTON = 9,
		FONT_LEVELSPAGE_UNLOCKEDBUTTON_LANDSCAPE = 10,
		FONT_HUD_CURRENTLEVEL = 11,
		FONT_HUD_CURRENTTIME = 12,
		FONT_HUD_BESTTIME = 13,
		FONT_LEVELSCORE_CURRENTTIME = 14,
		FONT_LEVELSCORE_BESTTIME = 15
	};
	
	// Enumerazione dei colori dei font
	public enum FontColor
	{
		FONTCOLOR_BLACK = 0,
		FONTCOLOR_GREY = 1,
		FONTCOLOR_WHITE = 2,
		FONTCOLOR_DARKBLUE = 3,
		FONTCOLOR_BROWN = 4,
		FONTCOLOR_YELLOW = 5,
		FONTCOLOR_MAZELEVELSHADOW = 6,
		FONTCOLOR_MAZELEVELLOCKED = 7,
		FONTCOLOR_SPECIALLEVELSHADOW = 8,
		FONTCOLOR_SPECIALLEVELLOCKED = 9
	};
	
	// Struttura per mappare Enum e stringhe dei font
	public struct FontsNameMap
	{
		public Fonts m_eFont;
		public string m_strFontResourceName;
		public FontsNameMap(Fonts i_eFont, string i_strFontResourceName)
		{
			m_eFont = i_eFont;
			m_strFontResourceName = i_strFontResourceName;
		}
	};
	
	// Struttura per mappare Enum e colore dei font
	public struct FontsColorMap
	{
		public FontColor m_eFontColor;
		public Color m_color;
		public FontsColorMap(FontColor i_eFontColor, Color i_color)
		{
			m_eFontColor = i_eFontColor;
			m_color = i_color;
		}
	};
	
	// Platform corrente, utilizzato per caricare il font corretto
	private string m_strCurrentPlatform;
	
	// Lista dei font con relativo suffisso di risoluzione per ogni platform
	private static readonly FontsNameMap[] m_vFontsList =
	{
		new FontsNameMap(Fonts.FONT_DEFAULT, "font_default"),
		
		new FontsNameMap(Fonts.FONT_MAINMENU_STARCOUNT, "font_mainMenu_starCount"),
		new FontsNameMap(Fonts.FONT_MAINMENU_IAP, "font_mainMenu_iap"),
		
		new FontsNameMap(Fonts.FONT_WORLDSPAGE_UNLOCKEDBUTTON, "font_worldsPage_worldButton"),
		new FontsNameMap(Fonts.FONT_WORLDSPAGE_LOCKEDBUTTON_PORTRAIT, "font_worldsPage_lockedWorldButton"),
		new FontsNameMap(Fonts.FONT_WORLDSPAGE_LOCKEDBUTTON_LANDSCAPE, "font_worldsPage_lockedWorldButton_landscape"),
		new FontsNameMap(Fonts.FONT_WORLDSPAGE_WORLDINFOS, "font_worldsPage_worldInfos"),
		
		new FontsNameMap(Fonts.FONT_LEVELSPAGE_LOCKEDBUTTON, "font_levelsPage_lockedButton"),
		new FontsNameMap(Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON, "font_levelsPage_unlockedButton"),
		new FontsNameMap(Fonts.FONT_LEVELSPAGE_LOCKEDBUTTON_LANDSCAPE, "font_levelsPage_lockedButton_landscape"),
		new FontsNameMap(Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON_LANDSCAPE, "font_levelsPage_unlockedButton_landscape"),
		
		new FontsNameMap(Fonts.FONT_HUD_CURRENTLEVEL, "font_hud_currentLevel"),
		new FontsNameMap(Fonts.FONT_HUD_CURRENTTIME, "font_hud_currentTime"),
		new FontsNameMap(Fonts.FONT_HUD_BESTTIME, "font_hud_bestTime"),
		
		new FontsNameMap(Fonts.FONT_LEVELSCORE_CURRENTTIME, "font_levelScore_currentTime"),
		new FontsNameMap(Fonts.FONT_LEVELSCORE_BESTTIME, "font_levelScore_bestTime")
	};
	
	// Lista dei colori dei font
	private static readonly FontsColorMap[] m_vFontsColorList =
	{
		new FontsColorMap(FontColor.FONTCOLOR_BLACK, Color.black),
		new FontsColorMap(FontColor.FONTCOLOR_GREY, Color.grey),
		new FontsColorMap(FontColor.FONTCOLOR_WHITE, Color.white),
		new FontsColorMap(FontColor.FONTCOLOR_DARKBLUE, new Color(0, 0.1f, 0.15f, 0.8f)),
		new FontsColorMap(FontColor.FONTCOLOR_BROWN, new Color(0.54f, 0.20f, 0.08f, 1)),
		new FontsColorMap(FontColor.FONTCOLOR_YELLOW, new Color(0.97f, 0.8f, 0.25f, 1)),
		new FontsColorMap(FontColor.FONTCOLOR_MAZELEVELSHADOW, new Color(0.42f, 0.36f, 0.05f, 1)),
		new FontsColorMap(FontColor.FONTCOLOR_MAZELEVELLOCKED, new Color(0.2f, 0.26f, 0.15f, 1)),
		new FontsColorMap(FontColor.FONTCOLOR_SPECIALLEVELSHADOW, new Color(0.54f, 0.09f, 0.02f, 1)),
		new FontsColorMap(FontColor.FONTCOLOR_SPECIALLEVELLOCKED, new Color(0.26f, 0.19f, 0.19f, 1))
	};
	
	// Risoluzioni delle varie platform
	private static readonly Dictionary<string, Vector2> m_dictPlatformResolutions = new Dictionary<string, Vector2>()
	{
		{"android_note2", new Vector2(720f, 1280f)},
		{"ipad_3", new Vector2(1536f, 2048f)},
		{"iphone_4", new Vector2(640f, 960f)},
		{"android_galaxyS2", new Vector2(480f, 800f)},
		{"iphone_3", new Vector2(320f, 480f)}
	};
	
	// Singleton
	private static CM_FontManager m_rSingleton = null;
	/// <summary>
	/// Runs once, on the first Instance() call. The platform chosen here is kept for the object's
	/// lifetime, so a later orientation change does not reselect it.
	/// </summary>
	private CM_FontManager()
	{
		// Starts at MaxValue so the first entry always wins. With a non-empty table,
		// m_strCurrentPlatform is therefore always set for any finite screen size.
		float fDifference = float.MaxValue;
		foreach (KeyValuePair<string, Vector2> info in m_dictPlatformResolutions)
		{
			float fDiff = 0;
		
			// Prendo la differenza in base allo screen orientation
			if (CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT)
			{
				// Example: a portrait height of 1136 gives distances 144 (android_note2), 176
				// (iphone_4), 336, 656 and 912, so android_note2 is picked.
				fDiff = Mathf.Abs(CM_Utils.ScreenHeight - info.Value.y);
			}else{
				// Every table entry stores its long side in y, so in landscape the screen width is
				// the side compared against it.
				fDiff = Mathf.Abs(CM_Utils.ScreenWidth - info.Value.y);
			}
			
			// Check platform string
			if (fDiff <= fDifference)
			{
				fDifference = fDiff;
				m_strCurrentPlatform = info.Key;
			}
		}
	}

	// Singleton getter
	public static CM_FontManager Instance()
	{
		// Se non è inizializzato
		if (m_rSingleton == null)
		{
			// Lo inizializzo
			m_rSingleton = new CM_FontManager();
		}
		
		// Ritorno l'istanza
		return m_rSingleton;
	}
	
	// Ritorno un GUIStyle del font desiderato
	public GUIStyle GetFont(Fonts eFontRequested, FontColor eFontColor, TextAnchor eTextAnchor)
	{
		// Font di comodo
		GUIStyle vFont = new GUIStyle();
		
	    // Loop
	    for (int i = 0; i < m_vFontsList.Length; ++i)
	    {
			// Se mi ha passato il font che volevo
	    	if (eFontRequested == m_vFontsList[i].m_eFont)
			{
				// Se la piattaforma è corretta
	    		if (m_strCurrentPlatform != null)
				{
					// Lo carico dalle risorse //- Se servono i ratio della risoluzione bisogna aggiungerli allo stringa tipo button_playTrace_iphone_3~1.5
		    		string strPathToResource = m_strCurrentPlatform + "/" + m_vFontsList[i].m_strFontResourceName + "_" + m_strCurrentPlatform;
		    		// The path has the form "<platform>/<name>_<platform>", e.g.
		    		// "iphone_4/font_hud_bestTime_iphone_4". Resources.Load returns null when no
		    		// such asset exists, which leaves the style with no font.
		    		vFont.font = (Font)Resources.Load(strPathToResource);
				}
				
				// The first matching entry wins, so a duplicate enum entry further down the table
				// is never used.
				break;
			}
	    }
		
	    // Loop
	    for (int i = 0; i < m_vFontsColorList.Length; ++i)
	    {
			// Se mi ha passato il colore del font che volevo
	    	if (eFontColor == m_vFontsColorList[i].m_eFontColor)
			{
				// Se la piattaforma è corretta
				if (m_strCurrentPlatform != null)
				{
					// Setto il colore
		    		vFont.normal.textColor = m_vFontsColorList[i].m_color;
				}
				
				// An enum with no entry in the colour table leaves the GUIStyle's default text
				// colour.
				break;
			}
	    }
		
		// Alignment passatomi
		vFont.alignment = eTextAnchor;
		
		if (Debug.isDebugBuild && vFont == null)
		{
			Debug.LogError("CM_FontManager.GetFont: valore di ritorno nullo @ " + Time.time);
		}
		
		return vFont;
	}
};
