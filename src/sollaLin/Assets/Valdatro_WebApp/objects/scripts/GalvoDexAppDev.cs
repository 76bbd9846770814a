/*
 * Actions that wipe all PlayerPrefs, clear auto-login, reset the view manager's error flag, and
 * toggle the object named Slideshow. AnimatToggle needs Slideshow to exist at Start, since animat
 * stays unset otherwise.
 */
using UnityEngine;

[System.Serializable]
public class GalvoDexAppDev : MonoBehaviour 
{
	GameObject animat;
	// Use this for initialization
	
	public virtual void Start(){
		if(GameObject.Find("Slideshow")) animat = GameObject.Find("Slideshow");
	
	}
	
	// Update is called once per frame
	
	public virtual void Update(){
	
	
	
	}
	
	public virtual void DeletePlayerPrefs(){
		PlayerPrefs.DeleteAll();
	}

	public virtual void ClearFavDev(){
		((GalvoDexAppAutoLogin)FindObjectOfType(typeof(GalvoDexAppAutoLogin))).ClearAutoLogin();
	}

	public virtual void ClearError(){
		((GalvoDexFreeViewManager)FindObjectOfType(typeof(GalvoDexFreeViewManager))).error = false;
	}

	public virtual void AnimatToggle(){
		if(animat.activeInHierarchy) animat.SetActive(false);
		else animat.SetActive(true);
	}
	
}
