/*
 * Pairs a list of renderers with one material; the name field is hidden from the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class LogicQuizClickTortTopoCsatakColorData
{
	[HideInInspector]
	public string name;
	public Renderer[] renderers;
	public Material material;
	
	public LogicQuizClickTortTopoCsatakColorData() {
		renderers = new Renderer[]{ };
	}
}
