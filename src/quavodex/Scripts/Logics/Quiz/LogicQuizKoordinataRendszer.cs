/*
 * Drives a multiple-choice quiz step set in a scene with cameras and point markers. For each
 * question node it reads the question text, the correct answer, a camera name and a point object
 * name. It then fills the quiz window with the correct answer plus up to three distinct wrong
 * answers, drawn at random from sibling nodes. Awake finds the camera switcher and collects the
 * point markers once. DoShowQuestion shows only the requested marker and ends by switching to the
 * chosen camera.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class LogicQuizKoordinataRendszer : LogicQuiz
{
	/// <summary>
	/// Candidate cameras; a node's nolang_camera value is matched against their names as a
	/// substring.
	/// </summary>
	public Camera[] cameras = new Camera[0];
	/// <summary>
	/// Resolved camera name passed to the camera switcher; it keeps the previous question's value
	/// when a node has no nolang_camera attribute.
	/// </summary>
	public string cameraName = string.Empty;
	public string valasz = string.Empty;
	/// <summary>
	/// Wrong answers chosen for the current question, rebuilt from empty each time a question is
	/// shown.
	/// </summary>
	public string[] hibasValaszok = new string[0];
	public string objName = string.Empty;
	public GameObject objParent;
	/// <summary>
	/// Point markers found under objParent by GetPoints; DoShowQuestion leaves at most one of them
	/// visible.
	/// </summary>
	public GameObject[] points = new GameObject[0];
	
	public override void DoEnterLogic (bool needReset)
	{
		base.DoEnterLogic (needReset);
	}
	
	public override void DoExitLogic (bool needReset)
	{
		base.DoExitLogic (needReset);
	}
	
	public override void DoContinueLogic ()
	{
		base.DoContinueLogic ();
	}
	
	public override void DoGetCurrentQuestion ()
	{
		base.DoGetCurrentQuestion ();
	}
	
	public override void DoStartCurrentQuestion ()
	{
		base.DoStartCurrentQuestion ();
	}
	
	public override void Awake ()
	{
		base.Awake();
		// Searches the whole scene only when no CameraLinkManager was assigned in the inspector,
		// so SwitchCamera has a target.
		if(!this.cameraLinkManager) this.cameraLinkManager = (CameraLinkManager)GameObject.FindObjectOfType(typeof(CameraLinkManager));
		
		GetPoints();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void Update ()
	{
		base.Update ();
	}
	
	public virtual void GetPoints ()
	{
		// Without objParent, the points array is left as it was set in the inspector.
		if(this.objParent)
		{
			this.points = new GameObject[0];
			// This overload of GetComponentsInChildren includes objParent itself and only active
			// objects.
			Component[] components = this.objParent.GetComponentsInChildren(typeof(Renderer));
			for(int i = 0; i < components.Length; i++)
			{
				// Any renderer whose name contains pont_ anywhere counts as a point, and each one
				// is appended to the end of the array.
				if(((Renderer)components[i]).name.IndexOf("pont_") > -1)
				{
					this.points = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), this.points, (new GameObject[]{((Component)((Renderer)components[i])).gameObject}));
				}
			}
		}
	}
	
	public override IEnumerator DoShowQuestion (int shuffle)
	{
		// Polls every half second until a question node is assigned, so the code below never sees
		// a null node.
		while (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.currentNode, null))
		{
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}
		if ((bool)this.windowQuiz && this.gotNodes == true && this.currentNode != null)
		{
			string question = string.Empty;
			if(this.allNodes.HasAttribute("kerdes")) question = Boo.Lang.Runtime.RuntimeServices.op_Addition(question, (this.allNodes.attributes["kerdes"]));
			// A node-level question replaces the shared question from allNodes rather than being
			// added to it.
			if(this.currentNode.HasAttribute("kerdes")) question = this.currentNode.attributes["kerdes"];
			if(this.currentNode.HasAttribute("nolang_camera"))
			{
				this.cameraName = this.currentNode.attributes["nolang_camera"];
				
				for(int i = 0; i < this.cameras.Length; i++)
				{
					// The first listed camera whose name contains the value wins, and cameraName
					// becomes that camera's full name.
					if(this.cameras[i].name.IndexOf(this.cameraName) > -1)
					{
						this.cameraName = this.cameras[i].name;
						break;
					}
				}
			}
			// The valasz attribute takes precedence over nolang_valasz, and the same choice
			// decides which attribute is read from other nodes for wrong answers.
			if(this.currentNode.HasAttribute("valasz"))
			{
				this.valasz = this.currentNode.attributes["valasz"];
			}
			else if(this.currentNode.HasAttribute("nolang_valasz"))
			{
				this.valasz = this.currentNode.attributes["nolang_valasz"];
			}
			if(this.currentNode.HasAttribute("nolang_pont_obj"))
			{
				this.objName = this.currentNode.attributes["nolang_pont_obj"];
				// Only the point whose name equals the node's value stays visible; this needs an
				// exact match, unlike the camera lookup.
				for(int i = 0; i < this.points.Length; i++)
				{
					if(this.points[i].name == this.objName)
					{
						this.points[i].renderer.enabled = true;
					}
					else
					{
						this.points[i].renderer.enabled = false;
					}
				}
			}
			
			this.windowQuiz.SetQuestion(question);
			this.windowQuiz.ClearAnswers();
			this.windowQuiz.AddAnswer(this.valasz);
			// The correct answer is always added first, so index 0 is marked correct before any
			// shuffling.
			this.windowQuiz.SetCorrectAnswer(0);
			
			this.hibasValaszok = new string[0];
			// Draws random sibling nodes until three distinct wrong answers are found;
			// HasUnusedWrongAnswer ends the loop when fewer exist, e.g. with only two other
			// distinct answers the window shows three choices in total.
			while(this.hibasValaszok.Length < 3 && this.HasUnusedWrongAnswer())
			{
				string oneOfTheWrongValaszok = null;
				int randomNodeId = UnityEngine.Random.Range(0, this.allNodes.children.Length);
				if(this.currentNode.HasAttribute("valasz"))
				{
					oneOfTheWrongValaszok = this.allNodes.children[randomNodeId].attributes["valasz"];
				}
				else if(this.currentNode.HasAttribute("nolang_valasz"))
				{
					oneOfTheWrongValaszok = this.allNodes.children[randomNodeId].attributes["nolang_valasz"];
				}
				// Duplicates and the correct answer are rejected, so a random pick may add nothing
				// and the loop just draws again.
				if(this.IsStringInArray(oneOfTheWrongValaszok, this.hibasValaszok) == false && oneOfTheWrongValaszok != this.valasz)
				{
					this.hibasValaszok = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), this.hibasValaszok, (new string[]{oneOfTheWrongValaszok}));
				}
			}
			for(int i = 0; i < this.hibasValaszok.Length; i++)
			{
				this.windowQuiz.AddAnswer(this.hibasValaszok[i]);
			}
			
			if(shuffle > 0) this.windowQuiz.ShuffleAnswers(shuffle);
			
			this.DoShowScore();
			
			if(!this.windowQuiz.enabled || this.windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
			{
				this.windowQuiz.Show();
			}
		}
		if(this.feedback)
		{
			this.feedback.PrepareFeedback();
		}
		
		// Runs even when the window was not filled, switching to whichever cameraName was last
		// resolved.
		SwitchCamera();
	}
	
	public virtual void SwitchCamera ()
	{
		this.cameraLinkManager.SwitchCamera(this.cameraName);
	}
	
	public override bool IsStringInArray (string s, string[] array)
	{
		for(int i = 0; i < array.Length; i++)
		{
			if(s == array[i])
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns true if any child node still offers a non-null answer that is neither the correct
	/// one nor already picked; this keeps the random drawing loop from spinning forever.
	/// </summary>
	private bool HasUnusedWrongAnswer ()
	{
		for(int i = 0; i < this.allNodes.children.Length; i++)
		{
			string s = null;
			if(this.currentNode.HasAttribute("valasz")) s = this.allNodes.children[i].attributes["valasz"];
			else if(this.currentNode.HasAttribute("nolang_valasz")) s = this.allNodes.children[i].attributes["nolang_valasz"];
			if(s != null && this.IsStringInArray(s, this.hibasValaszok) == false && s != this.valasz) return true;
		}
		return false;
	}
	
	public override void ResetLogic ()
	{
		base.ResetLogic ();
	}
	
	public override void ResetData ()
	{
		base.ResetData ();
	}
	
	public override void ResetWindows ()
	{
		base.ResetWindows ();
	}
	
	public override void ResetWindowQuiz ()
	{
		base.ResetWindowQuiz ();
	}
}
