/*
 * Each frame sets the scrollbar to the "Scroll" ScrollRect's vertical normalized position minus
 * speed, clamped to 0–1; at 0.8 with speed 0.1 it shows 0.7.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexAppHeaderScroll : MonoBehaviour 
{
	ScrollRect thisScroll;
	ScrollRect otherScroll;
	public float speed;
	public Scrollbar scrollbar;

	// Use this for initialization
	
	public virtual void Start(){
	
		thisScroll = this.GetComponent<ScrollRect>();
		otherScroll = GameObject.Find("Scroll").GetComponent<ScrollRect>();
	}
	
	// Update is called once per frame
	
	public virtual void Update(){
	
		if(thisScroll && otherScroll) scrollbar.value = Mathf.Clamp01(otherScroll.verticalNormalizedPosition - speed);
		
	}
	
}
