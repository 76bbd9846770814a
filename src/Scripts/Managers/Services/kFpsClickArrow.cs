using System;
using UnityEngine;

/**
* kFpsClickArrow: the marker of the first-person camera's tap-to-walk target (k.fpsClickArrow). MoveTo shows it at the point;
* Hide takes it away, at once or fading. While attached it is on the first layer that the camera renders.
*/
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/FPS Click Arrow")]
public class kFpsClickArrow : kAsset
{
	public float fadingSpeed = 2;

	protected kCameraControl attachedCamera;
	protected float alpha = 0;
	protected bool hiding = false;


	public override void Awake()
	{
		SetAlpha(0);
	}

	public virtual void AttachToCamera(kCameraControl _camera)
	{
		attachedCamera = _camera;

		int layer = _camera.GetFirstCullingLayer();
		if (layer > -1)
			foreach (Transform child in GetComponentsInChildren(typeof(Transform)))
				child.gameObject.layer = layer;
	}

	public virtual void DetachFromCamera()
	{
		attachedCamera = null;
		Hide(false);
	}

	public virtual bool IsAttached()
	{
		return attachedCamera != null;
	}


	public virtual void MoveTo(Vector3 _position)
	{
		transform.position = _position;
		hiding = false;
		SetAlpha(1);
	}

	public virtual void Hide(bool _fading)
	{
		hiding = _fading;
		if (!_fading)
			SetAlpha(0);
	}

	public override void Update()
	{
		if (hiding)
		{
			SetAlpha(Mathf.Max(0, alpha - Time.deltaTime * fadingSpeed));
			hiding = alpha > 0;
		}
	}

	protected virtual void SetAlpha(float _alpha)
	{
		alpha = _alpha;
		foreach (Renderer arrowRenderer in GetComponentsInChildren(typeof(Renderer)))
		{
			arrowRenderer.enabled = alpha > 0;
			Color color = arrowRenderer.material.color;
			color.a = alpha;
			arrowRenderer.material.color = color;
		}
	}
}
