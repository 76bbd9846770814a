/*
 * Shows short toast messages one at a time on galvoDexFreeViewCanvas. The queuing Toast overloads
 * append a WaitingToast to toastQueue and show it at once if nothing is toasting. The isQueue
 * overloads only show a toast when idle and never touch the queue. DoToast instantiates the
 * prefab, turns on the elipsis or rounded body, fills the text from GalvoDexAppLang and hands the
 * clone to FadeWithWaitCaller with time. ToastFinished drops the head of the queue, destroys the
 * toast and starts the next entry through an isQueue overload, so that entry is not queued twice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A toast request. id is the language key, msg is optional extra text that may contain %REPLACE,
/// and time is passed on to the fade.
/// </summary>
[Serializable]
public class WaitingToast{
	public string id;
	public string msg;
	public float time;
	public ToastType type;

	public WaitingToast(string id, float time, ToastType type){
		this.id = id;
		this.msg = string.Empty;
		this.time = time;
		this.type = type;
	}

	public WaitingToast(string id, string msg, float time, ToastType type){
		this.id = id;
		this.msg = msg;
		this.time = time;
		this.type = type;
	}
}

public static class GalvoDexAppToast{
	[NonSerialized]
	public static WaitingToast[] toastQueue = new WaitingToast[0];
	[NonSerialized]
	public static bool isToasting = false;
	[NonSerialized]
	private static string TOAST_PREFAB_PATH = "Prefabs/Toast_Prefab";


	public static void Toast(float time, string id, string extraText){
		WaitingToast wT = new WaitingToast(id, extraText, time, ToastType.elipsis);
		// The request is queued in both branches. When shown at once, it sits at index 0, which is
		// the slot OrderQueue clears when it finishes.
		if(!GalvoDexAppToast.isToasting){
			GalvoDexAppToast.toastQueue = (WaitingToast[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WaitingToast), GalvoDexAppToast.toastQueue, new WaitingToast[]{wT});
			GalvoDexAppToast.DoToast(time, id, ToastType.elipsis, extraText);
		}else{
			GalvoDexAppToast.toastQueue = (WaitingToast[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WaitingToast), GalvoDexAppToast.toastQueue, new WaitingToast[]{wT});
		}
	}

	/// <summary>
	/// Shows without queuing and does nothing while a toast is already showing.
	/// </summary>
	public static void Toast(float time, string id, bool isQueue, string extraText){
		if(!GalvoDexAppToast.isToasting)
			GalvoDexAppToast.DoToast(time, id, ToastType.elipsis, extraText);
	}

	public static void Toast(float time, string id, ToastType type, string extraText){
		WaitingToast wT = new WaitingToast(id, extraText, time, type);
		if(!GalvoDexAppToast.isToasting){
			GalvoDexAppToast.toastQueue = (WaitingToast[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WaitingToast), GalvoDexAppToast.toastQueue, new WaitingToast[]{wT});
			GalvoDexAppToast.DoToast(time, id, type, extraText);
		}else{
			GalvoDexAppToast.toastQueue = (WaitingToast[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WaitingToast), GalvoDexAppToast.toastQueue, new WaitingToast[]{wT});
		}
	}

	public static void Toast(float time, string id, ToastType type, bool isQueue, string extraText){
		if(!GalvoDexAppToast.isToasting){
			GalvoDexAppToast.DoToast(time, id, type, extraText);
		}
	}

	public static void DoToast(float time, string id, ToastType type, string extraText){
		// Set first so that Toast calls arriving while this toast is up go into the queue.
		GalvoDexAppToast.isToasting = true;
		GameObject gameObject = new GameObject();
		GalvoDexAppAnimation anim = (gameObject.AddComponent(typeof(GalvoDexAppAnimation)) as GalvoDexAppAnimation);
				
		if(anim != null){
			GameObject gameObject2 = (GameObject)Resources.Load(GalvoDexAppToast.TOAST_PREFAB_PATH, typeof(GameObject));
			if(gameObject2 != null){
				GameObject clone = (GameObject)UnityEngine.Object.Instantiate(gameObject2);
				// The holder takes the clone's instance ID as its name so ToastFinished can find
				// it from the prefab alone.
				gameObject.name = clone.GetInstanceID().ToString();
				
				clone.transform.SetParent(GameObject.Find("galvoDexFreeViewCanvas").transform, false);
				
				GameObject _toastBodyElipsis = GalvoDexAppToast.GetChild(clone, "Toast Body Elipsis");
				GameObject _toastBodyRounded = GalvoDexAppToast.GetChild(clone, "Toast Body Rounded");
				GameObject _toastTextElement = GalvoDexAppToast.GetChild(clone, "Toast Text");
				
				// Both bodies start hidden, so a type other than rounded or elipsis shows neither.
				_toastBodyElipsis.SetActive(false);
				_toastBodyRounded.SetActive(false);
				if(type == ToastType.rounded){
					_toastBodyRounded.SetActive(true);
				}else if(type == ToastType.elipsis){
					_toastBodyElipsis.SetActive(true);
				}
				
				string str = ((GalvoDexAppLang)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppLang))).GetLanguageItem(id);
				// %REPLACE in extraText becomes the translated id. For example, "%REPLACE saved"
				// with the translation "Profile" shows "Profile saved". An empty extraText shows
				// the translation alone.
				if(extraText != string.Empty){
					_toastTextElement.GetComponent<Text>().text = extraText.Replace("%REPLACE", str);
				}else{
					_toastTextElement.GetComponent<Text>().text = str;
				}
				anim.FadeWithWaitCaller(clone, 0.3f, 1, time, false);
			}
		}
	}

	/// <summary>
	/// Removes the queue head first. The toast and its holder are destroyed only if the matching
	/// animation is no longer fading.
	/// </summary>
	public static void ToastFinished(GameObject prefab){
		GalvoDexAppAnimation amm = null;
		GalvoDexAppToast.OrderQueue();
		GalvoDexAppAnimation[] anims = (GalvoDexAppAnimation[])(UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppAnimation)));
		foreach(GalvoDexAppAnimation anim in anims){
			if(anim.gameObject.name == prefab.GetInstanceID().ToString()){
				amm = anim;
			}
		}
		if(amm != null && !amm.isFading){
			UnityEngine.Object.Destroy(prefab);
			UnityEngine.Object.Destroy(amm.gameObject);
		}

		// Clearing isToasting before calling Toast lets the isQueue overload start the next entry.
		// That entry stays at index 0 until its own ToastFinished removes it.
		GalvoDexAppToast.isToasting = false;
		if(GalvoDexAppToast.toastQueue.Length > 0 && GalvoDexAppToast.toastQueue[0] != null)
		GalvoDexAppToast.Toast(GalvoDexAppToast.toastQueue[0].time, GalvoDexAppToast.toastQueue[0].id, GalvoDexAppToast.toastQueue[0].type, true, GalvoDexAppToast.toastQueue[0].msg);
	}

	/// <summary>
	/// Nulls index 0 and shifts every later entry down one, leaving one null at the end. The nulls
	/// are then counted and cut off, so [A, B, C] becomes [B, C].
	/// </summary>
	private static void OrderQueue(){
		int nulls = 0;
		GalvoDexAppToast.toastQueue[0] = null;
		for(int i = 0; i < GalvoDexAppToast.toastQueue.Length; i++){
			if((i-1) >= 0){
				GalvoDexAppToast.toastQueue[i-1] = GalvoDexAppToast.toastQueue[i];
				GalvoDexAppToast.toastQueue[i] = null;
			}
		}

		for(int i = 0; i < GalvoDexAppToast.toastQueue.Length; i++){
			if(GalvoDexAppToast.toastQueue[i] == null)
				nulls++;
		}
		Array.Resize<WaitingToast>(ref GalvoDexAppToast.toastQueue, GalvoDexAppToast.toastQueue.Length - nulls);
	}

	/// <summary>
	/// Searches only direct children by exact name and returns null when none matches.
	/// </summary>
	private static GameObject GetChild(GameObject parent, string name){
		GameObject child = null;
		int childCount = parent.transform.childCount;
		for(int i=0; i<childCount; i++){
			if(parent.transform.GetChild(i).gameObject.name == name){
				child = parent.transform.GetChild(i).gameObject;
				break;
			}
		}
		return child;
	}

}
