/*
 * Records and restores per-object states in an array of snapshot entries, each bound to a
 * GameObject. CaptureSnapshot(i) copies the object's local position, rotation and scale, its own
 * active flag and its renderer's shared materials into entry i. RestoreSnapshot(i, part) writes
 * back only one part, chosen by the string "transform", "state" or "materials".
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;




[Serializable]
public class SnapshotStruct
{
	public string timeStamp = string.Empty;
	
	public string description = string.Empty;
	
	public int id;
	
	public GameObject gameObject;
	
	public Vector3 position = Vector3.zero;

	public Quaternion rotation = Quaternion.identity;

	public Vector3 scale = Vector3.one;

	public bool state = true;
	
	public Material[] materials = new Material[0];

}




/// <summary>
/// Selection snapshots script stores the position, rotation, scale, 
/// active state and the materials of the selected gameobject.
/// </summary>
[Serializable]
public class SelectionSnapshots : MonoBehaviour
{
	[SerializeField]
	public SnapshotStruct[] snapshots = new SnapshotStruct[0];
	
	[SerializeField]
	public SnapshotStruct[] snapshotsBackup = new SnapshotStruct[0];
	[HideInInspector]
	public string[] captureButtonLabels = new string[]{"Original", "Lightmap setting", "Special Button", "Play Mode"};
	
	
	public virtual void CaptureSnapshot(int i)
	{
		// i must be a valid index and the entry's gameObject must be assigned.
		SnapshotStruct mStore = snapshots[i];
		
		mStore.position = mStore.gameObject.transform.localPosition;
		mStore.rotation = mStore.gameObject.transform.localRotation;
		mStore.scale = mStore.gameObject.transform.localScale;
		mStore.state = mStore.gameObject.activeSelf;
		
		if (mStore.gameObject.GetComponent<Renderer>())
		{
			// Objects without a renderer keep whatever materials the entry held before.
			mStore.materials = mStore.gameObject.GetComponent<Renderer>().sharedMaterials;
		}
	}
	
	public virtual void RestoreSnapshot(int i, string t)
	{
		SnapshotStruct mStore = snapshots[i];
		string mRestore = t;
		
		// Any string other than the three handled parts does nothing.
		if (mRestore == "transform")
		{
			mStore.gameObject.transform.localPosition = mStore.position;
			mStore.gameObject.transform.localRotation = mStore.rotation;
			mStore.gameObject.transform.localScale = mStore.scale;
		}
		else if (mRestore == "state")
		{
			mStore.gameObject.SetActive(mStore.state);
		}
		else if (mRestore == "materials")
		{
			// Without a renderer the stored materials are not applied.
			if (mStore.gameObject.GetComponent<Renderer>())
			{
				mStore.gameObject.GetComponent<Renderer>().sharedMaterials = mStore.materials;
			}
		}
	}

}
