/*
 * Component with no state; its Start, Update and Main methods are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class GalvoDexAppTextRightAlignedDummy : MonoBehaviour {

	public GalvoDexAppTextRightAlignedDummy(){
	}

	public virtual void Start(){
	}

	public virtual void Update(){
	}

	public virtual void Main(){
	}
}
