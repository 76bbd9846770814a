/*
 * Turns the assigned prefab object off at Awake if it is active in the hierarchy, so it always
 * starts hidden; the other methods are empty.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class GalvoDexAppPrefabOnOff : MonoBehaviour
{
    public GameObject prefab;

    public GalvoDexAppPrefabOnOff() {}

    public virtual void Awake()
    {
       if(prefab.activeInHierarchy) prefab.SetActive( false );
    }

    public virtual void Update() {}

    public virtual void Main() {}
}
