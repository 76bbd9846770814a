/*
 * Copies position, scale, rotation, renderer visibility and alpha, and animation time from chosen
 * source objects onto this object or its parent. This runs in LateUpdate in play mode, and in the
 * editor only on the pass after updateSettingsInEditor is ticked. Each Follow*Class holds the
 * inspector settings for one channel, and a channel is skipped when its source object is unset.
 * Position and rotation either snap or ease with a Lerp factor of deltaTime times dampening.
 * Channels run in the order position, scale, rotation, renderer, animation, and the editor flag is
 * cleared at the end.
 */
using System;
using UnityEngine;

	[Serializable]
	public class FollowObjectPositionClass
	{
		/// <summary>
		/// Source whose world position plus offset is followed; null turns position following off.
		/// </summary>
		public GameObject @object;
		public Vector3 offset;
		public bool moveX;
		public bool moveY;
		public bool moveZ;
		public bool local;
		/// <summary>
		/// Zero snaps every frame; a positive value times Time.deltaTime is the Lerp factor, e.g. 5
		/// at 60 fps closes about 8% of the remaining gap per frame.
		/// </summary>
		public float dampening = 0;
		/// <summary>
		/// One-shot: LateUpdate reparents this object under the source, puts it at offset locally,
		/// then clears the flag.
		/// </summary>
		public bool followAsChild = false;
		

	/// <summary>
	/// All axes follow by default; offset and dampening stay zero.
	/// </summary>
	public FollowObjectPositionClass()
	{
		this.moveX = true;
		this.moveY = true;
		this.moveZ = true;
		
	}

	}

	[Serializable]
	public class FollowObjectRendererClass
	{
		public MeshRenderer @object;
		/// <summary>
		/// followEnabled mirrors the source renderer's enabled flag, and followMaterialColorAlpha
		/// copies only its material alpha.
		/// </summary>
		public bool followEnabled = false;
		public bool followMaterialColorAlpha = false;
		

	}

	[Serializable]
	public class FollowObjectRotationClass
	{
		public GameObject @object;
		public Vector3 offset;
		public bool rotateX;
		public bool rotateY;
		public bool rotateZ;
		/// <summary>
		/// Each inverse flag negates the source angle plus offset on that axis.
		/// </summary>
		public bool inverseX;
		public bool inverseY;
		public bool inverseZ;
		public bool local;
		public float dampening = 0;
		

	public FollowObjectRotationClass()
	{
		this.rotateX = true;
		this.rotateY = true;
		this.rotateZ = true;
		
	}

	}

	[Serializable]
	public class FollowObjectScaleClass
	{
		public GameObject @object;
		public Vector3 offset;
		public bool scaleX;
		public bool scaleY;
		public bool scaleZ;
		/// <summary>
		/// A scaled axis becomes the source localScale times multiplier plus offset, so the
		/// defaults of 1 copy the source unchanged.
		/// </summary>
		public float multiplierX;
		public float multiplierY;
		public float multiplierZ;

	public FollowObjectScaleClass()
	{
		this.scaleX = true;
		this.scaleY = true;
		this.scaleZ = true;
		this.multiplierX = 1;
		this.multiplierY = 1;
		this.multiplierZ = 1;
		
	}

	}

	[Serializable]
	public class FollowObjectAnimation
	{	
		public Animation @object;
		public AnimationClip clip;
		/// <summary>
		/// Seconds added to the source clip's time before it is wrapped into the clip length.
		/// </summary>
		public float offset = 0;


}

[ExecuteInEditMode]
[Serializable]
public class FollowObject : MonoBehaviour
{
	public bool updateSettingsInEditor = false;
	
	/// <summary>
	/// When set, position and rotation are written to transform.parent instead of this transform,
	/// so this object then needs a parent.
	/// </summary>
	public bool moveParent = false;
	
	public FollowObjectPositionClass setPosition = new FollowObjectPositionClass();
	public FollowObjectRotationClass setRotation = new FollowObjectRotationClass();
	public FollowObjectScaleClass setScale = new FollowObjectScaleClass();
	public FollowObjectRendererClass setRenderer = new FollowObjectRendererClass();
	
	public FollowObjectAnimation setAnimation = new FollowObjectAnimation();
	
	private Vector3 targetPosition;
	private Vector3 desiredPosition;
	private Vector3 thisEulerAngles;
	private Quaternion desiredRotation;
	
	private AnimationClip usedClip;
	private float followTime;
	
