using System;
using UnityEngine;

// Marks the title Text of a scene tile
[Serializable]
public class TitleScript : MonoBehaviour {
}
