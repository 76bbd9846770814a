/*
 * Runs a click-to-answer quiz where each question shows an image and the player must click the
 * right one among four on-screen objects. DoShowQuestion builds the question text and looks up the
 * node's image. It then resolves the right click objects, either from one attribute or from a
 * numbered queue of attributes. Finally it calls SetObjectVisibility, which hides every click
 * object and places the right one and three shuffled wrong ones on shuffled positions.
 * rightClickName, set while resolving right objects, is what SetObjectVisibility uses to tell
 * right from wrong.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class LogicQuizNezetek : LogicQuizClick
{
	public Texture2D[] images = new Texture2D[0];
	public Transform[] positions = new Transform[0];
	/// <summary>
	/// Click objects whose name does not contain rightClickName, rebuilt on each
	/// SetObjectVisibility call.
	/// </summary>
	public LogicQuizClickObjectData[] allWrongObjects;
	
	private GameObject currentObject = null;
	private Texture2D currentImage = null;
	
	/// <summary>
	/// Name of the last matched right click object; only the single-attribute branch of
	/// DoShowQuestion updates it.
	/// </summary>
	private string rightClickName;
	
	/// <summary>
	/// Lays out the answer objects by hiding all click objects, then showing the first right object
	/// at positions[3] and the first three wrong objects at positions[0] to [2]. This needs at
	/// least four positions and three wrong objects. Because positions are shuffled first, the
	/// right answer lands in a random slot.
	/// </summary>
	public virtual void SetObjectVisibility ()
	{
		//a válaszgombok sorba állítása
		
		//a rossz válasz-gombok tömbjének összegyűjtése
		this.allWrongObjects = new LogicQuizClickObjectData[0];
		// A click object counts as wrong when its name does not contain rightClickName; if no name
		// is set, every click object is treated as wrong.
		for(int i = 0; i < this.clickObjects.Length; i++)
		{
			if(string.IsNullOrEmpty(this.rightClickName) || this.clickObjects[i].click.gameObject.name.IndexOf(this.rightClickName) < 0)
			{
				this.allWrongObjects = (LogicQuizClickObjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.allWrongObjects, (new LogicQuizClickObjectData[]{this.clickObjects[i]}));
			}
		}
		
		//shuffle
		this.ShuffleObjects(30);
		// Each shuffle does 30 random pair swaps; a swap may pick the same index twice and change
		// nothing.
		this.ShufflePositions(30);
		
		//minden gomb elrejtése
		for(int i = 0; i < this.clickObjects.Length; i++)
		{
			((Component)this.clickObjects[i].click).gameObject.SetActive(false);
		}
		
		//a jó gomb pozícionálása helyre
		if(this.rightClickObjects.Length > 0 && this.rightClickObjects[0].click)
		{
			((Component)this.rightClickObjects[0].click).gameObject.SetActive(true);
			((Component)this.rightClickObjects[0].click).transform.position = this.positions[3].position;
		}
		else
		{
			UnityEngine.Debug.Log("éhogyabődískurvaéletbe");
		}
		
		//a rossz gombok pozícionálása helyekre
		for(int i = 0; i < 3; i++)
		{
			((Component)this.allWrongObjects[i].click).gameObject.SetActive(true);
			((Component)this.allWrongObjects[i].click).transform.position = this.positions[i].position;
		}
		
	}
	
	/// <summary>
	/// Shuffles allWrongObjects in place by swapping random pairs, so which three wrong objects get
	/// shown varies per question.
	/// </summary>
	public virtual void ShuffleObjects (int times)
	{
		for (int i = 0; i < times; i++)
		{
	        int rndA = UnityEngine.Random.Range(0, this.allWrongObjects.Length);
			int rndB = UnityEngine.Random.Range(0, this.allWrongObjects.Length);
			
	        LogicQuizClickObjectData anObj = this.allWrongObjects[rndA];
	        this.allWrongObjects[rndA] = this.allWrongObjects[rndB];
	        this.allWrongObjects[rndB] = anObj;
		}
	}
	
	/// <summary>
	/// Shuffles positions the same way; the array order persists between questions, so each call
	/// reshuffles the previous order.
	/// </summary>
	public virtual void ShufflePositions (int times)
	{
		for (int i = 0; i < times; i++)
		{
	        int rndA = UnityEngine.Random.Range(0, this.positions.Length);
			int rndB = UnityEngine.Random.Range(0, this.positions.Length);
			
	        Transform anObj = this.positions[rndA];
	        this.positions[rndA] = this.positions[rndB];
	        this.positions[rndB] = anObj;
		}
	}
	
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
	
	/// <summary>
	/// Picks the first texture whose name equals imageName and passes it to the WindowQuizNezetek
	/// component on the quiz window's object. With no match, e.g. an empty name, both currentImage
	/// and the window image stay as they were.
	/// </summary>
	public virtual void SetCurrentImage (string imageName)
	{
		for(int i = 0; i < this.images.Length; i++)
		{
			if(((UnityEngine.Object)this.images[i]).name == imageName)
			{
				this.currentImage = this.images[i] as Texture2D;
				if((bool)this.windowQuiz && (bool)((WindowQuizNezetek)(((Component)this.windowQuiz).GetComponent(typeof(WindowQuizNezetek)))))
				{
					((WindowQuizNezetek)(((Component)this.windowQuiz).GetComponent(typeof(WindowQuizNezetek)))).SetImage(this.currentImage);
				}
				break;
			}
		}
	}
	
	public override IEnumerator DoShowQuestion (int shuffle)
	{
		// Waits in half-second steps until a question node exists.
		while (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.currentNode, null))
		{
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}
		if ((bool)this.windowQuiz && this.gotNodes == true && this.currentNode != null)
		{
			string question = string.Empty;
			if(this.allNodes.HasAttribute(this.questionAttributeName)) question = Boo.Lang.Runtime.RuntimeServices.op_Addition(question, (this.allNodes.attributes[this.questionAttributeName]));
			// Unlike a replacement, the node's question text is appended to the shared text from
			// allNodes.
			if(this.currentNode.HasAttribute(this.questionAttributeName)) question = Boo.Lang.Runtime.RuntimeServices.op_Addition(question, (this.currentNode.attributes[this.questionAttributeName]));
			this.windowQuiz.SetQuestion(question);
			
			string imageName = string.Empty;
			if(this.currentNode.HasAttribute("nolang_kep"))
			{
				imageName = this.currentNode.attributes["nolang_kep"];
			}
			this.SetCurrentImage(imageName);
			
			// Cleared for each question so right objects from the previous node never carry over.
			this.rightClickObjects = new LogicQuizClickObjectData[0];
			if(this.currentNode.HasAttribute(this.clickAttributeName))
			{
				string clickName = this.currentNode.attributes[this.clickAttributeName];
				// Only the first character of clickAttributeNameDelimiter splits the list, and
				// each field must equal a click object's name exactly.
				string[] clickNameFields = clickName.Split(new char[]{this.clickAttributeNameDelimiter[0]});
				
				for(int i = 0; i < this.clickObjects.Length; i++)
				{
					if(this.clickObjects[i] != null && (bool)this.clickObjects[i].click && this.IsStringInArray(this.clickObjects[i].click.gameObject.name, clickNameFields))
					{
						this.rightClickObjects = (LogicQuizClickObjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.rightClickObjects, (new LogicQuizClickObjectData[]{this.clickObjects[i]}));
						// With several matches, the last one's name is kept, and
						// SetObjectVisibility excludes wrong objects whose names contain it.
						this.rightClickName = this.clickObjects[i].click.gameObject.name;
					}
				}
			}
			else //queue
			{
				// Without the single attribute, the answer is a queue: one data object holding an
				// ordered list of steps.
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				// Reads numbered attributes from clickAttributeName plus 1 upward and stops at the
				// first gap, so attributes ending in 1, 2 and 4 build only two steps.
				for(int i = 1; i < 100; i++)
				{
					if(this.currentNode.HasAttribute(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.clickAttributeName, i)))
					{
						string queuedClickName = this.currentNode.attributes[Boo.Lang.Runtime.RuntimeServices.op_Addition(this.clickAttributeName, i)];
						string[] queuedClickNameFields = queuedClickName.Split(new char[]{this.clickAttributeNameDelimiter[0]});
						
						queueClickObject.queueIndexes = (LogicQuizClickObjectQueueIndexData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, (new LogicQuizClickObjectQueueIndexData[]{new LogicQuizClickObjectQueueIndexData()}));
						for(int j = 0; j < this.clickObjects.Length; j++)
						{
							if((bool)this.clickObjects[j].click && this.IsStringInArray(this.clickObjects[j].click.gameObject.name, queuedClickNameFields))
							{
								// Each step stores the indexes of matching clickObjects rather
								// than the objects themselves.
								queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length-1].list = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length-1].list, (new int[]{j}));
							}
						}
					}
					else
					{
						break;
					}
				}
				// The queue object becomes the only right object for this question.
				this.rightClickObjects = (LogicQuizClickObjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.rightClickObjects, (new LogicQuizClickObjectData[]{queueClickObject}));
			}
			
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
		
		// Runs after the window setup, and also when that setup was skipped, so the click objects
		// are laid out for every shown question.
		this.SetObjectVisibility();
	}
	
	/// <summary>
	/// Resets both arrays to empty, matching the field initializers.
	/// </summary>
	public LogicQuizNezetek () {
		this.images = new Texture2D[0];
		this.positions = new Transform[0];
	}
}
