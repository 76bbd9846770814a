/**
* The related-scene buttons of kControlButtons (the other half of the class; this part is built with kLinks).
*/
public partial class kControlButtons
{
	// DeactivateRelatedButtons: the buttons that open a related scene (a link of kLinks) are no longer pressed
	public virtual void DeactivateRelatedButtons()
	{
		foreach (ControlButtonStruct button in buttons)
			if (kService.links && kService.links.HasLink(button.id))
				button.state = false;
	}
}
