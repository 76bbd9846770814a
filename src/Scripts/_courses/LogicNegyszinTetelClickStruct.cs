/*
 * Holds one clickable collider with its neighbouring colliders, a colour index and a solution
 * string, and paints that collider's material directly.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class LogicNegyszinTetelClickStruct
{

	[HideInInspector]
	public string name;

	public Collider collider;
	public Collider[] neighbours;
	public int colorId;
	public string solutionId;

	public LogicNegyszinTetelClickStruct( Collider _collider )
	{
		this.name = _collider.name;
		this.collider = _collider;
		this.neighbours = new Collider[0];
		this.colorId = 0;
	}

	public virtual void SetColor( Color color )
	{
		if ( collider && collider.gameObject.renderer && collider.gameObject.renderer.material )
			collider.gameObject.renderer.material.color = color;
	}

	/// <summary>
	/// Tints only while colorId is 0, at a third of the given alpha, so alpha 1 shows as about
	/// 0.333.
	/// </summary>
	public virtual void Highlight( Color color )
	{
		if ( colorId == 0 && collider && collider.gameObject.renderer && collider.gameObject.renderer.material )
			collider.gameObject.renderer.material.color = new Color( color.r, color.g, color.b, color.a * 0.333f );
	}

}
