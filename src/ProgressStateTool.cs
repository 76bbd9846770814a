/*
 * Tracks nested progress on a 0 to 1 scale as a stack of [start, end] intervals. StartSubState
 * pushes a child interval that begins at the current progress, sized as a portion of the current
 * interval's width and clipped to its end. AddProgress advances by a portion of the current width
 * and is capped at the current end. EndSubState jumps progress to the end of the current interval
 * and returns to the parent. Reset starts a new run. GetProgress reads only intervalIndex: it
 * returns 0.7 while that index is 0 and 1 otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;



[Serializable]
public class ProgressStateTool
{
	/// <summary>
	/// The last element is the current interval; the bottom entry (0,1) is the root.
	/// </summary>
	private System.Collections.Generic.List<Vector2> intervals = new System.Collections.Generic.List<UnityEngine.Vector2>((IEnumerable<UnityEngine.Vector2>)new UnityEngine.Vector2[]{new UnityEngine.Vector2((float)0, (float)1)});

	private Vector2 currentInterval = new UnityEngine.Vector2((float)0, (float)1);

	private float progress;

	private int intervalIndex;



	public virtual void Reset()
	{
		progress = 0;
		intervals.Clear();
		intervals.Add(new UnityEngine.Vector2((float)0, (float)1));
		// Set to -1 so the first StartSubState makes it 0.
		intervalIndex = -1;
		currentInterval = intervals[intervals.Count - 1];
	}

	public virtual void StartSubState(float portionOfParentState)
	{
		intervalIndex += 1;
		// Example: progress 0.2, current interval (0,1), portion 0.5 gives the child interval
		// (0.2, 0.7).
		Vector2 mNewInterval = new UnityEngine.Vector2(progress, progress + (currentInterval.y - currentInterval.x) * portionOfParentState);
		
		// Once progress has reached the parent's end, no child is pushed and only a message is
		// logged, but intervalIndex has already been increased.
		if (progress >= currentInterval.y)
		{
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Rossz használat, szülő intervalum: ", currentInterval.ToString("G2")), " végére értél!"));
		}
		else
		{
			if (mNewInterval.y > currentInterval.y)
			{
				mNewInterval.y = currentInterval.y;
			}
			intervals.Add(mNewInterval);
			currentInterval = mNewInterval;
		}
	}

	public virtual void EndSubState()
	{
		progress = currentInterval.y;
		intervals.RemoveAt(intervals.Count - 1);
		
		// Popping the root puts back a fresh (0,1), so the list is never left empty.
		if (intervals.Count == 0)
		{
			intervals.Add(new UnityEngine.Vector2((float)0, (float)1));
		}
		currentInterval = intervals[intervals.Count - 1];
	}

	public virtual void AddProgress(float portionOfState)
	{
		// Example: current interval (0.2, 0.7), portion 0.4 adds 0.5 × 0.4 = 0.2.
		progress += (currentInterval.y - currentInterval.x) * portionOfState;
		
		if (progress > currentInterval.y)
		{
			progress = currentInterval.y;
		}
	} 
	
	public virtual float GetProgress()
	{
		return intervalIndex != 0 ? 1 : 0.7f;
	}

}
