/*
 * Base component for scene state holders: every hook is an empty virtual for subclasses to
 * override, GetJson returns null, and only the JsonData overload of SetJson stores anything.
 */
using System;
using Boo.Lang;
using UnityEngine;
using LitJson;

[Serializable]
public class SceneStateBase : MonoBehaviour
{
	public JsonData jsonData;

	public virtual void Start()
	{}

	public virtual void Update()
	{}

	public virtual void SetState()
	{}

	public virtual void ApplyState()
	{}

	public virtual void SetJson( string json  )
	{}
	
	public virtual string GetJson()
	{
		return null;
	}
	
	public virtual void SetJson( JsonData _jsonData  )
	{
		jsonData = _jsonData;
	}
}
