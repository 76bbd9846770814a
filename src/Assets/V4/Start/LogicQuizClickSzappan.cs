/*
 * Runs a click-to-answer quiz step in which the player picks objects in the scene and each pick is
 * judged against `rightClickObjects`. On a left click, `Update` casts a ray from the current
 * camera and maps the nearest hit collider to a click object. It then judges that object either as
 * a single answer or level by level through a queue. `FlashObject` records flashing objects in
 * `flashingIndexes` and tints their materials, `Update` pulses their alpha every frame, and
 * `ResetObjects` hides them, restores their colors and clears the list. Click-object renderers are
 * hidden in `Awake` and become visible only while flashing.
 */
using System;
using UnityEngine;

[Serializable]
public class LogicQuizClickSzappan : LogicQuizClick
{
	/// <summary>
	/// Entry j lists the materials to tint for `clickObjects[j]`, so this array must be at least as
	/// long as `clickObjects`.
	/// </summary>
	public LogicQuizClickMaterials[] clickObjectsMaterials;
	
	public LogicQuizClickSzappan() {
		clickObjectsMaterials = new LogicQuizClickMaterials[0];
	}
	
	public override void DoEnterLogic(bool needReset) {
		base.DoEnterLogic(needReset); 
	}
	
	public override void DoExitLogic(bool needReset) {
		base.DoExitLogic(needReset); 
	}
	
	public override void DoContinueLogic() {
		base.DoContinueLogic(); 
	}
	
