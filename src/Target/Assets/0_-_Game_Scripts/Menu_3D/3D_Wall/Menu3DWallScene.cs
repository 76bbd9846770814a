/*
 * Holds one priority bucket's projects with a read cursor that `GetNextProject` advances and
 * `ResetProjectIndex` rewinds.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class Menu3DWallScenePriorityData
{
	[HideInInspector]
	public string name;
	public int priority;
	public RenderPlayerMenuProjectData[] projects = new RenderPlayerMenuProjectData[0];
	private int projectIndex;
	
	public Menu3DWallScenePriorityData(int priority)
	{
		this.priority = priority;
	}
	
	public virtual RenderPlayerMenuProjectData GetNextProject()
	{
		RenderPlayerMenuProjectData project = null;
		// Skips null entries: from index 0 over [null, P] it returns P and leaves the index at 2;
		// it returns null when the list is used up.
		while (!project && projectIndex < projects.Length)
		{
			project = projects[projectIndex];
			projectIndex++;
		}
		return project;
	}
	
	public virtual int GetProjectIndex()
	{
		return projectIndex;
	}
	
	public virtual void ResetProjectIndex()
	{
		projectIndex = 0;
	}
	
	public virtual void IncrementProjectIndex()
	{
		projectIndex++;
	}
}
