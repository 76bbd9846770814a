/*
 * Runs a quiz step in which the player paints scene objects by clicking them and can be shown a
 * stored solution. Awake records each object's starting colour. ResetObjects restores those
 * colours whenever the logic is entered, exited or continued. Each active frame, Update takes the
 * brush from the window's selected colour and raycasts a left click to the nearest hit collider.
 * It paints the matching object and, if that object has no solution colour yet, keeps the brush as
 * its solution colour. Title, question, solution text and answers come from one XML node, fetched
 * by DoGetQuestions and DoGetCurrentQuestion and shown by the DoShowQuestion coroutine.
 */
using System;
using Boo.Lang;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class LogicKockaKifestese : LogicQuiz
{

	/// <summary>
	/// Setting this true makes the next active Update call ShowSolution once and then clear the
	/// flag.
	/// </summary>
	public bool showSolution;
	public Color brushColor;
	public GameObject[] objects;
	/// <summary>
	/// Starting material colour of each object at the same index as objects, filled by
	/// GetReferences.
	/// </summary>
	public Color[] objectColors;
	/// <summary>
	/// Colour per object used by ShowSolution; an entry equal to Color.clear counts as unset and
	/// takes the first brush colour used on that object.
	/// </summary>
	public Color[] solutionColors;
	/// <summary>
	/// Text from the node's solution attribute, written to the window only by ShowSolution.
	/// </summary>
	protected string solution;
	protected WindowKockaKifestese windowKockaKifestese;
	protected CommonClickHandler commonClickHandler;

	public LogicKockaKifestese()
	{
		this.objects = new GameObject[0];
		this.objectColors = new Color[0];
		this.solutionColors = new Color[0];
		this.solution = string.Empty;
	}

	public override void DoEnterLogic( bool needReset )
	{
		base.DoEnterLogic((bool) needReset);
		this.ResetObjects();
	}

	public override void DoExitLogic( bool needReset )
	{
		base.DoExitLogic((bool) needReset);
		this.ResetObjects();
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		this.ResetObjects();
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
	}

	public override void Awake()
	{
		base.Awake();
		this.GetReferences();
	}

	/// <summary>
	/// Relies on objectColors[i] belonging to objects[i]; objects without a renderer or material
	/// are skipped.
	/// </summary>
	public override void ResetObjects()
	{
		var _obj = default(int);
		_obj = 0;
		for ( ; _obj < objects.Length; _obj++ )
		{
			if ( objects[_obj] && objects[_obj].renderer && objects[_obj].renderer.material )
				objects[_obj].renderer.material.color = objectColors[_obj];
		}
	}

	public virtual void GetReferences()
	{
		var _obj = default(int);
		this.windowKockaKifestese = (WindowKockaKifestese)this.windowQuiz.GetComponent(typeof(WindowKockaKifestese));
		this.commonClickHandler = new CommonClickHandler((Single)10, 0.02500000f);
		_obj = 0;
		for ( ; _obj < objects.Length; _obj++ )
		{
			var _color = Color.clear;
			if ( objects[_obj] && objects[_obj].renderer && objects[_obj].renderer.material )
				_color = objects[_obj].renderer.material.color;
			// Appends one entry per object, Color.clear for objects without a material, so indices
			// stay aligned with objects.
			objectColors = (Color[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Color),objectColors,new Color[]{_color});
		}
		// A new Color array holds default values equal to Color.clear, so every entry starts
		// unset.
		if ( solutionColors.Length == 0 )
			this.solutionColors = new Color[objects.Length];
	}

	public override void Start()
	{
		base.Start();
	}

	public virtual void ShowSolution()
	{
		if ( this.windowKockaKifestese )
			this.windowKockaKifestese.SetQuestion(this.solution);
		var _obj = default(int);
		_obj = 0;
		for ( ; _obj < objects.Length; _obj++ )
		{
			// Unset entries are Color.clear, so those objects get zero red, green and blue while
			// keeping their alpha.
			SetColor(objects[_obj],solutionColors[_obj]);
		}
	}

	public override void Update()
	{
		base.Update();
		int i;
		if ( this.isActive )
		{
			if ( this.showSolution )
			{
				this.ShowSolution();
				this.showSolution = false;
			}
			if ( this.windowKockaKifestese )
				this.brushColor = this.windowKockaKifestese.brushColors[this.windowKockaKifestese.colorIndex].color;
			this.commonClickHandler.Update();
			if ( this.commonClickHandler.leftButton.click )
			{
				var _cam = k.cameraManager.GetCurrentCamera();
				var _rays = new RaycastHit[]{};
				// RaycastAll returns hits in no set order, so the loop below keeps the smallest
				// distance; hits at 5 and 2 give _id 1.
				_rays = Physics.RaycastAll(_cam.camera.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, _cam.camera.cullingMask);
				var _dist = float.PositiveInfinity;
				var _id = -1;
				i = 0;
				for ( ; i < _rays.Length; i++ )
				{
					var _ray = _rays[i];
					if ( _ray.collider && _ray.distance < _dist )
					{
						_dist = _ray.distance;
						_id = i;
					}
				}
				if ( _id > -1 )
				{
					var _collider = _rays[_id].collider;
					i = 0;
					for ( ; i < objects.Length; i++ )
					{
						// Only the first object whose collider is the hit one is painted.
						if ( objects[i].collider == _collider )
						{
							this.SetColor(objects[i],this.brushColor);
							if ( this.solutionColors[i] == Color.clear )
							{
								this.solutionColors[i] = this.brushColor;
							}
							break;
						}
					}
				}
			}
			// Runs every active frame, whether or not a click happened.
			this.commonClickHandler.Reset();
		}
	}

	/// <summary>
	/// Copies only red, green and blue and keeps the material's alpha: material (1,1,1,0.5) with
	/// colour (0,0,1,1) becomes (0,0,1,0.5).
	/// </summary>
	public virtual void SetColor( GameObject go, Color color )
	{
		if ( go && go.renderer && go.renderer.material )
		{
			var _color = go.renderer.material.color;
			_color.r = color.r;
			go.renderer.material.color = _color;
			_color = go.renderer.material.color;
			_color.g = color.g;
			go.renderer.material.color = _color;
			_color = go.renderer.material.color;
			_color.b = color.b;
			go.renderer.material.color = _color;
		}
	}

	public override void DoGetQuestions()
	{
		if ( kData.language.dataXML != null )
		{
			// allNodes is the xmlChildIndex child of the language data; gotNodes must be true for
			// DoShowQuestion to fill the window.
			this.allNodes = kData.language.dataXML.children[this.xmlChildIndex];
			this.gotNodes = true;
		}
		else
		{
			UnityEngine.Debug.LogWarning(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("(", this.GetType()), ") No k.data.language.dataXML "));
		}
	}

	public override void DoGetCurrentQuestion()
	{
		this.answerRating = QuizRating.Pending;
		if ( this.allNodes != null )
		{
			// The whole fetched node serves as the single question.
			this.currentNode = this.allNodes;
			if ( this.currentNode == null )
				UnityEngine.Debug.LogWarning(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("(", this.GetType()), ") No question node"));
		}
	}

	public override IEnumerator DoShowQuestion( int shuffle )
	{
		var i = default(int);
		var title = string.Empty;
		// Polls every half second until a current node exists.
		while ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.currentNode, null) )
		{
			yield return new WaitForSeconds(0.50000000f);
			UnityEngine.Debug.Log("!currentNode");
		}
		if ( this.windowQuiz && this.gotNodes && this.currentNode != null )
		{
			var question = string.Empty;
			if ( this.currentNode.HasAttribute("cim") )
				title = this.currentNode.attributes["cim"];
			if ( this.currentNode.HasAttribute("kerdes") )
				question = Boo.Lang.Runtime.RuntimeServices.op_Addition(question, this.currentNode.attributes["kerdes"]);
			// Kept for ShowSolution instead of being shown now.
			if ( this.currentNode.HasAttribute("solution") )
				this.solution = this.currentNode.attributes["solution"];
			this.windowKockaKifestese.SetWindowTitle(title);
			this.windowQuiz.SetQuestion(question);
			this.windowQuiz.ClearAnswers();
			// Answers are read only when this attribute lists the right answer numbers, separated
			// by commas.
			if ( this.currentNode.HasAttribute("nolang_helyes") )
			{
				var rightAnswers = this.currentNode.attributes["nolang_helyes"].Split(new char[]{','});
				var rightAnswersInt = new int[rightAnswers.Length];
				i = 0;
				for ( ; i < rightAnswers.Length; i++ )
				{
					rightAnswersInt[i] = UnityBuiltins.parseInt(rightAnswers[i]);
				}
				// Reads valasz1 up to valasz99 and stops at the first missing one; blank texts are
				// skipped but still use their number. With nolang_helyes "3", valasz1 "A", valasz2
				// empty and valasz3 "C", the window gets A and C and marks index 1 correct.
				i = 1;
				var answerIndex = 0;
				while ( i <= 99 )
				{
					var attributeName = Boo.Lang.Runtime.RuntimeServices.op_Addition("valasz", i);
					if ( this.currentNode.HasAttribute(attributeName) )
					{
						var text = this.currentNode.attributes[attributeName];
						if ( !string.IsNullOrEmpty(text) && text.Trim() != string.Empty )
						{
							var right = kUtils.IsIntInArray(i, (UnityScript.Lang.Array)rightAnswersInt);
							this.windowQuiz.AddAnswer(text);
							if ( right )
								this.windowQuiz.SetCorrectAnswer(answerIndex);
							answerIndex++;
						}
					}
					else
						break;

					i++;
				}
			}
			if ( shuffle > 0 )
				this.windowQuiz.ShuffleAnswers(shuffle);
			this.DoShowScore();
			// Show is called only when the window is disabled or fading out.
			if ( !this.windowQuiz.enabled || this.windowQuiz.GetFadingState() == GUIFadingState.FadingOut )
				this.windowQuiz.Show();
		}
		if ( this.feedback )
			this.feedback.PrepareFeedback();
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
	}

	public override void ResetData()
	{
		base.ResetData();
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
	}

	public override void ResetWindowQuiz()
	{
		base.ResetWindowQuiz();
	}

}
