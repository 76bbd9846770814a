/**
* The RenderPlayer part of kControl (the other half of kControl; this part is built with RenderPlayer):
* the related and the 3D menu buttons, and whether the settings from outside the scene have been applied.
*/
public partial class kControl
{
	private bool externalsSet = false;


	// SetMenu3DVisible: the 3D menu button is shown or hidden (_external: the setting comes from outside the scene)
	public virtual void SetMenu3DVisible(bool _state, bool _external)
	{
		kGlobals.menu3DVisible = _state;

		if (_external)
			externalsSet = true;
	}


	// SetRelatedVisible: the related scene links are shown or hidden (_external: the setting comes from outside the scene)
	public virtual void SetRelatedVisible(bool _state, bool _external)
	{
		kGlobals.relatedVisible = _state;

		if (_external)
			externalsSet = true;
	}


	// OnReady: the controls of the dbinit (the host's settings) show or hide the related links and the 3D menu button;
	// the host's vr setting starts VR mode
	public virtual void OnReady()
	{
		if (kJson.JsonContainsKey(kData.dbinit, "controls/related"))
			SetRelatedVisible(kJson.JsonToBoolean(kData.dbinit["controls"]["related"]), true);

		if (kJson.JsonContainsKey(kData.dbinit, "controls/menu3D"))
			SetMenu3DVisible(kJson.JsonToBoolean(kData.dbinit["controls"]["menu3D"]), true);

		if (kJson.JsonContainsKey(kData.dbinit, "settings/vr") && kJson.JsonToBoolean(kData.dbinit["settings"]["vr"]))
			SetVR(true);

		externalsSet = true;
	}


	public virtual bool HasExternalsBeenSet()
	{
		return externalsSet;
	}
}
