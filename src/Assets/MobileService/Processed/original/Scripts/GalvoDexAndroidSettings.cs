/*
 * Panel bundles a UI panel object with its animation type, direction, speed and fade/float
 * helpers. PanelNode wraps a Panel and pushes parent nodes into a growable list, so one panel node
 * can have several parents.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;



[Serializable]
public class Panel {
	public GameObject panelObject;
	public AnimationType animation;
	public DirectionType direction;
	public float speed;
	public GalvoDexAndroidFade fader;
	public GalvoDexAndroidFloat floater;
	public bool isPopup;
	public Vector3 initialPosition;
	
	public Panel(GameObject p, AnimationType a, DirectionType d, float s) {
		panelObject = p;
		animation = a;
		direction = d;
		speed = s;
	}
}

[Serializable]
public class PanelNode {
	public Panel panel;
	public UnityScript.Lang.Array parentList;
	public bool isRoot;
	
	public PanelNode(Panel p) {
		parentList = new UnityScript.Lang.Array();
		panel = p;
	}

	public virtual void AddParent (PanelNode p) {
		parentList.Push(p);
	}
}
