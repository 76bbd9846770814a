using System;
using UnityEngine;

/**
* RenderPlayerExternalCommunication: the player's bridge to its host (ValdatroBook, TelriLia, the GalvoDex web page).
* A host that starts the player opens a project with a JSON that names its bundleUrl, on the command line (an external opening);
* the scene's JSON messages go to the host through Application.ExternalCall.
*/
[Serializable]
public class RenderPlayerExternalCommunication : MonoBehaviour
{
	public string developmentBundleBaseUrl = string.Empty;
	public bool bundleRun = false;
	public bool bundleIsLoading = false;
	private bool externalOpening = false;


	// Start: a host JSON on the command line opens its project
	public virtual void Start()
	{
		string[] args = Environment.GetCommandLineArgs();

		for (int i = 1; i < args.Length; i++)
			if (args[i].IndexOf("\"bundleUrl\"") > -1)
			{
				externalOpening = true;
				RenderPlayer.renderPlayer.RunAsValdatroApp(args[i]);
				break;
			}
	}


	// OnSendJsonMsgToValdatroBook: the scene's JSON message (params[0]) goes to the host
	public virtual void OnSendJsonMsgToValdatroBook(object[] @params)
	{
		if (enabled)
			Application.ExternalCall("OnSendJsonMsgToValdatroBook", (string)@params[0]);
	}


	public virtual void SetDevelopmentBundleBaseUrl(string _url)
	{
		developmentBundleBaseUrl = _url;
	}

	public virtual bool WasExternalOpening()
	{
		return externalOpening;
	}

	// OpenedFromTelrilia: the TelriLia host opened the player
	public virtual bool OpenedFromTelrilia()
	{
		return externalOpening && RenderPlayer.renderPlayer.IsInModeGroup(RenderPlayerModeGroups.TelriLia);
	}

	public virtual void SetBundleRun(bool _bundleRun)
	{
		bundleRun = _bundleRun;
	}

	public virtual void SetBundleIsLoading(bool _bundleIsLoading)
	{
		bundleIsLoading = _bundleIsLoading;
	}
}
