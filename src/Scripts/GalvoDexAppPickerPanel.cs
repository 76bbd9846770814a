/*
 * Controls the open picker panel. OnEnable stops vertical scrolling in its Picker Scroll view,
 * FaderTurnOff reports a "Dismiss" pick, and SetupTurnOffPanel closes the panel. With isDestroy
 * set, which is the default, closing fades and destroys the picker at destroySpeed; otherwise this
 * panel is only hidden and made transparent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppPickerPanel : MonoBehaviour {
	public float destroySpeed;
	public bool isDestroy;

	public GalvoDexAppPickerPanel(){
		destroySpeed = 0.3f;
		isDestroy = true;

	}

	public virtual void Start(){
	}

	public virtual void Update(){
	}

	public virtual void OnEnable(){
		GameObject gameObject = m3DStatic.FindObject(base.gameObject, "Picker Scroll");
		if(gameObject != null){
			int velocityY = 0;
			Vector2 velocity = gameObject.GetComponent<ScrollRect>().velocity;
			float num = Convert.ToSingle(velocityY);
			velocity.y = num;
			gameObject.GetComponent<ScrollRect>().velocity = velocity;
		}
	}

	public virtual void SetupTurnOffPanel(GameObject picker){
		GalvoDexAppPickerPanel obj = this;
		obj.TurnOffPanel(picker);
	}

	public virtual void FaderTurnOff(){
		GalvoDexAppPicker.HandlePick("Dismiss");
	}

	private void TurnOffPanel(GameObject picker){
		GalvoDexAppAnimation anim = null;
		// Finds the holder that ShowPicker named after the picker's instance ID.
		GalvoDexAppAnimation[] anims = (GalvoDexAppAnimation[])FindObjectsOfType(typeof(GalvoDexAppAnimation));
		foreach(GalvoDexAppAnimation anim2 in anims){
			if(anim2.gameObject.name == picker.GetInstanceID().ToString()){
				anim = anim2;
			}
		}
		if(isDestroy){
			anim.FadeAndDestroy(picker, destroySpeed, 0);
		}else{
			base.gameObject.SetActive(false);
			base.gameObject.GetComponent<CanvasGroup>().alpha = 0;
		}
	}

	public virtual void Main(){
	}
}
