using UnityEngine;

/**
* One shape of a Soma construct: SomaConstructData collects its children that hold this.
*/
[System.Serializable]
public class SomaShapeData : MonoBehaviour
{
}
