/*
 * Walks a TemplateEvent, and recursively every event it links to, to gather what a button press
 * reaches: the cameras it switches to and the quiz item translation IDs of the logics it starts.
 * Results grow by array concatenation through Boo's RuntimeServices.AddArrays. IsLayerRendered
 * tells whether a camera shows a layer. When an AnimationLayerChange animates that camera, it uses
 * the union of that component's phase masks instead of the camera's own mask.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class LanguageElementConnections : MonoBehaviour
{
	// VAR
	private TemplateEventManager		templateManager;
	//END_VAR
	
	#region built-in methods
	
	public virtual void Awake()
	{
		// Looked up once if the Inspector left it empty; FindObjectOfType returns one active
		// instance or null.
		if(templateManager == null)
			templateManager = (TemplateEventManager) FindObjectOfType(typeof (TemplateEventManager));
	}

	#endregion
	
	#region public methods
		
	/// <summary>
	/// Gets the cameras by button.
	/// </summary>
	/// <returns>The cameras by button.</returns>
	/// <param name="_event">Event.</param>
	public virtual Camera[] GetCamerasByButton(TemplateEvent _event)
	{
		// Starts empty. Each AddArrays call builds a new, longer Camera array, so results keep
		// visit order and duplicates are not removed.
		Camera[] callToCamera = new Camera[0];
		int		 a;
		int		 b;

		if(_event.GetComponent(typeof(TemplateEventCamera)) != null && ((TemplateEventCamera) _event.GetComponent(typeof(TemplateEventCamera))).cameraTo != null)
			callToCamera = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), callToCamera, new Camera[] { ((TemplateEventCamera) _event.GetComponent(typeof(TemplateEventCamera))).cameraTo });
		
		// Events under every case list of the global-state component are visited without checking
		// which case is active, so the result covers cameras reachable through any branch.
		if(_event.GetComponent(typeof(TemplateEventCaseGlobalState)) != null)
		{
			var db = (TemplateEventCaseGlobalState) _event.GetComponent(typeof(TemplateEventCaseGlobalState));
			
			for(a = 0; a < db.isEnabled.Length; a++)
				callToCamera = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), callToCamera, GetCamerasByButton(db.isEnabled[a]));
			for(a = 0; a < db.isDisabled.Length; a++)
				callToCamera = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), callToCamera, GetCamerasByButton(db.isDisabled[a]));
			for(a = 0; a < db.projectIdGlobalState.Length; a++)
				for(b = 0; b < db.projectIdGlobalState[a].events.Length; b++)
					callToCamera = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), callToCamera, GetCamerasByButton(db.projectIdGlobalState[a].events[b]));
			for(a = 0; a < db.languageGlobalState.Length; a++)
				for(b = 0; b < db.languageGlobalState[a].events.Length; b++)
					callToCamera = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), callToCamera, GetCamerasByButton(db.languageGlobalState[a].events[b]));
			for(a = 0; a < db.templateManagerGlobalState.caseEvent.Length; a++)
				for(b = 0; b < db.templateManagerGlobalState.caseEvent[a].events.Length; b++)
					callToCamera = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), callToCamera, GetCamerasByButton(db.templateManagerGlobalState.caseEvent[a].events[b]));
		}
		
		// Linked events are visited last, and each nested call repeats this traversal on that
		// event's own components and links.
		for(a = 0; a < _event.linkedEvents.Length; a++)
			callToCamera = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), callToCamera, GetCamerasByButton(_event.linkedEvents[a]));
			
		return callToCamera;
	}
	
	public virtual string[] GetQuizIdsByButton(TemplateEvent _event)
	{
		string[] quizItemsByEvent = new string[0];
		int a;
		int b;
		LogicControl lcScript = null;
		TemplateEventLogicControl tellcScript = null;
		string[] passedQuizItems = null;
		
		// Only the logic the event would start is read: the control's current logicIndex for
		// StartQueue, the event's own logicIndex for StartLogicByIndex, the parsed queue for
		// StartSpecificQueue and logicReference for StartLogicByReference.
		if(_event.GetComponent(typeof(TemplateEventLogicControl)) != null)
		{
			tellcScript = (TemplateEventLogicControl) _event.GetComponent(typeof(TemplateEventLogicControl));
			lcScript = tellcScript.GetLogicControl();
			if(tellcScript.actionType == TemplateEventLogicActionType.StartQueue)
				quizItemsByEvent = lcScript.logics[lcScript.logicIndex].GetQuizItemTranslationIds();
			else if(tellcScript.actionType == TemplateEventLogicActionType.StartLogicByIndex)
				quizItemsByEvent = lcScript.logics[tellcScript.logicIndex].GetQuizItemTranslationIds();
			else if(tellcScript.actionType == TemplateEventLogicActionType.StartSpecificQueue)
			{
				// gameQueue is split on commas, empty parts are skipped and repeated indices are
				// kept once, so "2,0,2," yields logics 2 and 0. A part that int.Parse cannot read
				// throws.
				var gameQueueSplitted = tellcScript.gameQueue.Split(","[0]);
				int[] logics = new int[0];
				for(a = 0; a < gameQueueSplitted.Length; a++)
					if(!kUtils.StringEmpty(gameQueueSplitted[a]) && !kUtils.IsIntInArray(int.Parse(gameQueueSplitted[a]), logics))
						logics = (int[]) RuntimeServices.AddArrays(typeof(int), logics, new int[] { int.Parse(gameQueueSplitted[a]) });
				for(a = 0; a < logics.Length; a++)
				{
					passedQuizItems = lcScript.logics[logics[a]].GetQuizItemTranslationIds();
					// Quiz IDs from several logics are merged in order, skipping any already
					// collected.
					for(b = 0; b < passedQuizItems.Length; b++)
						if(!kUtils.IsStringInArray(passedQuizItems[b], quizItemsByEvent, false))
							quizItemsByEvent = (string[]) RuntimeServices.AddArrays(typeof(string), quizItemsByEvent, new string[] { passedQuizItems[b] });
				}
			}
			else if(tellcScript.actionType == TemplateEventLogicActionType.StartLogicByReference)
				quizItemsByEvent = tellcScript.logicReference.GetQuizItemTranslationIds();
		}
		
		// IDs from linked events are merged the same way. Because AddArrays returns a new array, a
		// logic's own array returned above is not modified.
		for(a = 0; a < _event.linkedEvents.Length; a++)
		{
			passedQuizItems = GetQuizIdsByButton(_event.linkedEvents[a]);
			for(b = 0; b < passedQuizItems.Length; b++)
				if(!kUtils.IsStringInArray(passedQuizItems[b], quizItemsByEvent, false))
					quizItemsByEvent = (string[]) RuntimeServices.AddArrays(typeof(string), quizItemsByEvent, new string[] { passedQuizItems[b] });
		}
			
		return quizItemsByEvent;
	}

	/// <summary>
	/// Gets if the specified camera will render the specified layer at time
	/// </summary>
	/// <returns>True if the layer is rendered.</returns>
	/// <param name="_camera">Camera.</param>
	/// <param name="_layer">Layer.</param>
	public virtual bool IsLayerRendered(Camera _camera, int _layer)
	{
		bool isRendered;
		int	 a;
		
		//simulate 2D camera animation which uses a different mask than the asolute culling mask
		AnimationLayerChange alcScript = (AnimationLayerChange) FindObjectOfType(typeof(AnimationLayerChange));

		int cullingMask = 0;
		// When the scene's AnimationLayerChange animates this camera, the union of all its phase
		// masks stands in for the camera's culling mask; phases 0x100 and 0x200 give 0x300.
		if(alcScript != null && alcScript.animatedCamera != null && ((Component)alcScript.animatedCamera).camera == _camera)
		{
			for(a = 0; a < alcScript.phases.Length; a++)
				if(a == 0)
					cullingMask = alcScript.phases[a].layerMask.value;
				else cullingMask |= alcScript.phases[a].layerMask.value;

			// The & 31 keeps the shift within 0 to 31. Layer 9 tests bit 512, which 0x300
			// contains, so the result is true.
			isRendered = (cullingMask & (1 << (_layer & 31))) != 0;
		}
		else
		{
			isRendered = (_camera.cullingMask & (1 << (_layer & 31))) != 0;
		}

		return isRendered;
	}
	
	#endregion
}
