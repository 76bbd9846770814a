using System;
using UnityEngine;

/**
* TemplateEventManager: the scene template's event manager; the scene's template events (TemplateEvent) are under it.
*/
[Serializable]
public class TemplateEventManager : MonoBehaviour
{
}
