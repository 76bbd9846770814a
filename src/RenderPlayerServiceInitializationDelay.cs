/*
 * Overrides EndInitialization only to call the kAsset base version, adding nothing.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerServiceInitializationDelay : kAsset
{

	public override void EndInitialization()
	{
		base.EndInitialization();
	}
}
