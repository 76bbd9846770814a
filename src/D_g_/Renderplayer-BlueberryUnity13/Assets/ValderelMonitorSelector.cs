/*
 * Stores display details and a big-screen flag that other code sets and reads. On losing focus,
 * and on quitting, it writes 0 to the fullscreen PlayerPrefs key.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerMonitorSelector : MonoBehaviour {

	private bool isMonitorFound = false;

	private string projectorCheckText = string.Empty;
	private string diplayInfo = string.Empty;

	private bool bigScreen = false;

	public virtual void OnApplicationFocus(bool hasFocus) {
		// While no monitor is found, gaining focus does nothing, and losing focus resets only if
		// the external-communication check returns false. Once a monitor is found, every loss of
		// focus resets.
		if(!isMonitorFound && (hasFocus || (!hasFocus && RenderPlayer.renderPlayer.externalCommunication.OpenedFromTelrilia()))) {
			return;
		}
		else if(!hasFocus) {
			ResetScreenManager();
		}
	}

	public virtual void OnApplicationQuit() {
		ResetScreenManager();
	}

	public virtual void SendDisplayInfoToAnalytics(string _text) {
		diplayInfo = _text;
	}

	public virtual void SetProjectorCheckText(string _text) {
		projectorCheckText = _text;
	}

	public virtual void FoundBigScreen() {
		bigScreen = true;
	}

	public virtual bool HasBigScreen() {
		return bigScreen;
	}

	public virtual void OnReady() {

	}

	public virtual void ResetScreenManager() {
		PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
	}

	public virtual void Main() {}

}
