using System;
using UnityEngine;
using LitJson;

/**
* SceneStateManager: the saved state of the running scene, as ValdatroBook keeps it (RenderPlayer's child "sceneStateManager").
*/
[Serializable]
public class SceneStateManager : SceneStateBase
{
	// SetJson: the state from its JSON text ("{}" when the scene has none)
	public override void SetJson( string json  )
	{
		SetJson( JsonMapper.ToObject( kJson.CleanJsonDataString(json) ) );
	}
}
