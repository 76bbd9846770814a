using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class GalvoDexAndroidSortOrderBugFix : MonoBehaviour
{
	public GalvoDexAndroidSortOrderBugFix() // Constructor
	{
	}
	public virtual void Start()
	{
		//wrong render order on android native build
		  gameObject.GetComponent<Canvas>().sortingOrder = (gameObject.GetComponent<Canvas>().sortingOrder + 1);
		  gameObject.GetComponent<Canvas>().sortingOrder = (gameObject.GetComponent<Canvas>().sortingOrder - 1);
	}
	/// <summary>
	/// Repeated on every enable, because Start runs only once per object.
	/// </summary>
	public virtual void OnEnable()
	{
		//wrong render order on android native build
		  gameObject.GetComponent<Canvas>().sortingOrder = (gameObject.GetComponent<Canvas>().sortingOrder + 1);
		  gameObject.GetComponent<Canvas>().sortingOrder = (gameObject.GetComponent<Canvas>().sortingOrder - 1);
	}
	public virtual void Update()
	{
		/// <summary>
		/// how does it work? add a canvas to a panel and set it's sort order higher/smaller. if during panel appearnce u toggle it's order then it will spawn in wrong layer. this has happened because maybe android doesnt load
		/// the editor settings directly so it should be set from script.
		/// </summary>
	}
	public virtual void Main()
	{
		
	}
}
