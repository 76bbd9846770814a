/*
 * Component holding one GalvoDexAppTextElement; its lifecycle methods are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class GalvoDexAppTextItem : MonoBehaviour {
	public GalvoDexAppTextElement element;

	public GalvoDexAppTextItem(){
	}

	public virtual void Start(){
	}

	public virtual void Update(){
	}

	public virtual void Main(){
	}
}
