/*
 * Holds the background, hint and link textures used to draw text items and fills them from one of
 * two sources. Load2DTextures and Load3DTextures take the same path: read the current skin, then
 * either load from Resources when the skin manager's development flag is set, or otherwise go
 * through LoadAsset with the skin's prefix. Both methods write the same six fields, so whichever
 * ran last decides what they hold. An exception is swallowed; fields assigned before it keep their
 * new values and the rest keep their old ones.
 */
using UnityEngine;
using System;

[Serializable]
/// <summary>
/// Text resources struct.
/// </summary>
public class TextResourcesStruct {
	public Texture2D backgroundColored;
	public Texture2D backgroundGrey;
	public Texture2D backgroundSelectedNormal;
	public Texture2D backgroundSelectedWrong;
	public Texture2D hintTexture;
	/// <summary>
	/// Private and without SerializeField, so Unity does not serialize it, unlike the public
	/// textures; it is reachable only through GetLinkTexture.
	/// </summary>
	Texture2D linkTexture;
	
	#region Public

	/// <summary>
	/// Class constructor.
	/// </summary>
	public TextResourcesStruct () {
	}
	
	/// <summary>
	/// Returns the link texture.
	/// </summary>
	/// <returns>Returns the link texture.</returns>
	public virtual Texture2D GetLinkTexture () {
		// Stays null until one of the Load methods has assigned it.
		return linkTexture;
	}
	
	/// <summary>
	/// Loads the 2D texts necessary resources.
	/// </summary>
	public virtual void Load2DTextures () {
		try {
			SkinStruct skin = kSkinManager.skin;
			if (kService.skinManager.developmentSkin) {
				// The path is the text folder constant, a slash and the development prefix; each
				// texture name constant is then appended with no separator.
				string prefix = kConstants.SKIN_TEXTURES_TEXT2D + "/" + kService.skinManager.developmentSkinPrefix;
				// A missing asset or a non-texture makes `as Texture2D` yield null rather than
				// throw, so the field ends up null without reaching the catch.
				backgroundColored = Resources.Load (prefix + kConstants.TEXT2D_BG_COLORED, typeof(Texture2D)) as Texture2D;
				backgroundGrey = Resources.Load (prefix + kConstants.TEXT2D_BG_GREY, typeof(Texture2D)) as Texture2D;
				backgroundSelectedNormal = Resources.Load (prefix + kConstants.TEXT2D_BG_SELECTED_NORMAL, typeof(Texture2D)) as Texture2D;
				backgroundSelectedWrong = Resources.Load (prefix + kConstants.TEXT2D_BG_SELECTED_WRONG, typeof(Texture2D)) as Texture2D;
				hintTexture = Resources.Load (prefix + kConstants.TEXT2D_HINT, typeof(Texture2D)) as Texture2D;
				linkTexture = Resources.Load (prefix + kConstants.TEXT2D_LINK, typeof(Texture2D)) as Texture2D;
			}
			else {
				// This branch uses only the skin's own prefix, with no text folder constant in
				// front of it.
				backgroundColored = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT2D_BG_COLORED, typeof(Texture2D)) as Texture2D;
				backgroundGrey = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT2D_BG_GREY, typeof(Texture2D)) as Texture2D;
				backgroundSelectedNormal = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT2D_BG_SELECTED_NORMAL, typeof(Texture2D)) as Texture2D;
				backgroundSelectedWrong = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT2D_BG_SELECTED_WRONG, typeof(Texture2D)) as Texture2D;
				hintTexture = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT2D_HINT, typeof(Texture2D)) as Texture2D;
				linkTexture = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT2D_LINK, typeof(Texture2D)) as Texture2D;
			}
		}
		catch (Exception) {
		
		}
	}
	
	/// <summary>
	/// Loads the 3D texts necessary resources.
	/// </summary>
	public virtual void Load3DTextures () {
		// Mirrors Load2DTextures with the TEXT3D constants; running both overwrites the 2D
		// textures.
		try {
			SkinStruct skin = kSkinManager.skin;
			if (kService.skinManager.developmentSkin) {
				string prefix = kConstants.SKIN_TEXTURES_TEXT3D + "/" + kService.skinManager.developmentSkinPrefix;
				backgroundColored = Resources.Load (prefix + kConstants.TEXT3D_BG_COLORED, typeof(Texture2D)) as Texture2D;
				backgroundGrey = Resources.Load (prefix + kConstants.TEXT3D_BG_GREY, typeof(Texture2D)) as Texture2D;
				backgroundSelectedNormal = Resources.Load (prefix + kConstants.TEXT3D_BG_SELECTED_NORMAL, typeof(Texture2D)) as Texture2D;
				backgroundSelectedWrong = Resources.Load (prefix + kConstants.TEXT3D_BG_SELECTED_WRONG, typeof(Texture2D)) as Texture2D;
				hintTexture = Resources.Load (prefix + kConstants.TEXT3D_HINT, typeof(Texture2D)) as Texture2D;
				linkTexture = Resources.Load (prefix + kConstants.TEXT3D_LINK, typeof(Texture2D)) as Texture2D;
			}
			else {
				backgroundColored = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT3D_BG_COLORED, typeof(Texture2D)) as Texture2D;
				backgroundGrey = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT3D_BG_GREY, typeof(Texture2D)) as Texture2D;
				backgroundSelectedNormal = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT3D_BG_SELECTED_NORMAL, typeof(Texture2D)) as Texture2D;
				backgroundSelectedWrong = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT3D_BG_SELECTED_WRONG, typeof(Texture2D)) as Texture2D;
				hintTexture = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT3D_HINT, typeof(Texture2D)) as Texture2D;
				linkTexture = k.skinManager.LoadAsset (skin.prefix + kConstants.TEXT3D_LINK, typeof(Texture2D)) as Texture2D;
			}
		}
		catch (Exception) {
		
		}
	}
	
	#endregion
}
