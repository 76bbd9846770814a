/*
 * Reads the device position once through Unity's location service, polling once a second for up to
 * maxWait seconds (20 by default) while it initializes. hasLocation is set only when the service
 * ends up running.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GalvoDexAppLocationServices : MonoBehaviour {
	public float latitude;
	public float longitude;
	public bool hasLocation;
	public float maxWait;

	public GalvoDexAppLocationServices(){
		maxWait = 20;
	}

	// Reads the device's location once, if the user allows it
	public virtual IEnumerator GetLocation(){
		if(!Input.location.isEnabledByUser){
			yield break;
		}
		Input.location.Start();
		float waited = 0;
		while(Input.location.status == LocationServiceStatus.Initializing && waited < maxWait){
			yield return new WaitForSeconds(1);
			waited += 1;
		}
		if(Input.location.status == LocationServiceStatus.Running){
			latitude = Input.location.lastData.latitude;
			longitude = Input.location.lastData.longitude;
			hasLocation = true;
		}
		// The service is stopped whether or not a position was read.
		Input.location.Stop();
	}
}
