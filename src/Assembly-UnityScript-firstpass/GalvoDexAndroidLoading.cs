/*
 * Spins its RectTransform about the z axis each frame at speed degrees per second, 200 by default.
 */
using UnityEngine;

[System.Serializable]
public class GalvoDexAndroidLoading : MonoBehaviour {
	
	private RectTransform thisRect;
	
	public float speed;
	
	public GalvoDexAndroidLoading () {
		speed = 200;
	}

	public virtual void Start () {
		thisRect = GetComponent< RectTransform >();
	}
	
	public virtual void Update () {
		thisRect.Rotate( 0, 0, speed * Time.deltaTime );
	}

}
