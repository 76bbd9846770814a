using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A service scene as a project scene holds it: one "Service" object with kService, kEvents and the given services,
// plus an EventLog that receives the events (kEvents sends them to the service scene's root). It wakes when the test activates it.
public static class ServiceScene
{
	public static GameObject Build(params Type[] services)
	{
		GameObject root = new GameObject("Service");
		// Built inactive so no component wakes before the test has set it up and calls SetActive.
		root.SetActive(false);
		// kService and kEvents come first, ahead of the given services.
		foreach (Type type in new[] { typeof(kService), typeof(kEvents) }.Concat(services))
			root.AddComponent(type);
		// The log sits on the root, where kEvents sends the events.
		root.AddComponent<EventLog>();
		return root;
	}
}

// Records the events that reach the scene, with their parameters.
public class EventLog : MonoBehaviour
{
	public readonly List<KeyValuePair<string, object[]>> events = new List<KeyValuePair<string, object[]>>();

	/// <summary>
	/// Returns null when no event of that name was recorded.
	/// </summary>
	public object[] Last(string name) { return events.LastOrDefault(e => e.Key == name).Value; }
	public int Count(string name) { return events.Count(e => e.Key == name); }

	/// <summary>
	/// A null parameter list is stored as an empty array, so Last never returns null for an event
	/// that was recorded.
	/// </summary>
	void Add(string name, object[] p) { events.Add(new KeyValuePair<string, object[]>(name, p ?? new object[0])); }

	public void OnReady(object[] p) { Add("OnReady", p); }
	public void OnDataLoaded(object[] p) { Add("OnDataLoaded", p); }
	public void OnDataLoadError(object[] p) { Add("OnDataLoadError", p); }
	public void OnDataLoadTimeout(object[] p) { Add("OnDataLoadTimeout", p); }
	public void OnLanguageChanged(object[] p) { Add("OnLanguageChanged", p); }
	public void OnPerformanceLevelChanged(object[] p) { Add("OnPerformanceLevelChanged", p); }
	public void OnScreenResize(object[] p) { Add("OnScreenResize", p); }
	public void OnScreenOrientationChanged(object[] p) { Add("OnScreenOrientationChanged", p); }
	public void OnScreenshot(object[] p) { Add("OnScreenshot", p); }
	public void OnClickedAnywhere(object[] p) { Add("OnClickedAnywhere", p); }
	public void OnPointerMoved(object[] p) { Add("OnPointerMoved", p); }
	public void OnDoubleClicked(object[] p) { Add("OnDoubleClicked", p); }
	public void OnLongClicked(object[] p) { Add("OnLongClicked", p); }
	public void OnExternalLoaded(object[] p) { Add("OnExternalLoaded", p); }
	public void OnExternalLoadError(object[] p) { Add("OnExternalLoadError", p); }
}
