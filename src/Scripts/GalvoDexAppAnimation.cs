using System;
using System.Collections;
using UnityEngine;

// Fades (CanvasGroup alpha) and floats (local position) app UI objects. The app puts one on the canvas
// root and creates one on a GameObject of its own for each toast, picker and dialog box, named by the
// target's instance id so that it can be found again.
[Serializable]
public class GalvoDexAppAnimation : MonoBehaviour {
	public bool isFading;
	public bool isFloating;

	private Coroutine fading;
	private Coroutine floating;

	public GalvoDexAppAnimation(){
		isFading = false;
		isFloating = false;
	}

	// Fades the target to alpha in time seconds: it is shown before fading in and hidden after fading out
	public virtual void Fade(GameObject target, float time, int alpha){
		StartFade(DoFade(target, time, alpha));
	}

	// Fades the target, then destroys it and this animation's GameObject
	public virtual void FadeAndDestroy(GameObject target, float time, int alpha){
		StartFade(DoFadeAndDestroy(target, time, alpha));
	}

	// Fades the target in, keeps it for wait seconds (fades it back if fadeBack), then reports the toast finished
	public virtual void FadeWithWaitCaller(GameObject target, float time, int alpha, float wait, bool fadeBack){
		StartFade(DoFadeWithWaitCaller(target, time, alpha, wait, fadeBack));
	}

	// Floats the target along the axis of direction ("left"/"right": x, "up"/"down": y) from one local position to another after delay seconds
	public virtual void Float(GameObject target, float time, string direction, int delay, int from, int to){
		if(floating != null){
			StopCoroutine(floating);
		}
		floating = StartCoroutine(DoFloat(target, time, direction, delay, from, to));
	}

	private void StartFade(IEnumerator routine){
		if(fading != null){
			StopCoroutine(fading);
		}
		fading = StartCoroutine(routine);
	}

	private IEnumerator DoFade(GameObject target, float time, float alpha){
		isFading = true;
		CanvasGroup group = target.GetComponent<CanvasGroup>();
		if(alpha > 0){
			target.SetActive(true);
		}
		float start = group.alpha;
		float elapsedTime = 0;
		while(elapsedTime < time){
			group.alpha = Mathf.Lerp(start, alpha, elapsedTime / time);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		group.alpha = alpha;
		if(alpha <= 0){
			target.SetActive(false);
		}
		isFading = false;
	}

	private IEnumerator DoFadeAndDestroy(GameObject target, float time, float alpha){
		yield return DoFade(target, time, alpha);
		Destroy(target);
		Destroy(gameObject);
	}

	private IEnumerator DoFadeWithWaitCaller(GameObject target, float time, float alpha, float wait, bool fadeBack){
		float start = target.GetComponent<CanvasGroup>().alpha;
		yield return DoFade(target, time, alpha);
		isFading = true;
		yield return new WaitForSeconds(wait);
		if(fadeBack){
			yield return DoFade(target, time, start);
		}
		isFading = false;
		GalvoDexAppToast.ToastFinished(target);
	}

	private IEnumerator DoFloat(GameObject target, float time, string direction, int delay, float from, float to){
		isFloating = true;
		if(delay > 0){
			yield return new WaitForSeconds(delay);
		}
		target.SetActive(true);
		bool horizontal = direction == "left" || direction == "right";
		float elapsedTime = 0;
		while(elapsedTime < time){
			SetPosition(target, horizontal, Mathf.SmoothStep(from, to, elapsedTime / time));
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		SetPosition(target, horizontal, to);
		isFloating = false;
	}

	private void SetPosition(GameObject target, bool horizontal, float value){
		Vector3 position = target.transform.localPosition;
		if(horizontal){
			position.x = value;
		}else{
			position.y = value;
		}
		target.transform.localPosition = position;
	}
}
