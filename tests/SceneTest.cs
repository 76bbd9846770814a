using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene and steps frames through the engine stand-in's loop.
public abstract class SceneTest : IDisposable
{
	// The project's own statics (the service locator, kGlobals, kData, …) as they stand before any test ran.
	static readonly Dictionary<FieldInfo, object> projectStatics = typeof(kAsset).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters).Select(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t; })
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

	/// <summary>
	/// Counts the tests run in this process, so each gets its own folder: the third one uses
	/// galvodex-tests-&lt;pid&gt;/3.
	/// </summary>
	static int testNumber;

	protected SceneTest()
	{
		EngineLoop.Reset();
		// Puts every project static back to its first value. Readonly and const fields are not in
		// the snapshot, so they are never written.
		foreach (var pair in projectStatics) pair.Key.SetValue(null, pair.Value);
		Environment.SetEnvironmentVariable("HTTP_PROXY", null); // a test's server is gone once the test ends
		// A fresh data folder per test: saved PlayerPrefs and downloaded files do not carry over.
		Application.dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galvodex-tests-" + Environment.ProcessId, (++testNumber).ToString());
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
	}

	protected static GameObject Make(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	protected static void Frames(int count) { EngineLoop.Run(count); }

	// A key pressed for one frame and released in the next.
	protected static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		EngineLoop.Run(1);
		Input.SetKey(key, false);
		EngineLoop.Run(1);
	}

	/// <summary>
	/// Runs at most max frames and stops early once the condition holds. No real time passes
	/// between frames. It returns the number of frames run.
	/// </summary>
	protected static int FramesUntil(Func<bool> condition, int max = 500)
	{
		int n = EngineLoop.Run(max, condition);
		Assert.True(condition(), "condition not reached in " + max + " frames");
		return n;
	}
}
