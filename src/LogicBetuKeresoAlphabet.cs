/*
 * Runs a letter-finding quiz: the player clicks the cube whose linked sound matches the letter
 * sound the quiz window is currently asking for. SettingUp pairs each entry of the current game
 * data's order with a cube and a sound object by name, and ActivateBetuKeresoCubes shows only the
 * cube set for the active data index. DoEnterLogic starts a round, Update raycasts the mouse every
 * active frame and hands hits to UpdateClick, and BetuKeresoStartNextCharacterGame advances
 * questionIndex until the window's sound list is used up. The isClickable flag and the shared
 * colorLerpProgress keep overlapping click coroutines from acting at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class LogicBetuKeresoAlphabet : Logic
{
	public GameDataManagerAlphabet gameDataManager;
	public GameDataAlphabet gameData;
	public WindowQuizBetuKereso windowQuizBetuKereso;
	public Camera menuGameCamera;
	public Camera betukFeladatGameCamera;
	
	public BetuKeresoEditorClass editor = new BetuKeresoEditorClass();
	public LetterStruct[] letterStruct;
	public GameObject[] cubeObjectsParent;
	public GameObject[] soundObjectsParent;
	
	public int questionIndex;
	/// <summary>
	/// Scales Time.deltaTime in the colour-lerp loops; at 5 and a 0.016 s frame each step adds
	/// 0.08, so about 13 steps reach 1.
	/// </summary>
	public float selectionSpeed = 5f;
	/// <summary>
	/// Channel values are given on a 0..255 scale and divided by 255 into Unity's 0..1 range.
	/// </summary>
	public Color highlightColor = new Color(50f/255f, 180f/255f, 50f/255f, 255f/255f);
	public Color selectionColor = new Color(180f/255f, 50f/255f, 50f/255f, 255f/255f);

	/// <summary>
	/// Shared by every UpdateClick run and reset only when it has reached 1, so each lerp loop
	/// starts from zero.
	/// </summary>
	public float colorLerpProgress;
	
	protected CommonClickHandler commonClickHandler;
	private RaycastHit[] hits = new RaycastHit[0];
	private kCameraControl activeCamera;
	private Color originalColor;
	
	/// <summary>
	/// Cleared when a click is handled and set again only when that click's feedback ends, so a
	/// second click during the one-second waits is ignored.
	/// </summary>
	private bool isClickable = true;
	
	/*
	###########################################################################################
	## EDITOR AND SETTINGS  ###################################################################
	###########################################################################################
	*/
	
	public virtual void AwakeEditor(){
		if(editor.update)
			SettingUp();
	}
	
	/// <summary>
	/// Exactly the cube parent at gameDataManager.gameDataIndex is enabled; null slots are skipped.
	/// </summary>
	public virtual void ActivateBetuKeresoCubes(){
		for(int i = 0; i < cubeObjectsParent.Length; i++){
			if(cubeObjectsParent[i] != null){
				if(i != gameDataManager.gameDataIndex){
					cubeObjectsParent[i].SetActive(false);
				}
				else{
					cubeObjectsParent[i].SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Skipped entirely when the sound parent for the current index is null or destroyed.
	/// </summary>
	public virtual void SettingUp(){
		gameData = gameDataManager.GetCurrentGameData();
		
		
		if(soundObjectsParent[gameDataManager.gameDataIndex]){
			int i;
			int j;
			Transform tmpTransform = null;
			
			ActivateBetuKeresoCubes();
			
			Component[] cubeObjects;
			// GetComponentsInChildren returns the parent's own Transform first, which is why both
			// matching loops skip element 0.
			cubeObjects = cubeObjectsParent[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));
			
			Component[] soundObjects;
			soundObjects = soundObjectsParent[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));
			
			letterStruct = new LetterStruct[gameData.order.Length];
			
			for(i = 0; i < letterStruct.Length; i++){
				tmpTransform = null;
				// Only direct children of the cube parent count; the first child whose name equals
				// order[i].name becomes entry i.
				for(j = 1; j < cubeObjects.Length; j++){
					tmpTransform = cubeObjects[j].transform;
					if(tmpTransform.parent == cubeObjectsParent[gameDataManager.gameDataIndex].transform){
						if(gameData.order[i].name == tmpTransform.name){
							letterStruct[i] = new LetterStruct();
							letterStruct[i].cube = tmpTransform.gameObject;
							letterStruct[i].name = tmpTransform.name;
							break;
						}
					}
				}
				
				// Reads soundObjects[j + 1], so it also skips the parent itself and covers the
				// same range as the cube loop.
				for(j = 0; j < soundObjects.Length - 1; j++){
					tmpTransform = soundObjects[j + 1].transform;
					
					if(tmpTransform.parent == soundObjectsParent[gameDataManager.gameDataIndex].transform){
						if(letterStruct[i].name == tmpTransform.name){
							letterStruct[i].sound = tmpTransform.gameObject;
							break;
						}
					}
				}
			}
		}
	}
	
	/*
	###########################################################################################
	## LOGIC  #################################################################################
	###########################################################################################
	*/
	
	public override void DoEnterLogic(bool needReset){
		windowQuizBetuKereso.AwakeEditor();
		windowQuizBetuKereso.Hide();
		
		// The first cube's current colour is kept as the reset colour for every cube.
		originalColor = letterStruct[0].cube.renderer.material.color;
		
		// Data index 0 only switches to the menu camera; any other index starts a round with every
		// letter (order.Length - 1).
		if(gameDataManager.gameDataIndex == 0){
	 		StartCoroutine(DoSwitchCamera(menuGameCamera.gameObject.name, 0)); 
			
			base.DoEnterLogic(true);
		}
		else{
			base.DoEnterLogic(true);
			ActivateBetuKeresoCubes();
			BetuKeresoStartGame(gameData.order.Length-1);
		}
	}
	
	public virtual void BetuKeresoStartGame(int selectedIndex){
		
		questionIndex = 0;
		
		isClickable = true;
		// Passes the 1-based question number, 0, the answered count, and the total number of
		// sounds in the window.
		windowQuizBetuKereso.SetScores(questionIndex + 1, 0, questionIndex, windowQuizBetuKereso.characterSounds.Length);
		
		originalColor = letterStruct[0].cube.renderer.material.color;
		
		ActivateAllCubes();
		
		StartCoroutine(DoSwitchCamera(betukFeladatGameCamera.gameObject.name, 0)); 
		
		// Keeps entries 0..selectedIndex; with 5 letters and selectedIndex 2, entries 4 and 3 are
		// hidden along with their sounds.
		for(int i = letterStruct.Length-1; i > selectedIndex; i--){
			letterStruct[i].cube.SetActive(false);
			letterStruct[i].sound.SetActive(false);
		}
		windowQuizBetuKereso.SetButtonState(QuizButtonState.Waiting);
		
		StartCoroutine(windowQuizBetuKereso.LoadCurrentAudios(selectedIndex));
		
		windowQuizBetuKereso.Show();
	}
	
	
	
	/// <summary>
	/// The half-second delay lets the removed cube disappear before the next sound plays.
	/// </summary>
	public virtual IEnumerator BetuKeresoStartNextCharacterGame(){
		
		yield return new WaitForSeconds(0.5f);
		
		// a random betűk count számához kell viszonyítani
		if(questionIndex < windowQuizBetuKereso.characterSounds.Length-1){
		
			//fogja tartalmazni a feladat kérdéseinek számát
			questionIndex++;
			
			ResetCubeColor();
			
			isClickable = true;
			windowQuizBetuKereso.SetScores(questionIndex + 1, 0, questionIndex, windowQuizBetuKereso.characterSounds.Length);
			
			StartCoroutine(windowQuizBetuKereso.PlayAudio(windowQuizBetuKereso.randomCharacterSounds[questionIndex]));
		}
		else{
			//feladat vége képernyő..
			windowQuizBetuKereso.SetButtonState(QuizButtonState.Evaluate);
			windowQuizBetuKereso.UpdateTexts();
		}
	}
	
	/// <summary>
	/// Re-enables every cube and sound that earlier rounds hid.
	/// </summary>
	public virtual void ActivateAllCubes(){
		for(int i = 0; i < letterStruct.Length; i++){
			letterStruct[i].cube.SetActive(true);
			letterStruct[i].sound.SetActive(true);
			letterStruct[i].cube.renderer.material.color = originalColor;
		}
		
		ResetCubeColor();
	}
	
	public virtual void ResetCubeColor(){
		for(int i = 0; i < letterStruct.Length; i++){
			letterStruct[i].cube.renderer.material.color = originalColor;
		}
	}
	
	public override void DoExitLogic(bool needReset){
		windowQuizBetuKereso.Hide();
		
		ActivateAllCubes();
		
		// The cube set for index 0 is left active, matching DoEnterLogic, which uses that index
		// for the menu camera.
		if(gameDataManager.gameDataIndex != 0){
			cubeObjectsParent[gameDataManager.gameDataIndex].SetActive(false);
		}
		base.DoExitLogic(needReset);
	}
		
	public override void DoContinueLogic(){
		base.DoContinueLogic();
	}
	
	public override void DoGetCurrentQuestion(){
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion(){
		base.DoStartCurrentQuestion();
	}
	
	public override void Awake(){
		base.Awake();
		
		// The click handler is created here, so Update depends on Awake having run first.
		commonClickHandler = new CommonClickHandler(10, 0.025f);
		AwakeEditor();
	}
	
	public override void Start(){
		base.Start();
	}
	
	public override void Update(){
		base.Update();
		if(isActive){
			commonClickHandler.Update();
			
			kCameraControl activeCamera = k.cameraManager.GetCurrentCamera();
			
			RaycastHit hit = new RaycastHit();
			// The hit array is rebuilt every frame and holds at most one hit, the nearest collider
			// on the camera's culling mask.
			hits = new RaycastHit[0];
			
			if(Physics.Raycast(activeCamera.camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, activeCamera.camera.cullingMask)){
				System.Array.Resize(ref hits, hits.Length + 1);
				hits[hits.Length - 1] = hit;
				// A new UpdateClick coroutine starts on every frame with a hit; only the
				// isClickable check keeps them from acting together.
				StartCoroutine(UpdateClick());
			}
			// Clears the click state after this frame's coroutine has read it synchronously up to
			// its first yield.
			commonClickHandler.Reset();
		}
	}
	
	public virtual IEnumerator UpdateClick(){
	
		float minDistance = Mathf.Infinity;
		
		for(int i = 0; i < hits.Length; i++){
			
			RaycastHit hit = hits[i];

			int sameSoundCubeIndex = -1;
			int anotherSoundCubeIndex = -1;
			
			if(colorLerpProgress >= 1f){
				colorLerpProgress = 0;
			}
			
			for(int j = 0; j < letterStruct.Length; j++){
				// Only hits on a letter cube count, and only once the window has drawn its random
				// sound list.
				if(hit.collider.gameObject == letterStruct[j].cube && windowQuizBetuKereso.randomCharacterSounds.Length > 0){
					if(letterStruct[j].sound == windowQuizBetuKereso.randomCharacterSounds[questionIndex]){
						sameSoundCubeIndex = j;
					}
					else{
						anotherSoundCubeIndex = j;
					}
					break;
				}
			}
			
			// Runs only when this frame registered a left click and no earlier click is still
			// being handled.
			if(commonClickHandler.leftButton.click && isClickable){//tap
					
					isClickable = false;
					if(sameSoundCubeIndex != -1){
						Renderer highlightedCube = letterStruct[sameSoundCubeIndex].cube.renderer;
						if(highlightedCube.material.color != highlightColor){
							// The loop completes inside one frame; Color.Lerp clamps t, so the
							// last step lands exactly on highlightColor.
							while(colorLerpProgress < 1f)
							{
								colorLerpProgress += Time.deltaTime * selectionSpeed;
								highlightedCube.material.color = Color.Lerp(highlightedCube.material.color, highlightColor, colorLerpProgress);
							}
							
							yield return new WaitForSeconds(1f);
							
							// The solved letter is removed before the next question is scheduled.
							letterStruct[sameSoundCubeIndex].cube.SetActive(false);
							letterStruct[sameSoundCubeIndex].sound.SetActive(false);
							StartCoroutine(BetuKeresoStartNextCharacterGame());
						}
						
					}
					else if(anotherSoundCubeIndex != -1){
						Renderer selectedCube = letterStruct[anotherSoundCubeIndex].cube.renderer;
						// A wrong pick flashes selectionColor for one second, then fades back to
						// originalColor and re-enables clicking.
						if(selectedCube.material.color != selectionColor){
							
							while(colorLerpProgress < 1f){
								colorLerpProgress += Time.deltaTime * selectionSpeed;
								selectedCube.material.color = Color.Lerp(selectedCube.material.color, selectionColor, colorLerpProgress);
							}
							
							yield return new WaitForSeconds(1f);
							
							colorLerpProgress = 0;
							while(colorLerpProgress < 1f){
								colorLerpProgress += Time.deltaTime * selectionSpeed;
								selectedCube.material.color = Color.Lerp(selectedCube.material.color, originalColor, colorLerpProgress);
							}
							
							isClickable = true;
						}
					}
					else{
						// Clicks on objects that are not letter cubes release the click lock
						// immediately.
						isClickable = true;
					}
				
			}
		}
	}
	
	public override void ResetLogic(){
		base.ResetLogic();
	}
	
	public override void ResetData(){
		base.ResetData();
	}
	
	public override void ResetWindows(){
		base.ResetWindows();
	}
	
	/// <summary>
	/// Rebuilds the letter table from the reloaded game data after leaving the current round, then
	/// requests questions again.
	/// </summary>
	public virtual void OnLanguageChanged(){
		DoExitLogic(true);
		originalColor = letterStruct[0].cube.renderer.material.color;
		SettingUp();
		ActivateAllCubes();
		windowQuizBetuKereso.AwakeEditor();
		DoGetQuestions();
	}
	
	public override void Main(){}
	
}
