using UnityEngine;

/**
* kWatermark: the watermark over the scene (k.watermark); the loader hides it with alpha 0.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Watermark")]
public class kWatermark : kAsset
{
	public float alpha = 1f;
}
