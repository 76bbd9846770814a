using UnityEngine;

[System.Serializable]
public class GalvoDexAppDetailsShareDummy : MonoBehaviour 
{

	public GalvoDexAppProject appProject;
	// Use this for initialization
	
	public virtual void Start(){
	
	
	}
	
	// Update is called once per frame
	
	public virtual void Update(){
	
	
	}
	
	/// <summary>
	/// appProject must be set here or in the inspector before ShareDetails is called.
	/// </summary>
	public virtual void ShareDummySet(GalvoDexAppProject _appProject){
		appProject = _appProject;
	}
	public virtual void ShareDetails(){
		appProject.SetShare();
	}
	
}
