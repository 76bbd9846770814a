/*
 * Empty MonoBehaviour whose virtual Start, Update and Main are no-op hooks for subclasses.
 */
using UnityEngine;

public class GalvoDexAppContainerActions : MonoBehaviour {
	public virtual void Start () {
	
	}

	public virtual void Update () {
	
	}

	public virtual void Main() {

	}

}
