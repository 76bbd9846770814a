/*
 * Turns every child renderer to face the camera that sees this object, in Update or LateUpdate as
 * updateIn selects. DoFacing starts from the camera manager's current camera. During a transition
 * it prefers the first enabled camera whose culling mask includes this object's layer, and then
 * the fader's temporary camera if that camera also sees the layer. YAxisOnly keeps each renderer's
 * own height in the look target, so it turns only around the vertical axis. Otherwise the renderer
 * looks straight at the camera and axisModifier is added to its local Euler angles.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FacingAlt : MonoBehaviour
{
	public bool isFacing;
	public UpdateIn updateIn;
	public bool YAxisOnly;
	/// <summary>
	/// Added after LookAt when YAxisOnly is off; (0, 180, 0) turns the renderer half a turn around
	/// its local Y axis after facing.
	/// </summary>
	public Vector3 axisModifier;
	private Component[] renderers;
	private Camera activeCamera;
	private TransitionStruct currentTransition;

	public FacingAlt()
	{
		this.isFacing = true;
		this.updateIn = UpdateIn.Update;
		this.axisModifier = new Vector3(0f, 0f, 0f);
	}

	public virtual void Awake()
	{
		// Collected once, so renderers added to children later are not turned.
		this.renderers = base.GetComponentsInChildren(typeof(Renderer));
	}

	public virtual void Update()
	{
		if (this.isFacing)
		{
			if (this.updateIn == UpdateIn.Update)
			{
				this.DoFacing();
			}
		}
	}

	public virtual void LateUpdate()
	{
		if (this.isFacing)
		{
			if (this.updateIn == UpdateIn.LateUpdate)
			{
				this.DoFacing();
			}
		}
	}

	public virtual void DoFacing()
	{
		this.activeCamera = k.cameraManager.GetCurrentCamera().camera;
		this.currentTransition = k.cameraManager.GetCurrentTransition();
		if (this.currentTransition != null)
		{
			kCameraControl visibleCamera = null;
			int i = 0;
			while (i < k.cameraManager.cameras.Length)
			{
				if (k.cameraManager.cameras[i].camera.enabled)
				{
					if (k.cameraManager.IsLayerOnLayerMask(base.gameObject.layer, k.cameraManager.cameras[i].camera.cullingMask))
					{
						visibleCamera = k.cameraManager.cameras[i];
						break;
					}
				}
				i++;
			}
			if (visibleCamera)
			{
				this.activeCamera = visibleCamera.camera;
			}
			kCameraControl temporaryCamera = null;
			if (this.currentTransition.fader)
			{
				temporaryCamera = this.currentTransition.fader.GetTemporaryCamera();
			}
			if (temporaryCamera)
			{
				if (k.cameraManager.IsLayerOnLayerMask(base.gameObject.layer, temporaryCamera.camera.cullingMask))
				{
					this.activeCamera = temporaryCamera.camera;
				}
			}
		}
		Debug.DrawLine(base.transform.position, this.activeCamera.transform.position, Color.white);
		Component[] components = this.renderers;
		int index = 0;
		int count = components.Length;
		while (index < count)
		{
			Renderer renderer;
			if (this.YAxisOnly)
			{
				renderer = (Renderer)components[index];
				renderer.transform.LookAt(new Vector3(this.activeCamera.transform.position.x, renderer.transform.position.y, this.activeCamera.transform.position.z));
			}
			else
			{
				renderer = (Renderer)components[index];
				renderer.transform.LookAt(new Vector3(this.activeCamera.transform.position.x, this.activeCamera.transform.position.y, this.activeCamera.transform.position.z));
				renderer.transform.localEulerAngles += this.axisModifier;
			}
			index++;
		}
	}

	public virtual void Main()
	{
	}
}
