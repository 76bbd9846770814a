using System;
using UnityEngine;

/**
* LogicQuizClickTortTopoCsatak: a map of clickable parts. In Info mode a click on a part shows its info in the info window
* (the text of the node whose click attribute names the part; a click beside the parts closes it); in Game mode it is a click quiz.
* The parts' collider meshes are transparent overlays: the one under the pointer is highlighted (highlightColliderAlpha).
* When the info window shows one part and another is asked for, it fades out first and then shows the new one (hideAndShow).
* The click objects can come from the data: every node's click attribute names parts of the scene.
*/
[Serializable]
public class LogicQuizClickTortTopoCsatak : LogicQuizClick
{
	public LogicQuizClickTortTopoCsatakGameType type = LogicQuizClickTortTopoCsatakGameType.Game;
	public WindowQuizInfo windowInfo;
	public bool clickable = true;
	public bool verticalSpace = false;
	public float highlightColliderAlpha = 0;
	public float defaultColliderAlpha = 0;
	public LogicQuizClickTortTopoCsatakColorData[] colorData = new LogicQuizClickTortTopoCsatakColorData[0];
	public bool setAllColor = false;

	[HideInInspector] public int infoId = -1;
	[HideInInspector] public bool dataLoaded = false;
	[HideInInspector] public bool hideAndShow = false;


	// DoStartCurrentQuestion: a quiz question in Game mode; in Info mode the parts are just clickable
	public override void DoStartCurrentQuestion()
	{
		if (type == LogicQuizClickTortTopoCsatakGameType.Game)
			base.DoStartCurrentQuestion();
		else
			ResetObjects();
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		infoId = -1;
		SwitchContent(false);
	}


	// SwitchContent: shows the info of the part infoId (or hides the info window)
	public virtual void SwitchContent(bool show)
	{
		if (!windowInfo)
			return;

		XMLNode node = show ? GetInfoNode(infoId) : null;
		if (node == null)
		{
			windowInfo.Hide();
			return;
		}

		if (windowInfo.enabled && windowInfo.text != GetInfoText(node))
		{
			hideAndShow = true;
			windowInfo.Hide();
			return;
		}

		windowInfo.SetInfo(node.HasAttribute("cim") ? node.attributes["cim"] : string.Empty, GetInfoText(node));
		windowInfo.Show();
	}

	// GetInfoNode: the node whose click attribute names the part
	public virtual XMLNode GetInfoNode(int _infoId)
	{
		if (allNodes == null || _infoId < 0 || _infoId >= clickObjects.Length || !clickObjects[_infoId].click)
			return null;

		for (int i = 0; i < allNodes.children.Length; i++)
			if (allNodes.children[i].HasAttribute(clickAttributeName) && IsStringInArray(clickObjects[_infoId].click.gameObject.name, allNodes.children[i].attributes[clickAttributeName].Split(clickAttributeNameDelimiter[0])))
				return allNodes.children[i];
		return null;
	}

	public virtual string GetInfoText(XMLNode node)
	{
		return node.HasAttribute("text") ? node.attributes["text"] : string.Empty;
	}

	public virtual int GetInfoId(Collider collider)
	{
		return GetClickObjectIndexByCollider(collider);
	}


	// SetSolutionCamera: the right part without a camera of its own is shown by the camera the question names (nolang_camera)
	public virtual void SetSolutionCamera()
	{
		if (rightClickObjects.Length > 0 && rightClickObjects[0] != null && !rightClickObjects[0].camera && currentNode != null && currentNode.HasAttribute("nolang_camera"))
		{
			kCameraControl solutionCamera = k.cameraManager.GetCamera(currentNode.attributes["nolang_camera"]);
			if (solutionCamera)
				rightClickObjects[0].camera = solutionCamera.camera;
		}
	}

	// SetAllColor: every part of a colour group gets the group's material
	public virtual void SetAllColor()
	{
		for (int i = 0; i < colorData.Length; i++)
			for (int j = 0; j < colorData[i].renderers.Length; j++)
				if (colorData[i].renderers[j] && colorData[i].material)
					colorData[i].renderers[j].sharedMaterial = colorData[i].material;
	}

	// HideClickMeshes: the collider meshes are invisible until highlighted
	public virtual void HideClickMeshes()
	{
		for (int i = 0; i < clickObjects.Length; i++)
		{
			if (clickObjects[i] == null || !clickObjects[i].click || !clickObjects[i].click.gameObject.renderer)
				continue;

			Color color = clickObjects[i].click.gameObject.renderer.material.color;
			color.a = 0;
			clickObjects[i].click.gameObject.renderer.material.color = color;
		}
	}

	// UpdateReferences: in the editor, the click objects' references are kept up to date
	public virtual void UpdateReferences()
	{
		CreateReferences();
	}

	// GetClickObjects: the click objects named by the nodes' click attributes (each part once; its object is the part itself)
	public virtual void GetClickObjects()
	{
		for (int i = 0; i < allNodes.children.Length; i++)
		{
			if (!allNodes.children[i].HasAttribute(clickAttributeName))
				continue;

			string[] clickNames = allNodes.children[i].attributes[clickAttributeName].Split(clickAttributeNameDelimiter[0]);
			for (int j = 0; j < clickNames.Length; j++)
			{
				GameObject part = GameObject.Find(clickNames[j].Trim());
				if (!part || !part.collider || GetClickObjectIndexByCollider(part.collider) > -1)
					continue;

				LogicQuizClickObjectData clickObject = new LogicQuizClickObjectData();
				clickObject.click = part.collider;
				clickObject.@object = part;
				clickObjects = (LogicQuizClickObjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), clickObjects, new LogicQuizClickObjectData[] { clickObject });
			}
		}
		CreateReferences();
		HideClickMeshes();
		SetCollidersEnabled(isActive);
	}
}
