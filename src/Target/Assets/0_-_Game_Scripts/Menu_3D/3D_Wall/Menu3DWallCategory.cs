/*
 * Groups one synthetic category's projects into buckets indexed by priority. `AddPriorityData`
 * grows the bucket array as far as a project's priority and appends the project there.
 * `GetSceneCount` counts category projects not on the manager's excluded scene list.
 * `TrimLowPriorityScenes` nulls excluded entries and any entries beyond the allowed count.
 * Exclusion needs `SetManager` first; without a manager nothing is excluded.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System;

[Serializable]
public class Menu3DWallCategoryPriorityData
{
	[HideInInspector]
	public string name;
	private Menu3DCategory category;
	public RenderPlayerMenuSyntheticCategoryData syntheticCategory;
	public Menu3DWallScenePriorityData[] priorityData = new Menu3DWallScenePriorityData[0];
	public int usedElementCount;
	public int categoryElementGap = 7;
	
	private Menu3DManager manager;
	
	public Menu3DWallCategoryPriorityData(RenderPlayerMenuSyntheticCategoryData _syntheticCategory, Menu3DWallScenePriorityData[] _priorityData)
	{
		name = _syntheticCategory.name;
		syntheticCategory = _syntheticCategory;
		this.priorityData = new Menu3DWallScenePriorityData[0];
		for (int i = 0; i < _priorityData.Length; i++)
		{
			// Copies the entries into a new array, so later changes to the caller's array do not
			// affect this one.
			priorityData = (Menu3DWallScenePriorityData[])RuntimeServices.AddArrays(typeof(Menu3DWallScenePriorityData), priorityData, new Menu3DWallScenePriorityData[]
			{
				_priorityData[i]
			});
		}
	}
	
	public virtual void SetManager(Menu3DManager _manager)
	{
		manager = _manager;
	}
	
	public virtual int GetSceneCount()
	{
		int result;
		if (syntheticCategory)
		{
			int count = 0;
			for (int i = 0; i < syntheticCategory.projects.Length; i++)
			{
				if (!IsProjectExcluded(syntheticCategory.projects[i].id))
				{
					count++;
				}
			}
			result = count;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	
	public virtual void AddPriorityData(RenderPlayerMenuProjectData project)
	{
		// For priority 3 with one bucket, buckets 1, 2 and 3 are appended, each with its index as
		// its priority.
		while (priorityData.Length <= project.priority)
		{
			priorityData = (Menu3DWallScenePriorityData[])RuntimeServices.AddArrays(typeof(Menu3DWallScenePriorityData), priorityData, new Menu3DWallScenePriorityData[]
			{
				new Menu3DWallScenePriorityData(priorityData.Length)
			});
		}
		if (project.priority < priorityData.Length)
		{
			priorityData[(int)project.priority].projects = (RenderPlayerMenuProjectData[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectData), priorityData[(int)project.priority].projects, new RenderPlayerMenuProjectData[]
			{
				project
			});
		}
	}
	
	public virtual bool IsProjectExcluded(string id)
	{
		if (manager)
		{
			for (int i = 0; i < manager.data.settings.excludedScenes.Length; i++)
			{
				if (manager.data.settings.excludedScenes[i] == id)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public virtual void TrimLowPriorityScenes(int remainingSceneCount)
	{
		// Walks from the last bucket and last entry backwards, so these are kept first. For
		// buckets [A,B],[C] and a count of 2, C and B stay and A is nulled. Excluded entries are
		// nulled and do not use up the count.
		for (int priorityIndex = priorityData.Length - 1; priorityIndex >= 0; priorityIndex--)
		{
			for (int sceneIndex = priorityData[priorityIndex].projects.Length - 1; sceneIndex >= 0; sceneIndex--)
			{
				bool excluded = IsProjectExcluded(priorityData[priorityIndex].projects[sceneIndex].id);
				if (excluded || remainingSceneCount <= 0)
				{
					// Leaves a null hole instead of shrinking the array; `GetNextProject` skips
					// such holes.
					priorityData[priorityIndex].projects[sceneIndex] = null;
				}
				if (!excluded)
				{
					remainingSceneCount--;
				}
			}
		}
	}
}
