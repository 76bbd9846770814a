using UnityEngine;

/**
* The RenderPlayer part of kService (the other half of kService; this part is built with RenderPlayer):
* the services that the player reaches in a scene, and the messages of the scene to the player.
*/
public partial class kService
{
	public static kAudioListener audioListener;
	public static kLoader loader;
	public static kLog log;
	public static kSystemInfo systemInfo;
	public static kTestMode testMode;
	public static kWatermark watermark;

	public ValdatroBookCommunicationMode valdatroBookCommunicationMode = ValdatroBookCommunicationMode.InternalService;


	// SendMessageToRenderPlayer: the function of the player is called with the parameters (object[])
	public virtual void SendMessageToRenderPlayer(string _function, object[] _params)
	{
		RenderPlayer.renderPlayer.gameObject.SendMessage(_function, _params, SendMessageOptions.DontRequireReceiver);
	}
}
