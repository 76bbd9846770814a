using UnityEngine;

/**
* The path that a Soma construction piece follows (SomaConstructionData.pathCurve).
*/
[System.Serializable]
public class PathCurve : MonoBehaviour
{
}