	public override void DoGetCurrentQuestion() {
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion() {
		base.DoStartCurrentQuestion();
	}
	
	public override void FlashRight(LogicQuizClickObjectData[] rightClickObjects) {
		for (int i = 0; i < flashingIndexes.Length; i++) {
			clickObjects[flashingIndexes[i]].@object.renderer.enabled = true;
		}
		for (int i = 0; i < rightClickObjects.Length; i++) {
			if (rightClickObjects[i].click != null) FlashObject(rightClickObjects[i], rightColor, GetClickObjectIndexByCollider(rightClickObjects[i].click));
		}
	}
	
	public override void FlashObject(LogicQuizClickObjectData clickObject, Color color, int clickObjectIndex) {
		clickObject.flashObjectColor = color;
		// No duplicate check is made, so an index already present is appended again and is
		// processed once per copy afterwards.
		flashingIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), flashingIndexes, new int[] { clickObjectIndex} );
		int i;
		int j;
		int k;
		for (i = 0; i < flashingIndexes.Length; i++) {
			clickObjects[flashingIndexes[i]].@object.renderer.enabled = true;
		}
		for (j = 0; j < clickObjects.Length; j++) {
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(clickObjects[j], clickObject)) {
				for (i = 0; i < clickObjectsMaterials[j].materials.Length; i++) {
					if (clickObjectsMaterials[j].materials[i] != null) {
						for (k = 0; k < clickObjects[j].@object.renderer.materials.Length; k++) {
							// Unity names per-renderer material copies as the material's name plus
							// " (Instance)", so a material "Red" matches "Red (Instance)".
							if (clickObjects[j].@object.renderer.materials[k].name == Boo.Lang.Runtime.RuntimeServices.op_Addition(clickObjectsMaterials[j].materials[i].name, " (Instance)")) {
								clickObjects[j].@object.renderer.materials[k].color = color;
							}
						}
					}
				}
			}
		}
	}
	
	public override void ResetObjects () {
		int i;
		int j;
		for (i = 0; i < flashingIndexes.Length; i++) {
			clickObjects[flashingIndexes[i]].@object.renderer.enabled = false;
		}
		for (i = 0; i < clickObjects.Length; i++) {
			// `originalObjectColors` is indexed in parallel with `objects`, one saved color per
			// sub-object renderer.
			if (clickObjects[i] != null && clickObjects[i].@object != null) {
				for (j = 0; j < clickObjects[i].objects.Length; j++) {
					SetMaterialColor(clickObjects[i].objects[j].renderer, clickObjects[i].originalObjectColors[j]);
				}
			}
		}
		SetCollidersEnabled(true);
		// An empty list stops the pulsing loop in `Update`.
		flashingIndexes = new int[] { };
	}
	
	public override void Awake() {
		base.Awake();
		int i;
		for (i = 0; i < clickObjects.Length; i++) {
			// Click objects stay invisible until flashed.
			clickObjects[i].@object.renderer.enabled = false;
		}
	}
	
	public override void Start() {
		base.Start(); 
	}
	
	public override void Update() {
		// In edit mode only reference creation runs, and the flag is cleared so it happens once
		// per request.
		if (Application.isPlaying) {
			base.Update();
			int i;
			int j;
			int m;
			int l;
			if (isActive) {
				commonClickHandler.Update();
				if (commonClickHandler.leftButton.click) {
					kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
					RaycastHit[] hits = null;
					
					hits = Physics.RaycastAll(currentCamera.camera.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, currentCamera.camera.cullingMask);
					float distance = Mathf.Infinity;
					// `RaycastAll` returns hits in no set order, so the loop keeps the closest
					// one; -1 means nothing was hit.
					int hitIndex = -1;
					for (i = 0; i < hits.Length; i++) {
						RaycastHit hit = hits[i];
						if (hit.collider != null) {
							if (hit.distance < distance) {
								distance = hit.distance;
								hitIndex = i;
							}
						}
					}
					if (hitIndex > -1 && rightClickObjects.Length > 0) {
						int clickObjectIndex = GetClickObjectIndexByCollider(hits[hitIndex].collider);
						if (clickObjectIndex > -1) {
							LogicQuizClickObjectData lastClickedObject = clickObjects[clickObjectIndex];
							// In queue mode, each `queueIndexes` entry is one level of
							// click-object indexes, and the first non-empty level is the one being
							// answered.
							if (rightClickObjects.Length == 1 && rightClickObjects[0].queue) {
								LogicQuizClickObjectData queue = rightClickObjects[0];
								int level = 0;
								for (i = 0; i < queue.queueIndexes.Length; i++) {
									if (queue.queueIndexes[i].list.Length > 0) {
										level = i;
										LogicQuizClickObjectData[] levelData = new LogicQuizClickObjectData[]{ };
										for (j = 0; j < queue.queueIndexes[level].list.Length; j++) {
											levelData = (LogicQuizClickObjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), levelData, new LogicQuizClickObjectData[]{ clickObjects[queue.queueIndexes[level].list[j]] });
										}
										if (IsClickObjectInArray(lastClickedObject, levelData)) {
											// On the last level the answer is complete. On an
											// earlier level that level is flashed, its colliders
											// are disabled and its list is emptied, so the next
											// click lands on the next level. For example, with
											// levels [2] and [5,6], clicking 2 empties level 0,
											// and clicking 5 next finishes.
											if (i == queue.queueIndexes.Length - 1) {
												for (j = 0; j < levelData.Length; j++) {
													FlashObject(levelData[j], rightColor, GetClickObjectIndexByCollider(levelData[j].click));
												}
												DoRight();
												SetCollidersEnabled(false);
											} else {
												for (j = 0; j < levelData.Length; j++) {
													FlashObject(levelData[j], rightColor, GetClickObjectIndexByCollider(levelData[j].click));
													levelData[j].click.enabled = false;
												}
												queue.queueIndexes[level].list = new int[]{ };
											}
										} else {
											// On a wrong click, the expected objects flash in the
											// right color and the clicked one in the wrong color.
											for (j = 0; j < levelData.Length; j++) {
												FlashObject(levelData[j], rightColor, GetClickObjectIndexByCollider(levelData[j].click));
											}
											FlashObject(lastClickedObject, wrongColor, clickObjectIndex);
											DoWrong();
											SetCollidersEnabled(false);
										}
										break;
									}
								}
								// Builds the 1-based levels reached so far, so level 1 gives [1,
								// 2].
								int[] queueLevel = new int[]{ };
								for (i = 0; i <= level; i++) {
									queueLevel = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), queueLevel, new int[]{ i + 1 });
								}
								windowQuiz.SetQuestion(GetQuestion(allNodes, currentNode, true, queueLevel));
							} else {
								if (IsClickObjectInArray(lastClickedObject, rightClickObjects)) {
									DoRight(rightClickObjects);
								} else {
									DoWrong(rightClickObjects, lastClickedObject);
									// After a wrong answer, the view moves to the first right
									// object's camera once `cameraSwitchDelay` has passed.
									if (rightClickObjects[0] != null && rightClickObjects[0].camera != null) StartCoroutine_Auto(DoSwitchCamera(rightClickObjects[0].camera.name, cameraSwitchDelay));
								}
								windowQuiz.SetQuestion(GetQuestion(allNodes, currentNode, true));
								SetCollidersEnabled(false);
							}
						}
					}
				}
				// Clears the click state each frame so a single press is handled only once.
				commonClickHandler.Reset();
				for (i = 0; i < flashingIndexes.Length; i++) {
					// The value ranges from 0.1 to 0.9, so a colour with alpha 1 pulses between
					// 0.925 and 0.325 alpha.
					float lerp = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
					for (j = 0; j < clickObjectsMaterials[flashingIndexes[i]].materials.Length; j++) {
						Color c = clickObjects[flashingIndexes[i]].flashObjectColor;
						for (l = 0; l < clickObjectsMaterials[flashingIndexes[i]].materials.Length; l++) {
							if (clickObjectsMaterials[flashingIndexes[i]].materials[l] != null)
							for (m = 0; m < clickObjects[flashingIndexes[i]].@object.renderer.materials.Length; m++) {
								if (clickObjects[flashingIndexes[i]].@object.renderer.materials[m].name == Boo.Lang.Runtime.RuntimeServices.op_Addition(clickObjectsMaterials[flashingIndexes[i]].materials[l].name, " (Instance)")) {
									clickObjects[flashingIndexes[i]].@object.renderer.materials[m].color = Color.Lerp(c, new Color(c.r, c.g, c.b, 0.25f), lerp);
								}
							}
						}
					}
				}
			}
		} else if (edit.createReferences) {
			CreateReferences();
			edit.createReferences = false;
		}
	}
	
	public override void ResetLogic() {
		base.ResetLogic();
	}
	
	public override void ResetData() {
		base.ResetData(); 
	}
	
	public override void ResetWindows() {
		base.ResetWindows(); 
	}
	
	public override void ResetWindowQuiz() {
		base.ResetWindowQuiz(); 
	}
}
