// Stand-in for PostEffectsBase (Unity's Standard Assets image effects base, with the project's GetOrigEnabled; not available here): no effect is drawn.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
	[System.NonSerialized] bool origKnown;
	[System.NonSerialized] bool origEnabled;

	// The enabled state that the effect had when it woke up (before anything turned it on or off); until then, its current one.
	public bool GetOrigEnabled() { return origKnown ? origEnabled : enabled; }

	internal override bool isEnabled
	{
		get
		{
			if (awakened && !origKnown)
			{
				origKnown = true;
				origEnabled = base.isEnabled;
			}
			return base.isEnabled;
		}
	}
}
