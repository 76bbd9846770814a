using System;
using UnityEngine;

/**
* LogicQuizClickObjectData: one clickable answer of a click quiz: its collider, the object (and the renderers under it) that flashes,
* their original colours, and the camera that shows it. A queued answer holds the click objects' indexes level by level instead.
*/
[Serializable]
public class LogicQuizClickObjectData
{
	public Collider click;
	public GameObject @object;
	public Camera camera;

	[HideInInspector] public int index;
	[HideInInspector] public GameObject[] objects = new GameObject[0];
	[HideInInspector] public LogicQuizClickObjectColorData[] originalObjectColors = new LogicQuizClickObjectColorData[0];
	[HideInInspector] public Color flashObjectColor;

	[HideInInspector] public bool queue;
	[HideInInspector] public LogicQuizClickObjectQueueIndexData[] queueIndexes = new LogicQuizClickObjectQueueIndexData[0];
}
