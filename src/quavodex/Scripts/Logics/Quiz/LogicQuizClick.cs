using System;
using System.Collections;
using UnityEngine;

/**
* LogicQuizClick: a quiz answered by clicking objects in the scene. The question node names the right click objects in its
* click attribute (names split by the delimiter), or level by level in click1, click2… (a queued answer: each level is clicked
* in turn). A click is a ray from the current camera; the right objects flash in rightColor, a wrong one in wrongColor (and the
* camera goes to the right object's camera after a delay); then the question text shows the answer and the colliders are off.
* The question text is the question attribute of the questions' node and of the question; the answer is its valasz attribute
* (valasz1, valasz2… for the levels of a queue).
*/
[Serializable]
public class LogicQuizClick : LogicQuiz
{
	public LogicQuizClickObjectData[] clickObjects = new LogicQuizClickObjectData[0];
	public string questionAttributeName = "kerdes";
	public string clickAttributeName = "nolang_click";
	public string clickAttributeNameDelimiter = ",";
	public Color rightColor = Color.green;
	public Color wrongColor = Color.red;
	public float cameraSwitchDelay = 1;
	public LogicQuizClickEditClass edit = new LogicQuizClickEditClass();

	[HideInInspector] public LogicQuizClickObjectData[] rightClickObjects = new LogicQuizClickObjectData[0];
	[HideInInspector] public int[] flashingIndexes = new int[0];

	protected CommonClickHandler commonClickHandler;


	// Awake: the click objects' renderers and colours; the colliders are on only while a question waits for its click
	public override void Awake()
	{
		base.Awake();
		if (Application.isPlaying)
		{
			commonClickHandler = new CommonClickHandler(10, 0.025f);
			CreateReferences();
			SetCollidersEnabled(false);
		}
	}

