/*
 * Holds layout overrides for BattleTitle: label centres in original-image pixels and the side and
 * centre label box sizes. BattleTitle.Awake copies them when both components share a GameObject.
 * Its Awake, Start and Update do nothing.
 */
#pragma warning disable 0219, 0414, 0168

using System;
using UnityEngine;

[Serializable]
public class BattleTitleRectangleSettingsTitleData
{
	public Vector2 position = Vector2.zero;
}

[Serializable]
public class BattleTitleRectangleSettings : MonoBehaviour 
{
	public BattleTitleRectangleSettingsTitleData titleLeft;
	public BattleTitleRectangleSettingsTitleData titleCenter;
	public BattleTitleRectangleSettingsTitleData titleRight;

	public float sideLabelHeight = 30;
	public float sideLabelWidth = 160;
	public float centerLabelHeight = 34;
	public float centerLabelWidth = 410;
	
	public virtual void Awake() 	
	{
	}
	
	public virtual void Start() 
	{
	}
	
	public virtual void Update() 
	{
	}
}
