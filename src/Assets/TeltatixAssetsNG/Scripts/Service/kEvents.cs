/*
 * Delivers named events to a list of receiver GameObjects through Unity's SendMessage and
 * BroadcastMessage. Awake registers the root of the hierarchy that holds this component, and
 * AddToReceivers appends further objects, ignoring any that are already listed. Each Do method
 * calls Send with a fixed message name. Send walks the list and skips destroyed receivers and
 * receivers nested under a broadcast receiver, so a nested one is not reached a second time. The
 * parameters reach a handler as one object[] argument, which is why handlers such as
 * kControl.OnDataLoaded take object[] _params.
 */
using System;
using UnityEngine;

/// <summary>
/// SendMessage calls handlers on the receiver's own components only; Broadcast also reaches every
/// child below it.
/// </summary>
public enum MessageSendingMethod { SendMessage, Broadcast }


/**
* kEvents: the event bus behind k.events. Do<Event>(...) sends On<Event> with its parameters as object[]
* to the scene of the services and to every registered receiver.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Events")]
public partial class kEvents : kAsset
{
	[Serializable]
	public class ReceiverStruct
	{
		public GameObject receiver;
		public MessageSendingMethod method;
		/// <summary>
		/// When true, Unity logs an error if no component on the target handles the message.
		/// </summary>
		public bool requireReceiver;
	}

	public ReceiverStruct[] receivers = new ReceiverStruct[0];


	// Awake: the scene that holds the services receives every event
	public override void Awake()
	{
		// transform.root is the top object of this component's hierarchy, so a broadcast from it
		// reaches every object under that root, this one included.
		AddToReceivers(transform.root.gameObject, MessageSendingMethod.Broadcast);
	}


	public virtual void AddToReceivers(GameObject _receiver, MessageSendingMethod _method)
	{
		AddToReceivers(_receiver, _method, false);
	}

	public virtual void AddToReceivers(GameObject _receiver, MessageSendingMethod _method, bool _requireReceiver)
	{
		// Duplicates are found by GameObject alone. Registering a listed object again with another
		// method or requireReceiver value changes nothing, and the first entry stays.
		foreach (ReceiverStruct r in receivers)
			if (r.receiver == _receiver)
				return;

		ReceiverStruct receiver = new ReceiverStruct();
		receiver.receiver = _receiver;
		receiver.method = _method;
		receiver.requireReceiver = _requireReceiver;

		// Array.Resize copies the entries into a new array one element longer, and the new
		// receiver goes last, so receivers are sent to in the order they were registered.
		Array.Resize(ref receivers, receivers.Length + 1);
		receivers[receivers.Length - 1] = receiver;
	}


	// SendMsg: one message to one object
	public virtual void SendMsg(GameObject _target, string _message, params object[] _params)
	{
		// Unlike Send, this bypasses the receivers list and never requires a handler.
		_target.SendMessage(_message, _params, SendMessageOptions.DontRequireReceiver);
	}


	// Send: one message to every receiver (once, also when it lies under another receiver)
	public virtual void Send(string _message, params object[] _params)
	{
		foreach (ReceiverStruct r in receivers)
		{
			// The bool test on a GameObject is Unity's and turns false once the object is
			// destroyed; such entries stay in the array but are skipped.
			if (!r.receiver || IsUnderBroadcastReceiver(r))
				continue;

			SendMessageOptions options = r.requireReceiver ? SendMessageOptions.RequireReceiver : SendMessageOptions.DontRequireReceiver;

			if (r.method == MessageSendingMethod.Broadcast)
				r.receiver.BroadcastMessage(_message, _params, options);
			else
				r.receiver.SendMessage(_message, _params, options);
		}
	}

	private bool IsUnderBroadcastReceiver(ReceiverStruct _receiver)
	{
		// IsChildOf holds for descendants at any depth. For example, if root R is a broadcast
		// receiver and its grandchild C is registered with SendMessage, C is skipped because R's
		// broadcast already reaches it, and C's own requireReceiver setting is not applied. A
		// destroyed broadcast receiver does not hide the objects under it.
		foreach (ReceiverStruct r in receivers)
			if (r != _receiver && r.receiver && r.method == MessageSendingMethod.Broadcast && _receiver.receiver.transform.IsChildOf(r.receiver.transform))
				return true;

		return false;
	}


	// Service
	public virtual void DoReady() { Send("OnReady"); }
	public virtual void DoExternalApplicationQuit(ApplicationQuitEvent _event) { Send("OnExternalApplicationQuit", _event); }
	/// <summary>
	/// An object[] argument is taken as the params array itself rather than wrapped in a new one,
	/// so handlers get exactly the array passed in.
	/// </summary>
	public virtual void DoCustomEvent(string _event, object[] _params) { Send(_event, _params); }
	public virtual void DoSendJsonMsgToValdatroBook(string _json) { Send("OnSendJsonMsgToValdatroBook", _json); }
	public virtual void DoSkinChanged() { Send("OnSkinChanged"); }
	public virtual void DoWindowDialogClosed(string _windowId) { Send("OnWindowDialogClosed", _windowId); }
	public virtual void DoControlButtonClick(ControlButtonStruct _button) { Send("OnControlButtonClick", _button); }
	public virtual void DoContrastChanged(float _contrast) { Send("OnContrastChanged", _contrast); }
	// The scene gets OnExecuteMenu3D; the player, which opens the 3D menu from outside the scene, OnExternalExecuteMenu3D.
	public virtual void DoExecuteMenu3D() { Send("OnExecuteMenu3D"); Send("OnExternalExecuteMenu3D"); }
	/// <summary>
	/// The overload without a start button sends string.Empty, so handlers always receive two
	/// parameters.
	/// </summary>
	public virtual void DoExecuteRelated(RelatedStruct _related) { Send("OnExecuteRelated", _related, string.Empty); }
	public virtual void DoExecuteRelated(RelatedStruct _related, string _startButton) { Send("OnExecuteRelated", _related, _startButton); }
	public virtual void DoOpenRelatedDialogClosed(string _relatedId) { Send("OnOpenRelatedDialogClosed", _relatedId); }
	public virtual void DoScreenshotTaken() { Send("OnScreenshotTaken"); }

	// Data
	public virtual void DoDataLoaded() { Send("OnDataLoaded"); }
	public virtual void DoDataLoadTimeout() { Send("OnDataLoadTimeout"); }
	/// <summary>
	/// As with DoExecuteRelated, the one-argument form fills the error with string.Empty, so
	/// handlers always get both values.
	/// </summary>
	public virtual void DoDataLoadError(string _url) { Send("OnDataLoadError", _url, string.Empty); }
	public virtual void DoDataLoadError(string _url, string _error) { Send("OnDataLoadError", _url, _error); }
	public virtual void DoExternalLoadError(string _id, string _url, FileType _type, string _error) { Send("OnExternalLoadError", _id, _url, _type, _error); }

	// Control
	public virtual void DoLanguageChanged(string _previousLanguageId, string _languageId) { Send("OnLanguageChanged", _previousLanguageId, _languageId); }
	public virtual void DoSecondaryLanguageChanged(string _previousLanguageId, string _languageId) { Send("OnSecondaryLanguageChanged", _previousLanguageId, _languageId); }
	public virtual void DoFullScreen(bool _state) { Send("OnFullScreen", _state); }
	public virtual void DoSetAnaglyph(bool _state) { Send("OnSetAnaglyph", _state); }
	public virtual void DoPerformanceLevelChanged(PerformanceLevel _level) { Send("OnPerformanceLevelChanged", _level); }

	// Cameras
	public virtual void DoBeforeCameraChange(kCameraControl _fromCamera, kCameraControl _toCamera, CameraChangeMethod _method, FlyingStruct _flyingStruct, FadingStruct _fadingStruct) { Send("OnBeforeCameraChange", _fromCamera, _toCamera, _method, _flyingStruct, _fadingStruct); }
	public virtual void DoCameraChanged(kCameraControl _fromCamera, kCameraControl _toCamera, CameraChangeMethod _method, FlyingStruct _flyingStruct, FadingStruct _fadingStruct) { Send("OnCameraChanged", _fromCamera, _toCamera, _method, _flyingStruct, _fadingStruct); }
	public virtual void DoCameraZoom(float _value, float _normalizedValue) { Send("OnCameraZoom", _value, _normalizedValue); }

	// Screen
	public virtual void DoScreenResize(VirtualScreenRect _rect, int _width, int _height, bool _physical) { Send("OnScreenResize", _rect, _width, _height, _physical); }
	public virtual void DoScreenOrientationChanged(ScreenOrientation _previous, ScreenOrientation _orientation) { Send("OnScreenOrientationChanged", _previous, _orientation); }
	public virtual void DoScreenshot(Texture2D _texture) { Send("OnScreenshot", _texture); }

	// Input
	public virtual void DoClickedAnywhere(ClickPosition _position, ClickedButton _button) { Send("OnClickedAnywhere", _position, _button); }
	public virtual void DoPointerMoved() { Send("OnPointerMoved"); }
	public virtual void DoLongClicked(ClickPosition _position) { Send("OnLongClicked", _position); }
	public virtual void DoDoubleClicked(ClickPosition _position) { Send("OnDoubleClicked", _position); }
}
