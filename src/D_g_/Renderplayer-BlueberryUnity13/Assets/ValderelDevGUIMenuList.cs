using UnityEngine;

// The project list of the development browser (the other half of RenderPlayerDevGUI).
public partial class RenderPlayerDevGUI {

	// UpdateDevelopmentModeMenuList: while the browser is shown, the list of the current level is downloaded again when the level changed
	public virtual void UpdateDevelopmentModeMenuList() {
		if(Application.isPlaying && RenderPlayer.renderPlayer.useGUIServerLoader && !RenderPlayer.renderPlayer.bundleRun && !levelUpdated && !finishProjectListUpdate) {
			menuListOrig = new LoaderMenuItem[0];
			StartCoroutine(FinishProjectListUpdate(menuLevel, showTestBundles));
		}
	}
}
