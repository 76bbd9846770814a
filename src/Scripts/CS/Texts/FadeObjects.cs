/*
 * Switches between named views by fading out items the new view does not show, then swapping the
 * scene camera's culling mask and an optional change animation, then fading the new view's item
 * groups to their colors. A caller only sets state, directly or by name through FadeView; Update
 * detects the change against lastState and builds the new view's show, hide and alpha lists. The
 * fade runs from fadeStartTime to fadeEndTime, with the first fadeOffTimeScale share of fadeTime
 * for fading out and the rest for fading in. In the editor, Start applies the current view to
 * shared materials and Update rebuilds each group's display name. In play mode it also turns text
 * manager groups on or off every frame from kGlobals.texts.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class FadeObjects : MonoBehaviour
{
	public Camera sceneCamera;
	/// <summary>
	/// Index into views; play-mode Update clamps it to 0..views.Length-1.
	/// </summary>
	public int state = 0;
	public float fadeTime = 0.5f;
	/// <summary>
	/// Share of fadeTime used for fading out; e.g. fadeTime 0.5 and 0.25 give 0.125 s of fade-out
	/// and 0.375 s of fade-in.
	/// </summary>
	public float fadeOffTimeScale = 0.25f;
	
	public FadeViewData[] views = new FadeViewData[0];
	
	/// <summary>
	/// Zero in both fade times means no fade is running.
	/// </summary>
	private float fadeStartTime = 0;
	private float fadeEndTime = 0;
	/// <summary>
	/// -1 makes the first play-mode Update treat the current state as a new view.
	/// </summary>
	private int lastState = -1;
	/// <summary>
	/// Set once the mid-fade switch of camera mask, hiding and change animation has run for the
	/// current change.
	/// </summary>
	private bool viewSwitched = false;
	/// <summary>
	/// Last change animation played; a later view without one reuses it in reverse.
	/// </summary>
	private Animation currentChangeAnim;
	private float currentChangeAnimSpeed;

	
	public virtual void  OnCameraChange(object[] @params)
	{
		// Expects the camera name as the second array element; a match reapplies the current
		// view's layer mask.
		if(object.Equals(@params[1], (sceneCamera).name))
		{
			sceneCamera.cullingMask = (int) views[state].cameraLayerMask;
		}
	}
	
	public virtual void  Start()
	{
		int i = 0;
		fadeOffTimeScale = Mathf.Clamp(fadeOffTimeScale, 0, 1);
		if(!Application.isPlaying)
		{
			// Makes views.Length+1 passes, skips state, and uses the extra last pass for state
			// itself, so the current view is applied after all others hid their items. Example: 3
			// views and state 1 handle views 0, 2, then 1.
			for(int jj = 0; jj < views.Length+1; jj++)
			{
				int nonStateLookAt = 0;
				if(jj == state)
				{
					continue;
				}
				if(jj >= views.Length)
				{
					nonStateLookAt = state;
				}
				else
				{
					nonStateLookAt = jj;
				}
				
				for(int ii = 0; ii < views[nonStateLookAt].objects.Length; ii++)
				{
					i = 0;
					while(i < views[nonStateLookAt].objects[ii].items.Length)
					{
						// A current-view item whose group alpha is above 0 is shown and its shared
						// materials take the group color, or only its alpha when setRGB is off;
						// alpha 0 hides it.
						if(state == nonStateLookAt)
						{
							if(views[nonStateLookAt].objects[ii].color.a > 0)
							{
								views[nonStateLookAt].objects[ii].items[i].renderer.enabled = true;
								for(int j = 0; j < views[nonStateLookAt].objects[ii].items[i].renderer.sharedMaterials.Length; j++)
								{
									if(views[nonStateLookAt].objects[ii].setRGB)
									{
										views[nonStateLookAt].objects[ii].items[i].renderer.sharedMaterials[j].color = views[nonStateLookAt].objects[ii].color;
									}
									else
									{
										float _a = views[nonStateLookAt].objects[ii].color.a;
										Color _c = views[nonStateLookAt].objects[ii].items[i].renderer.sharedMaterials[j].color;
										
										_c.a = _a;
										
										views[nonStateLookAt].objects[ii].items[i].renderer.sharedMaterials[j].color = _c;
									}
								}
							}
							else
							{
								views[nonStateLookAt].objects[ii].items[i].renderer.enabled = false;
							}
						}
						else
						{
							// Items of other views are hidden; an item shared with the current
							// view is shown again in the final pass.
							views[nonStateLookAt].objects[ii].items[i].renderer.enabled = false;
						}
						i++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Linear scan using Unity object equality.
	/// </summary>
	public virtual bool  GameObjectInArray(GameObject go, GameObject[] array)
	{
		for(int i = 0; i < array.Length; i++)
		{
			if(array[i] == go)
			{
				return  true;
			}
		}
		return  false;
	}
	
	public virtual void  Update()
	{
		int i = 0;
        	//Run in editor to get the items into their materials
		if(!Application.isPlaying)
		{
			for(int ii = 0; ii < views.Length; ii++)
			{
				// When a change animation is first assigned while speed is 0 and none was
				// remembered, speed defaults to 1 and the animation is remembered.
				if(views[ii].changeAnim.lastAnimation != views[ii].changeAnim.animation)
				{
					if(views[ii].changeAnim.speed == 0 && views[ii].changeAnim.lastAnimation == null)
					{
						views[ii].changeAnim.speed = 1;
						views[ii].changeAnim.lastAnimation = views[ii].changeAnim.animation;
					}
				}
				for(int j = 0; j < views[ii].objects.Length; j++)
				{
					// Example: setRGB with color (1, 0.5, 0.333, 1) and items A and B gives "(1,
					// 0.5, 0.33, 1) - A, B".
					views[ii].objects[j].name = string.Empty;
					if(views[ii].objects[j].setRGB)
					{
						views[ii].objects[j].name += "(" + (Mathf.Round(views[ii].objects[j].color.r * 100) / 100) + ", " + (Mathf.Round(views[ii].objects[j].color.g * 100) / 100) + ", " + (Mathf.Round(views[ii].objects[j].color.b * 100) / 100) + ", " + (Mathf.Round(views[ii].objects[j].color.a * 100) / 100) + ") - ";
					}
					else
					{
						views[ii].objects[j].name += "(-, -, -," + (Mathf.Round(views[ii].objects[j].color.a * 100) / 100) + ") - ";
					}
					
					for(i = 0; i < views[ii].objects[j].items.Length; i++)
					{
						views[ii].objects[j].name += views[ii].objects[j].items[i].name;
						if(i < views[ii].objects[j].items.Length-1)
						{
							views[ii].objects[j].name += ", ";
						}
					}

				}
			}
		}
		else
		{
			if(state < 0)
			{
				state = 0;
			}
			if(state >= views.Length)
			{
				state = views.Length-1;
			}
			if(lastState != state)
			{
				views[state].itemsToShow = new GameObject[0];
				views[state].itemsToHide = new GameObject[0];
				views[state].itemsAlpha = new float[0];
				if(views[state].itemsToShow.Length == 0)
				{
					for(int j = 0; j < views[state].objects.Length; j++)
					{
						for(i = 0; i < views[state].objects[j].items.Length; i++)
						{
							// Items of groups with alpha above 0 go to itemsToShow; the rest go to
							// itemsToHide, with their current material alpha kept at the same
							// index in itemsAlpha as the fade-out start.
							if(views[state].objects[j].color.a > 0)
							{
								views[state].itemsToShow = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), views[state].itemsToShow, new GameObject[]{views[state].objects[j].items[i]});
							}
							else
							{
								views[state].itemsToHide = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), views[state].itemsToHide, new GameObject[]{views[state].objects[j].items[i]});
								views[state].itemsAlpha = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), views[state].itemsAlpha, new float[]{views[state].objects[j].items[i].renderer.material.color.a});
							}
						}
					}
				}
				
				// Records every item's current material color as its fade-in start color, and adds
				// items of other views found in neither list to itemsToHide, so an item shared
				// with the new view keeps the new view's treatment.
				for(int viewsHelp = 0; viewsHelp < views.Length; viewsHelp++)
				{
					for(int j = 0; j < views[viewsHelp].objects.Length; j++)
					{
						views[viewsHelp].objects[j].originalColors = new Color[views[viewsHelp].objects[j].items.Length];
						for(i = 0; i < views[viewsHelp].objects[j].items.Length; i++)
						{
							views[viewsHelp].objects[j].originalColors[i] = views[viewsHelp].objects[j].items[i].renderer.material.color;
							if(viewsHelp != state)
							{
								if(!GameObjectInArray(views[viewsHelp].objects[j].items[i], views[state].itemsToHide))
								{
									if(!GameObjectInArray(views[viewsHelp].objects[j].items[i], views[state].itemsToShow))
									{
										views[state].itemsToHide = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), views[state].itemsToHide, new GameObject[]{views[viewsHelp].objects[j].items[i]});
										views[state].itemsAlpha = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), views[state].itemsAlpha, new float[]{views[viewsHelp].objects[j].items[i].renderer.material.color.a});
									}
								}
							}
						}
					}
				}
				
				for(int j = 0; j < views[state].objects.Length; j++)
				{
					for(i = 0; i < views[state].objects[j].items.Length; i++)
					{
						// Disabled items of the new view are enabled with material alpha set to 0.
						if(!views[state].objects[j].items[i].renderer.enabled)
						{
							views[state].objects[j].items[i].renderer.material.color = new Color(views[state].objects[j].items[i].renderer.material.color.r, views[state].objects[j].items[i].renderer.material.color.g, views[state].objects[j].items[i].renderer.material.color.b, 0);
							views[state].objects[j].items[i].renderer.enabled = true;
						}
					}
				}
				viewSwitched = false;
				print(views[state].name);
				// The tiny offset keeps fadeStartTime non-zero even when Time.time is 0, since
				// zero means no fade.
				fadeStartTime = Time.time + 0.00001f;
				fadeEndTime = Time.time + fadeTime;
				// With no fade-out share, hidden items go off at once, and the fade-out branch
				// below is never entered.
				if(fadeOffTimeScale == 0)
				{
					for(int j = 0; j < views[state].itemsToHide.Length; j++)
					{
						views[state].itemsToHide[j].renderer.enabled = false;
					}
				}
				lastState = state;
			}
			if(Time.time >= fadeStartTime && fadeStartTime != 0 && fadeEndTime != 0)
			{
				float newPerc = 0;
				// The fade-out phase covers the first fadeTime*fadeOffTimeScale seconds after
				// fadeStartTime.
				if(Time.time < fadeEndTime - ((fadeTime) * (1 - fadeOffTimeScale)))
				{
					//Fade items off
					newPerc = (Time.time - fadeStartTime) / ((fadeTime) * (fadeOffTimeScale));
					for(int j = 0; j < views[state].itemsToHide.Length; j++)
					{
						for(i = 0; i < views[state].itemsToHide[j].renderer.materials.Length; i++)
						{
							// Doubling newPerc brings hidden items to alpha 0 halfway through the
							// fade-out window, and Lerp clamps after that. Example: 0.125 s window
							// and alpha 0.8 at 0.03 s give newPerc 0.24 and alpha about 0.42.
							float _a = Mathf.Lerp((float) views[state].itemsAlpha[j], 0, newPerc * 2);
							Color _c = views[state].itemsToHide[j].renderer.materials[i].color;
							
							_c.a = _a;
							
							views[state].itemsToHide[j].renderer.materials[i].color = _c;
						}
					}
				}
				else
				{
					if(Time.time < fadeEndTime)
					{
						// Runs once, on the first fade-in frame of this change.
						if(!viewSwitched)
						{
							sceneCamera.cullingMask = (int) views[state].cameraLayerMask;
							for(int j = 0; j < views[state].itemsToHide.Length; j++)
							{
								for(i = 0; i < views[state].itemsToHide[j].renderer.materials.Length; i++)
								{
									views[state].itemsToHide[j].renderer.enabled = false;
								}
							}
							if(views[state].changeAnim.animation && views[state].changeAnim.clip)
							{
								views[state].changeAnim.animation.clip = views[state].changeAnim.clip;
							}
							// A view without its own change animation takes over the previous one
							// at negative speed so it plays backward, and keeps it in this view's
							// data.
							if(!views[state].changeAnim.animation && currentChangeAnim)
							{
								views[state].changeAnim.animation = currentChangeAnim;
								views[state].changeAnim.speed = -1 * Mathf.Abs(currentChangeAnimSpeed);
                                views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].speed = 2;
							}
							if(views[state].changeAnim.animation)
							{
								currentChangeAnim = views[state].changeAnim.animation;
								currentChangeAnimSpeed = views[state].changeAnim.speed;
								views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].speed = 1;
								views[state].changeAnim.animation.wrapMode = WrapMode.ClampForever;
                                // Forward play clamps time to the clip start and reverse play
                                // clamps it to the clip length before Play; ClampForever then
                                // holds the last frame.
                                if (views[state].changeAnim.speed >= 0)
                                {
                                    if (views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].time < 0)
                                    {
                                        views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].time = 0;
                                    }
                                }
                                else
                                {
                                    if (views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].time > views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].length)
                                    {
                                        views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].time = views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].length;
                                    }
                                }
								views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].speed = views[state].changeAnim.speed;
								views[state].changeAnim.animation.Play();
							}
							viewSwitched = true;
						}
						//Fade items on
						newPerc = (Time.time - fadeStartTime - ((fadeTime) * (fadeOffTimeScale))) / ((fadeTime) * (1 - (fadeOffTimeScale)));
						for(int j = 0; j < views[state].objects.Length; j++)
						{
							for(i = 0; i < views[state].objects[j].items.Length; i++)
							{
								for(int jj = 0; jj < views[state].objects[j].items[i].renderer.materials.Length; jj++)
								{
									if(views[state].objects[j].setRGB)
									{
										// Blends from each item's recorded color to the group
										// color, or only its alpha when setRGB is off.
										views[state].objects[j].items[i].renderer.materials[jj].color = Color.Lerp((Color) views[state].objects[j].originalColors[i], views[state].objects[j].color, newPerc);
									}
									else
									{
										float _a = Mathf.Lerp((float) views[state].objects[j].originalColors[i].a, views[state].objects[j].color.a, newPerc);
										Color _c = views[state].objects[j].items[i].renderer.materials[jj].color;
										
										_c.a = _a;
										
										views[state].objects[j].items[i].renderer.materials[jj].color = _c;
									}
								}
							}
						}
					}
					else
					{
						// Once fadeEndTime passes, hidden items are disabled and both times are
						// zeroed, which ends the fade.
						for(int j = 0; j < views[state].itemsToHide.Length; j++)
						{
							views[state].itemsToHide[j].renderer.enabled = false;
						}
						fadeStartTime = 0;
						fadeEndTime = 0;
					}
				}
			}
			// Checked every play-mode frame, not only on view changes.
			if(kGlobals.texts)
			{
				ActivateTexts();
			}
			else
			{
				DeactivateTexts();
			}
		}
	}
	
	public virtual void  ActivateTexts()
	{
		k.textManager.ActivateText2Ds();
		k.textManager.ActivateLines();
		k.textManager.ActivateText3Ds();
		k.textManager.ActivateObjects();
	}
	
	public virtual void  DeactivateTexts()
	{
		k.textManager.DeactivateText2Ds();
		k.textManager.DeactivateLines();
		k.textManager.DeactivateText3Ds();
		k.textManager.DeactivateObjects();
	}
	
	public virtual void  FadeView(object[] @params)
	{
		// Expects the view name as the first array element.
		FadeView((@params[0]) as string);
	}
	
	public virtual void  FadeView(string _name)
	{
		// The first view with that name wins; no match leaves state unchanged, and Update starts
		// the fade on its next frame.
		for(int i = 0; i < views.Length; i++)
		{
			if(views[i].name == _name)
			{
				state = i;
				break;
			}
		}
	}
	
	public virtual void  Main()
	{
	}
	
}
