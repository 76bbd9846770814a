/*
 * Replaces the running scene with a quit screen and then quits the app, either when a countdown
 * ends or when one of its buttons is released. DoQuitScreen hides every root object and schedules
 * it for destruction, shows this object and its children, and starts the countdown that Update
 * runs down. Update and OnGuiTextureEvent both lead to DoQuitScreenAction, which ends every path
 * with Application.Quit.
 */
using UnityEngine;

[System.Serializable]
public class QuitScreenCleaner : MonoBehaviour {
    private bool countdown;
    public string androidRateappPath = string.Empty;
    public string androidMoreappsPath = string.Empty;
    public string iosRateappPath = string.Empty;
    public string iosMoreappsPath = string.Empty;
    public string visitusPath = string.Empty;
    public float timeout = 5;

    public virtual void DoQuitScreen() {
        var sceneGOs = (Transform[])FindObjectsOfType(typeof(Transform));
        var destroyGOs = new GameObject[] { };
        foreach (var go in sceneGOs) {
            if (!go.parent) {
                destroyGOs = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), destroyGOs, new GameObject[] { go.gameObject });
                go.gameObject.SetActive(false);
            }
        }
        // If this object is a root, the loop above has just switched it off, so it is turned back
        // on here.
        gameObject.SetActive(true);
        camera.enabled = true;
        foreach (Transform child in transform) {
            child.gameObject.SetActive(true);
        }
        foreach (var g in destroyGOs) {
            if (g.gameObject != gameObject) Destroy(g, 0.1f);
        }
        countdown = true;
    }

    public virtual void Update() {
        if (countdown) {
            // At 60 frames per second the default 5 seconds runs out after about 300 frames;
            // "timeOut" matches no case, so it only quits.
            timeout -= Time.deltaTime;
            if (timeout <= 0) {
                countdown = false;
                DoQuitScreenAction("timeOut");
            }
        }
    }

    public virtual void OnGuiTextureEvent(object[] @params) {
        // Events with fewer than two parameters are ignored; only a mouse-up on a button passes
        // that button's name on as the action.
        if (@params.Length >= 2) {
            var info = (GuiTextureEvent)@params[0];
            var button = @params[1] as GameObject;
            switch (info) {
                case GuiTextureEvent.OnMouseUpAsButton:
                    if (button) DoQuitScreenAction(button.name);
                    break;
            }
        }
    }

    public virtual void DoQuitScreenAction(string action) {
        switch (action) {
            case "rate_app":
                // Each segment of the data path that begins with "com." is appended to
                // androidRateappPath and opened; a path with no such segment opens nothing.
                string[] pp = Application.persistentDataPath.Split(new char[] { '/' });
                foreach (string ppp in pp) {
                    if (ppp.StartsWith("com."))
                        Application.OpenURL(androidRateappPath + ppp);
                }
                break;
            case "see_more":
                Application.OpenURL(androidMoreappsPath);
                break;
            case "visit_us":
                Application.OpenURL(visitusPath);
                break;
            default:
                Application.Quit();
                break;
        }
        Application.Quit();
    }
}