	private kCameraOrbit[] allCameraOrbits = new kCameraOrbit[0];

	
	public virtual void Start()
	{
	}
	
	public virtual void  LateUpdate()
	{
		// With ExecuteInEditMode, edit-mode calls get past this check only while
		// updateSettingsInEditor is ticked.
		if(Application.isPlaying || updateSettingsInEditor)
		{
			if(setPosition.@object)
			{
				if(setPosition.followAsChild)
				{
					// After the flag is cleared, later frames take the normal follow branch below
					// and track the source by position.
					if(transform.parent != setPosition.@object.transform)
					{
						transform.parent = setPosition.@object.transform;
						transform.localPosition = setPosition.offset;
						setPosition.followAsChild = false;
					}
				}
				else
				{
					// The target is always the source's world position plus offset, even in the
					// local branches, where it is written into localPosition.
					desiredPosition = setPosition.@object.transform.position + setPosition.offset;
					if(moveParent)
					{
						if(setPosition.local)
						{
							// Starting from the current value keeps axes whose move flag is off;
							// e.g. moveY off, desired (3,7,1) and current (0,2,0) give (3,2,1).
							targetPosition = transform.parent.localPosition;
							if(setPosition.moveX)
							{
								targetPosition.x = desiredPosition.x;
							}
							if(setPosition.moveY)
							{
								targetPosition.y = desiredPosition.y;
							}
							if(setPosition.moveZ)
							{
								targetPosition.z = desiredPosition.z;
							}
							if(setPosition.dampening > 0)
							{
								// Lerp clamps its factor to 1, so a large dampening or a long
								// frame snaps to the target.
								transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, targetPosition, Time.deltaTime * setPosition.dampening);
							}
							else
							{
								transform.parent.localPosition = targetPosition;
							}
						}
						else
						{
							targetPosition = transform.parent.position;
							if(setPosition.moveX)
							{
								targetPosition.x = desiredPosition.x;
							}
							if(setPosition.moveY)
							{
								targetPosition.y = desiredPosition.y;
							}
							if(setPosition.moveZ)
							{
								targetPosition.z = desiredPosition.z;
							}
							if(setPosition.dampening > 0)
							{
								transform.parent.position = Vector3.Lerp(transform.parent.position, targetPosition, Time.deltaTime * setPosition.dampening);
							}
							else
							{
								transform.parent.position = targetPosition;
							}
						}
					}
					else
					{
						if(setPosition.local)
						{
							targetPosition = transform.localPosition;
							if(setPosition.moveX)
							{
								targetPosition.x = desiredPosition.x;
							}
							if(setPosition.moveY)
							{
								targetPosition.y = desiredPosition.y;
							}
							if(setPosition.moveZ)
							{
								targetPosition.z = desiredPosition.z;
							}
							if(setPosition.dampening > 0)
							{
								transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * setPosition.dampening);
							}
							else
							{
								transform.localPosition = targetPosition;
							}
						}
						else
						{
							targetPosition = transform.position;
							if(setPosition.moveX)
							{
								targetPosition.x = desiredPosition.x;
							}
							if(setPosition.moveY)
							{
								targetPosition.y = desiredPosition.y;
							}
							if(setPosition.moveZ)
							{
								targetPosition.z = desiredPosition.z;
							}
							if(setPosition.dampening > 0)
							{
								transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * setPosition.dampening);
							}
							else
							{
								transform.position = targetPosition;
							}
						}
					}
				}
			}
			if(setScale.@object)
			{
				if(setScale.scaleX)
				{
					// Example: source x scale 2, multiplier 0.5 and offset 0.1 give 1.1;
					// localScale is a struct copy, so it is changed and then assigned back.
					var temp8 = (setScale.@object.transform.localScale.x * setScale.multiplierX) + setScale.offset.x;
					var temp9 = transform.localScale;
					
					temp9.x = temp8;
					
					transform.localScale = temp9;
				}
				if(setScale.scaleY)
				{
					var temp10 = (setScale.@object.transform.localScale.y * setScale.multiplierY) + setScale.offset.y;
					var temp11 = transform.localScale;
					
					temp11.y = temp10;
					
					transform.localScale = temp11;
				}
				if(setScale.scaleZ)
				{
					var temp12 = (setScale.@object.transform.localScale.z * setScale.multiplierZ) + setScale.offset.z;
					var temp13 = transform.localScale;
					
					temp13.z = temp12;
					
					transform.localScale = temp13;
				}
			}
			if(setRotation.@object)
			{
				if(setRotation.rotateX)
				{
					// Reads the source's world Euler angles; an axis with rotate off takes only
					// its offset. Example: source y 30, offset 10 and inverseY give -40.
					thisEulerAngles.x = (setRotation.@object.transform.eulerAngles.x + setRotation.offset.x) * (setRotation.inverseX ? -1 : 1);
				}
				else
				{
					thisEulerAngles.x = setRotation.offset.x;
				}
				if(setRotation.rotateY)
				{
					thisEulerAngles.y = (setRotation.@object.transform.eulerAngles.y + setRotation.offset.y) * (setRotation.inverseY ? -1 : 1);
				}
				else
				{
					thisEulerAngles.y = setRotation.offset.y;
				}
				if(setRotation.rotateZ)
				{
					thisEulerAngles.z = (setRotation.@object.transform.eulerAngles.z + setRotation.offset.z) * (setRotation.inverseZ ? -1 : 1);
				}
				else
				{
					thisEulerAngles.z = setRotation.offset.z;
				}
				
				// The same composed rotation is the target whether it is applied in world or local
				// space below.
				desiredRotation = Quaternion.Euler(thisEulerAngles);
				if(moveParent)
				{
					if(setRotation.local)
					{
						if(setRotation.dampening > 0)
						{
							transform.parent.localRotation = Quaternion.Lerp(transform.parent.localRotation, desiredRotation, Time.deltaTime * setRotation.dampening);
						}
						else
						{
							transform.parent.localRotation = desiredRotation;
						}
					}
					else
					{
						if(setRotation.dampening > 0)
						{
							transform.parent.rotation = Quaternion.Lerp(transform.parent.rotation, desiredRotation, Time.deltaTime * setRotation.dampening);
						}
						else
						{
							transform.parent.rotation = desiredRotation;
						}
					}
				}
				else
				{
					if(setRotation.local)
					{
						if(setRotation.dampening > 0)
						{
							transform.localRotation = Quaternion.Lerp(transform.localRotation, desiredRotation, Time.deltaTime * setRotation.dampening);
						}
						else
						{
							transform.localRotation = desiredRotation;
						}
					}
					else
					{
						if(setRotation.dampening > 0)
						{
							transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * setRotation.dampening);
						}
						else
						{
							transform.rotation = desiredRotation;
						}
					}
				}
			}
			
			// renderer is this object's own Renderer; both it and the source must be present.
			if(renderer && setRenderer.@object)
			{
				if(setRenderer.followEnabled)
				{
					renderer.enabled = setRenderer.@object.enabled;
				}
				if(setRenderer.followMaterialColorAlpha)
				{
					// Play mode reads the source's material and the editor reads its
					// sharedMaterial, while this object's material is written in both cases.
					if(Application.isPlaying)
					{
						var temp76 = setRenderer.@object.material.color.a;
						var temp77 = renderer.material.color;
						
						temp77.a = temp76;
						
						renderer.material.color = temp77;
					}
					else
					{
						var temp78 = setRenderer.@object.sharedMaterial.color.a;
						var temp79 = renderer.material.color;
						
						temp79.a = temp78;
						
						renderer.material.color = temp79;
					}
				}
			}
			
			if(setAnimation.@object && animation)
			{
				// Falls back to the source Animation's default clip when no clip is set.
				usedClip = setAnimation.clip != null ? setAnimation.clip : setAnimation.@object.clip;

				// Example: time 0.2, offset -0.5 and length 2 give -0.3, wrapped to 1.7; each
				// bound is corrected by a single length.
				followTime = setAnimation.@object[usedClip.name].time + setAnimation.offset;
				if(followTime < 0)
				{
					followTime += setAnimation.@object[usedClip.name].length;
				}
				if(followTime > setAnimation.@object[usedClip.name].length)
				{
					followTime -= setAnimation.@object[usedClip.name].length;
				}

				// This object's animation is driven only when the chosen clip is the source's
				// default clip; it is started if the source is playing, and its own default clip
				// time is set to followTime.
				if(usedClip == setAnimation.@object.clip)
				{
					if(setAnimation.@object.isPlaying)
					{
						if(!animation.isPlaying)
						{
							animation.Play();
						}
					}
					animation[animation.clip.name].time = followTime;
				}
			}
			
			// Makes each edit-mode pass one-shot; in play mode the isPlaying check above still
			// holds.
			updateSettingsInEditor = false;
		}
	}
	
	public virtual void  Main()
	{
	}
	
}
