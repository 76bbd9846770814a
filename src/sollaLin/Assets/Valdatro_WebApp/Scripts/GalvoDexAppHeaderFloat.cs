/*
 * Moves this object vertically between its starting local y and a point 400 units above, using a
 * SmoothStep coroutine over timeToFade seconds. floatOut targets the current y plus 400 only while
 * visible; floatIn runs from the last end position back to the saved start. floatHandler toggles
 * between them but does nothing while a move runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GalvoDexAppHeaderFloat : MonoBehaviour 
{
	public float timeToFade;
	
	public bool isVisible = true;

	public float visiblePosition;

	private float startPosition;
	private float endPosition;

	private float startPositionSave;
	private float endPositionSave;
	float closeEnough = 0.2f;

	bool isCorutineRunning;

	
	// Use this for initialization
	public virtual void Start(){
		startPosition = this.transform.localPosition.y;
		startPositionSave = startPosition;
	}

	public virtual void floatHandler()
	{
		if(isCorutineRunning) return;
		if(isVisible) floatOut();
		else floatIn();
	}

	public virtual void floatOut()
	{
		if(isVisible)
		{
			startPosition = this.transform.localPosition.y;
			endPosition = startPosition + 400;
			StartCoroutine(MoveToPosition(timeToFade));
		}
		isVisible = false;
	}

	public virtual void floatIn()
	{
		startPosition = endPosition;
		endPosition = startPositionSave;
		StartCoroutine(MoveToPosition(timeToFade));
		isVisible = true;
	}

	IEnumerator MoveToPosition(float timeToFadeIn)
	{
		isCorutineRunning = true;
		float elapsedTime = 0;
		timeToFade = timeToFadeIn;
		
		// SmoothStep clamps t to 0–1, so once elapsed reaches timeToFade y sits on the target and
		// the loop ends within closeEnough (0.2); the line after snaps it exactly.
		while(!checkIfItsCloseEnough(closeEnough, this.transform.localPosition.y, endPosition))
		{
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, 
			        Mathf.SmoothStep(startPosition, endPosition, (elapsedTime / timeToFade)), this.transform.localPosition.z);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, endPosition, this.transform.localPosition.z); 
		isCorutineRunning = false;
	}	

	bool checkIfItsCloseEnough(float range, float number, float expected)
	{
		bool returner = true;

		if(number > expected+range) return false;
		if(number < expected-range) return false;

		return returner;
	}
}
