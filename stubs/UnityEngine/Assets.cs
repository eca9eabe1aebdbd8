// Stand-in for UnityEngine.Texture, Texture2D, AudioClip, TextAsset, Font and Resources: art is a blank placeholder,
// Resources.Load hands out placeholder assets named after the path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class TextAsset : Object
	{
		public string text { get; set; } = "";
	}

	public class Font : Object
	{
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_dictLoaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, GuessType(path));
		}

		// Same path and type give the same asset, as in Unity. No text asset exists: the only one the game asks for is a
		// TexturePacker JSON atlas (CM_TextureManager.LoadTexture), which without one falls back to whole textures.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null || systemTypeInstance == null)
				return null;
			string strKey = systemTypeInstance.FullName + "|" + path;
			Object rAsset;
			if (s_dictLoaded.TryGetValue(strKey, out rAsset) && rAsset)
				return rAsset;
			rAsset = CreatePlaceholder(systemTypeInstance);
			if (rAsset == null)
				return null;
			rAsset.name = path.Substring(path.LastIndexOf('/') + 1);
			s_dictLoaded[strKey] = rAsset;
			return rAsset;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		static Object CreatePlaceholder(Type t)
		{
			if (t == typeof(Texture) || t == typeof(Texture2D))
				return new Texture2D(256, 256);
			if (t == typeof(AudioClip))
				return new AudioClip();
			if (t == typeof(Font))
				return new Font();
			if (t == typeof(AnimationClip))
				return new AnimationClip();
			return null;
		}

		// Untyped loads in the game: sounds ("sfx_*", "Music/*", "music_*", "jingle_*"), fonts ("<platform>/font_*"),
		// animation clips ("anim_*", "levelscore_star_*"); anything else is taken for a texture.
		static Type GuessType(string path)
		{
			if (path == null)
				return null;
			string[] vParts = path.ToLowerInvariant().Split('/');
			string strLast = vParts[vParts.Length - 1];
			foreach (string strFolder in vParts)
			{
				if (strFolder == "music" || strFolder == "sounds" || strFolder == "sfx")
					return typeof(AudioClip);
				if (strFolder == "fonts")
					return typeof(Font);
			}
			if (strLast.StartsWith("sfx_") || strLast.StartsWith("music_") || strLast.StartsWith("jingle_"))
				return typeof(AudioClip);
			if (strLast.StartsWith("font_"))
				return typeof(Font);
			if (strLast.StartsWith("anim_") || strLast.StartsWith("levelscore_"))
				return typeof(AnimationClip);
			return typeof(Texture2D);
		}
	}
}