	public override void Update()
	{
		base.Update();
		int i;
		int j;
		int m;
		if (Application.isPlaying)
		{
			if (isActive && commonClickHandler != null)
			{
				commonClickHandler.Update();
				if (commonClickHandler.leftButton.click && rightClickObjects.Length > 0)
				{
					kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
					RaycastHit hit;
					int clickObjectIndex = -1;
					if (Physics.Raycast(currentCamera.camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, currentCamera.camera.cullingMask))
						clickObjectIndex = GetClickObjectIndexByCollider(hit.collider);
					if (clickObjectIndex > -1)
					{
						LogicQuizClickObjectData lastClickedObject = clickObjects[clickObjectIndex];
						if (rightClickObjects.Length == 1 && rightClickObjects[0].queue)
						{
							LogicQuizClickObjectData queue = rightClickObjects[0];
							int level = 0;
							while (level < queue.queueIndexes.Length - 1 && queue.queueIndexes[level].list.Length == 0)
								level++;
							LogicQuizClickObjectData[] levelData = new LogicQuizClickObjectData[queue.queueIndexes[level].list.Length];
							for (j = 0; j < levelData.Length; j++)
								levelData[j] = clickObjects[queue.queueIndexes[level].list[j]];

							for (j = 0; j < levelData.Length; j++)
								FlashObject(levelData[j], rightColor, GetClickObjectIndexByCollider(levelData[j].click));
							if (!IsClickObjectInArray(lastClickedObject, levelData))
							{
								FlashObject(lastClickedObject, wrongColor, clickObjectIndex);
								DoWrong();
								SetCollidersEnabled(false);
							}
							else if (level == queue.queueIndexes.Length - 1)
							{
								DoRight();
								SetCollidersEnabled(false);
							}
							else
							{
								for (j = 0; j < levelData.Length; j++)
									levelData[j].click.enabled = false;
								queue.queueIndexes[level].list = new int[0];
							}

							int[] queueLevel = new int[level + 1];
							for (i = 0; i <= level; i++)
								queueLevel[i] = i + 1;
							windowQuiz.SetQuestion(GetQuestion(allNodes, currentNode, true, queueLevel));
						}
						else
						{
							if (IsClickObjectInArray(lastClickedObject, rightClickObjects))
								DoRight(rightClickObjects);
							else
							{
								DoWrong(rightClickObjects, lastClickedObject);
								if (rightClickObjects[0] != null && rightClickObjects[0].camera)
									StartCoroutine(DoSwitchCamera(rightClickObjects[0].camera.name, cameraSwitchDelay));
							}
							windowQuiz.SetQuestion(GetQuestion(allNodes, currentNode, true));
							SetCollidersEnabled(false);
						}
					}
				}
				commonClickHandler.Reset();
			}

			// the flashing objects blink between the flash colour and their own
			float flash = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
			for (i = 0; i < flashingIndexes.Length; i++)
			{
				LogicQuizClickObjectData clickObject = clickObjects[flashingIndexes[i]];
				for (j = 0; j < clickObject.objects.Length && j < clickObject.originalObjectColors.Length; j++)
				{
					Material[] materials = clickObject.objects[j].renderer.materials;
					if (clickObject.originalObjectColors[j].materialColor.Length == materials.Length)
						for (m = 0; m < materials.Length; m++)
							materials[m].color = Color.Lerp(clickObject.flashObjectColor, clickObject.originalObjectColors[j].materialColor[m], flash);
				}
			}
		}
		else if (edit.createReferences)
		{
			CreateReferences();
			edit.createReferences = false;
		}
	}


	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		ResetObjects();
		SetCollidersEnabled(false);
	}

	// DoStartCurrentQuestion: the objects are reset (and clickable) for the new question
	public override void DoStartCurrentQuestion()
	{
		ResetObjects();
		base.DoStartCurrentQuestion();
	}

	// DoShowQuestion: the question text, and the right click objects named by the question
	public override IEnumerator DoShowQuestion(int shuffle)
	{
		while (currentNode == null)
			yield return new WaitForSeconds(0.5f);

		if (windowQuiz && gotNodes)
		{
			windowQuiz.SetQuestion(GetQuestion(allNodes, currentNode, false));
			windowQuiz.ClearAnswers();

			rightClickObjects = new LogicQuizClickObjectData[0];
			if (currentNode.HasAttribute(clickAttributeName))
			{
				string[] clickNames = currentNode.attributes[clickAttributeName].Split(clickAttributeNameDelimiter[0]);
				for (int i = 0; i < clickObjects.Length; i++)
					if (clickObjects[i] != null && clickObjects[i].click && IsStringInArray(clickObjects[i].click.gameObject.name, clickNames))
						rightClickObjects = (LogicQuizClickObjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[] { clickObjects[i] });
			}
			else
			{
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				for (int i = 1; i < 100 && currentNode.HasAttribute(clickAttributeName + i); i++)
				{
					string[] clickNames = currentNode.attributes[clickAttributeName + i].Split(clickAttributeNameDelimiter[0]);
					LogicQuizClickObjectQueueIndexData level = new LogicQuizClickObjectQueueIndexData();
					for (int j = 0; j < clickObjects.Length; j++)
						if (clickObjects[j] != null && clickObjects[j].click && IsStringInArray(clickObjects[j].click.gameObject.name, clickNames))
							level.list = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), level.list, new int[] { j });
					queueClickObject.queueIndexes = (LogicQuizClickObjectQueueIndexData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[] { level });
				}
				if (queueClickObject.queueIndexes.Length > 0)
					rightClickObjects = new LogicQuizClickObjectData[] { queueClickObject };
			}

			DoShowScore();
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
				windowQuiz.Show();
		}
		if (feedback)
			feedback.PrepareFeedback();
	}

	// GetQuestion: the question text, with the answer when asked
	public virtual string GetQuestion(XMLNode parentNode, XMLNode node, bool showAnswer)
	{
		string question = GetQuestion(parentNode, node, false, new int[0]);
		if (showAnswer && node != null && node.HasAttribute("valasz"))
			question += "\n" + node.attributes["valasz"];
		return question;
	}

	// GetQuestion: the question text, with the answers of the given (1-based) queue levels when asked
	public virtual string GetQuestion(XMLNode parentNode, XMLNode node, bool showAnswer, int[] levels)
	{
		string question = string.Empty;
		if (parentNode != null && parentNode.HasAttribute(questionAttributeName))
			question += parentNode.attributes[questionAttributeName];
		if (node != null && node.HasAttribute(questionAttributeName))
			question += node.attributes[questionAttributeName];
		if (showAnswer && node != null)
			for (int i = 0; i < levels.Length; i++)
				if (node.HasAttribute("valasz" + levels[i]))
					question += "\n" + node.attributes["valasz" + levels[i]];
		return question;
	}


	// Answers
	public virtual void DoRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		FlashRight(rightClickObjects);
		DoRight();
	}

	public virtual void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
	{
		FlashRight(rightClickObjects);
		FlashObject(wrongClickObject, wrongColor, GetClickObjectIndexByCollider(wrongClickObject.click));
		DoWrong();
	}

	// FlashRight: the right click objects (all levels of a queue) flash in rightColor
	public virtual void FlashRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		for (int i = 0; i < rightClickObjects.Length; i++)
		{
			if (rightClickObjects[i].click != null)
				FlashObject(rightClickObjects[i], rightColor, GetClickObjectIndexByCollider(rightClickObjects[i].click));
			else
				for (int j = 0; j < rightClickObjects[i].queueIndexes.Length; j++)
					for (int k = 0; k < rightClickObjects[i].queueIndexes[j].list.Length; k++)
						FlashObject(clickObjects[rightClickObjects[i].queueIndexes[j].list[k]], rightColor, rightClickObjects[i].queueIndexes[j].list[k]);
		}
	}

	public virtual void FlashObject(LogicQuizClickObjectData clickObject, Color color, int clickObjectIndex)
	{
		clickObject.flashObjectColor = color;
		flashingIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), flashingIndexes, new int[] { clickObjectIndex });
	}


	// ResetObjects: the click objects get their colours back, stop flashing and are clickable
	public override void ResetObjects()
	{
		for (int i = 0; i < clickObjects.Length; i++)
			if (clickObjects[i] != null)
				for (int j = 0; j < clickObjects[i].objects.Length && j < clickObjects[i].originalObjectColors.Length; j++)
					SetMaterialColor(clickObjects[i].objects[j].renderer, clickObjects[i].originalObjectColors[j]);
		SetCollidersEnabled(true);
		flashingIndexes = new int[0];
	}

	public virtual void SetMaterialColor(Renderer renderer, LogicQuizClickObjectColorData colorData)
	{
		Material[] materials = renderer.materials;
		for (int i = 0; i < materials.Length && i < colorData.materialColor.Length; i++)
			materials[i].color = colorData.materialColor[i];
	}

	public virtual void SetCollidersEnabled(bool state)
	{
		for (int i = 0; i < clickObjects.Length; i++)
			if (clickObjects[i] != null && clickObjects[i].click)
				clickObjects[i].click.enabled = state;
	}


	// CreateReferences: each click object's index, the renderers under its object and their colours
	public virtual void CreateReferences()
	{
		for (int i = 0; i < clickObjects.Length; i++)
		{
			if (clickObjects[i] == null)
				continue;

			clickObjects[i].index = i;
			if (clickObjects[i].@object)
			{
				Component[] renderers = clickObjects[i].@object.GetComponentsInChildren(typeof(Renderer));
				clickObjects[i].objects = new GameObject[renderers.Length];
				clickObjects[i].originalObjectColors = new LogicQuizClickObjectColorData[renderers.Length];
				for (int j = 0; j < renderers.Length; j++)
				{
					clickObjects[i].objects[j] = renderers[j].gameObject;
					clickObjects[i].originalObjectColors[j] = new LogicQuizClickObjectColorData((Renderer)renderers[j]);
				}
			}
		}
	}

	public virtual int GetClickObjectIndexByCollider(Collider collider)
	{
		if (collider)
			for (int i = 0; i < clickObjects.Length; i++)
				if (clickObjects[i] != null && clickObjects[i].click == collider)
					return i;
		return -1;
	}

	public virtual bool IsClickObjectInArray(LogicQuizClickObjectData clickObject, LogicQuizClickObjectData[] array)
	{
		for (int i = 0; i < array.Length; i++)
			if (array[i] == clickObject)
				return true;
		return false;
	}
}
