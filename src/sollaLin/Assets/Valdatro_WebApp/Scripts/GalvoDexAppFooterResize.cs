/*
 * Each frame shows the more-button holder matching the active view on the manager's
 * GalvoDexAppViews: big shows bigMoreHolder, list shows listMoreHolder, and any other type leaves
 * both as they are.
 */
using UnityEngine;

[System.Serializable]
public class GalvoDexAppFooterResize : MonoBehaviour 
{
	public GalvoDexFreeViewManager manager;
	public GameObject bigMoreHolder;
	public GameObject listMoreHolder;

	GalvoDexAppViews view;

	// Use this for initialization
	public virtual void Start(){
		view = manager.GetComponent<GalvoDexAppViews>();
	}
	
	// Update is called once per frame
	public virtual void Update(){
		if(view.activeView.type == ViewType.big)
		{
			bigMoreHolder.SetActive(true);
			listMoreHolder.SetActive(false);
		}
		else if(view.activeView.type == ViewType.list)
		{
			bigMoreHolder.SetActive(false);
			listMoreHolder.SetActive(true);
		}
	}
}
