using System;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene and steps frames through the engine stand-in's loop.
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		EngineLoop.Reset();
		Application.dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galvodex-tests-" + Environment.ProcessId);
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

	protected static int FramesUntil(Func<bool> condition, int max = 500)
	{
		int n = EngineLoop.Run(max, condition);
		Assert.True(condition(), "condition not reached in " + max + " frames");
		return n;
	}
}
