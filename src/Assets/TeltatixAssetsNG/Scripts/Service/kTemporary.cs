using UnityEngine;

/**
* kTemporary: holds the objects that the services create at run time.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Temporary")]
public class kTemporary : kAsset
{
	public virtual GameObject GetObject()
	{
		return gameObject;
	}


	public virtual void Attach(GameObject _object)
	{
		_object.transform.parent = transform;
	}


	// Attach under a holder named after the owner
	public virtual void Attach(GameObject _object, string _parentName)
	{
		Transform parent = transform.Find(_parentName);

		if (!parent)
		{
			parent = new GameObject(_parentName).transform;
			parent.parent = transform;
		}

		_object.transform.parent = parent;
	}
}
