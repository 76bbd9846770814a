/*
 * Static helper that returns the shared player's mode flag.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class RenderPlayerUtils : MonoBehaviour
{
	public static bool IsRunningInMozabook()
	{
		return RenderPlayer.renderPlayer.GetMozabookMode();
	}

	public virtual void Main()
	{}
}
