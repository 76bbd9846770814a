using UnityEngine;

/**
* InternalData: a pack of project files that a scene or a bundle carries (merged by kDataSource in Internal mode).
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/InternalData")]
public class InternalData : MonoBehaviour
{
	public InternalFileStruct internalFiles = new InternalFileStruct();
}
