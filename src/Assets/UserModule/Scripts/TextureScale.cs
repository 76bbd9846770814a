using UnityEngine;

public static class TextureScale {

	// Resizes the texture in place to newWidth x newHeight, sampling the old pixels bilinearly
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight){
		Color[] newColors = new Color[newWidth * newHeight];
		for(int y = 0; y < newHeight; y++){
			for(int x = 0; x < newWidth; x++){
				newColors[y * newWidth + x] = tex.GetPixelBilinear((x + 0.5f) / newWidth, (y + 0.5f) / newHeight);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(newColors);
		tex.Apply();
	}
}
