/*
 * Turns single-finger touches into tap events each LateUpdate and answers whether the mouse
 * pointer or a touch is free of interface elements. LateUpdate keeps flags and timestamps across
 * frames: a first tap starts the long-click and double-click timers, a second tap within the
 * distance and time limits raises a double click, and a press held still past the delay raises a
 * long click. A second tap only counts when IsTouchFree, with the joystick, bars, menu button and
 * GUI elements excluded, is true. The IsMouse and IsTouch queries hit-test the current camera's
 * GUILayer, raycast for 3D texts and ask the GUI, window, page, joystick, contrast, zoom and menu
 * button services, and IsMouseFree and IsTouchFree combine them.
 */
using System;
using System.Linq;
using UnityEngine;

// Osztály definiciók
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Input")]
public class kInput : kAsset {

	// Változók
	private float doubleClickDelay;
	private float doubleClickDistance;
	private float longClickDelay;
	private float longClickDistance;
	private float rightClickDelay;
	private float rightClickDistance;
	private bool isGUIDragging;
	private bool isTouched;
	private bool isMoving;
	private bool hasMoved;
	private bool longClicked;
	private float longClickTime;
	private bool doubleClicked;
	private bool leftClicked;
	private float doubleClickTime;
	private bool rightClicked;
	private float rightClickTime;
	private Vector2 lastPosition;
	private Vector2 touchBeganPosition;
	private Vector2 touchEndedPosition;

	// Konstruktor
	public kInput() {
		// Delays are in seconds and distances in screen pixels; Awake replaces
		// doubleClickDistance.
		doubleClickDelay = 0.35f;
		doubleClickDistance = 20f;
		longClickDelay = 1.0f;
		longClickDistance = 5f;
		rightClickDelay = 0.3f;
		rightClickDistance = 1.0f;
		lastPosition = Vector2.zero;
		touchBeganPosition = Vector2.zero;
		touchEndedPosition = Vector2.zero;
	}

	//Az Awake esemény
	public override void Awake() {
		// Screen.dpi / 2.54 is pixels per centimetre, so the second tap must land within about one
		// centimetre of the first; at 254 dpi that is 100 px. If Screen.dpi is 0 the limit is 0,
		// and the distance test in LateUpdate then clears every pending tap.
		doubleClickDistance = Screen.dpi / 2.54f * 1.0f;
	}

	//A LateUpdate esemény
	public override void LateUpdate() {
		float distance = 0;

		// Only exactly one touch drives the tap logic; with zero or several touches the per-touch
		// flags are reset below, while pending click flags still pass through the timeout block at
		// the end.
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);
			isTouched = true;
			if (touch.phase == TouchPhase.Began) {
				// Every new touch reports a click anywhere before it is sorted into a first or
				// second tap.
				kService.events.DoClickedAnywhere(new ClickPosition(touch.position), ClickedButton.Touch);
				// A pending first tap plus a free second touch (GUI and texts still block it, the
				// listed controls do not) marks a double click; the new position goes into
				// touchEndedPosition so the block below can measure the gap to the first tap.
				if (leftClicked && IsTouchFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.Joystick, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton })) {
					leftClicked = false;
					longClicked = false;
					doubleClicked = true;
					touchEndedPosition = touch.position;
				}
				else {
					// Otherwise this is a first tap: both timers start now and touchEndedPosition
					// equals touchBeganPosition, so the gap stays 0 until a second tap arrives. A
					// touch that starts over the virtual joystick never becomes a long click.
					leftClicked = true;
					if (!kService.virtualJoystick.IsTouchOverJoystick())
						longClicked = true;
					doubleClicked = false;
					longClickTime = Time.time;
					doubleClickTime = Time.time;
					touchBeganPosition = touch.position;
					touchEndedPosition = touch.position;
				}
			}
			// DoPointerMoved fires at most once per touch, since hasMoved is only cleared when the
			// touch count is not 1.
			if (isTouched && !hasMoved && touch.phase == TouchPhase.Moved) {
				kService.events.DoPointerMoved();
				hasMoved = true;
			}
			if (longClicked) {
				// Example: began at (100,100), now at (103,100): distance 3 is under 5 px, so once
				// held for more than 1 s the long click fires at (100,100); drifting to (106,100)
				// cancels it for the rest of this touch.
				distance = Vector2.Distance(touch.position, touchBeganPosition);
				if (distance >= longClickDistance)
					longClicked = false;
				else if (distance < longClickDistance && Time.time - longClickTime > longClickDelay) {
					leftClicked = false;
					rightClicked = false;
					longClicked = false;
					doubleClicked = false;
					// Resetting the input axes and clearing every flag keeps the same press from
					// also producing a double click or a second long click.
					Input.ResetInputAxes();
					kService.events.DoLongClicked(new ClickPosition(touchBeganPosition));
				}
			}
			else {
				longClicked = false;
			}
		}
		else {
			isTouched = false;
			hasMoved = false;
		}

		// Runs every frame, even with no touch, so a pending tap times out after doubleClickDelay.
		if (leftClicked || doubleClicked == true) {
			distance = Vector2.Distance(touchBeganPosition, touchEndedPosition);
			// A second tap too far from the first cancels both, and that second tap is not reused
			// as a new first tap.
			if (distance >= doubleClickDistance) {
				leftClicked = false;
				doubleClicked = false;
			}
			else if (doubleClicked == true && distance < doubleClickDistance && Time.time - doubleClickTime <= doubleClickDelay) {
				leftClicked = false;
				rightClicked = false;
				longClicked = false;
				doubleClicked = false;
				Input.ResetInputAxes();
				kService.events.DoDoubleClicked(new ClickPosition(touchBeganPosition));
			}
			else if (distance < doubleClickDistance && Time.time - doubleClickTime > doubleClickDelay) {
				leftClicked = false;
				doubleClicked = false;
			}
		}
	}

	// A kompatibilitás miatt túlterhelt függvények

	// A függvény megnézi, hogy az egérmutató tényleg szabad-e
	public virtual bool IsMouseFree(FreeExclude[] exclude) {
		// Checks run in order and the first blocking one returns false; a check is skipped when
		// its FreeExclude value is in exclude, and a null exclude runs every check. If nothing
		// blocks, the result is kGlobals.sceneStarted. IsMouseOnScreen returns true, so the Screen
		// check never blocks.
		return (((exclude == null || !exclude.Contains(FreeExclude.Screen)) && !IsMouseOnScreen()) ? false : ((exclude == null || !exclude.Contains(FreeExclude.GUI)) && IsMouseOverGUI()) ? false : ((exclude == null || !exclude.Contains(FreeExclude.Text2D)) && IsMouseOverText2D()) ? false : ((exclude == null || !exclude.Contains(FreeExclude.Text3D)) && IsMouseOverText3D()) ? false : ((exclude == null || !exclude.Contains(FreeExclude.Joystick)) && kService.virtualJoystick.IsMouseOverJoystick()) ? false : ((exclude == null || !exclude.Contains(FreeExclude.GUIElement)) && IsMouseOverGUIElement()) ? false : ((exclude == null || !exclude.Contains(FreeExclude.ContrastBar)) && kService.contrast.IsMouseOverBar()) ? false : ((exclude == null || !exclude.Contains(FreeExclude.ZoomBar)) && kService.zoom.IsMouseOverBar()) ? false : ((exclude == null || !exclude.Contains(FreeExclude.MenuButton)) && kService.menuButton.IsMouseOverButton()) ? false : kGlobals.sceneStarted);
	}
	public virtual bool IsMouseFree() {
		return IsMouseFree((FreeExclude[])null);
	}

	// A függvény megnézi, hogy az érintés tényleg szabad-e
	public virtual bool IsTouchFree(params FreeExclude[] exclude) {
		// Same chain as IsMouseFree but with no Screen check; exclude must not be null because
		// Contains is called on it directly, which is why the parameterless overload passes an
		// empty array.
		return ((!exclude.Contains(FreeExclude.GUI) && IsTouchOverGUI()) ? false : (!exclude.Contains(FreeExclude.Text2D) && IsTouchOverText2D()) ? false : (!exclude.Contains(FreeExclude.Text3D) && IsTouchOverText3D()) ? false : (!exclude.Contains(FreeExclude.Joystick) && kService.virtualJoystick.IsTouchOverJoystick()) ? false : (!exclude.Contains(FreeExclude.GUIElement) && IsTouchOverGUIElement()) ? false : (!exclude.Contains(FreeExclude.ContrastBar) && kService.contrast.IsTouchOverBar()) ? false : (!exclude.Contains(FreeExclude.ZoomBar) && kService.zoom.IsTouchOverBar()) ? false : (!exclude.Contains(FreeExclude.MenuButton) && kService.menuButton.IsTouchOverButton()) ? false : kGlobals.sceneStarted);
	}
	public virtual bool IsTouchFree() {
		return IsTouchFree(new FreeExclude[0]);
	}

	// A függvény vizsgálja, hogy az egérmutató benne van-e a kijelzőben
	public virtual bool IsMouseOnScreen() {
		bool value = true;
		return value;
	}

	// A funkció eldönti, hogy a mutatónk épp felette állnak-e az UI elemek
	public virtual bool IsMouseOverGUIElement() {
		bool value = false;
		// False when there is no current camera or it has no GUILayer; otherwise true for any
		// GUIElement the layer's hit test returns.
		kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();

		if (currentCamera) {
			GUILayer guiLayer = currentCamera.GetComponent(typeof(GUILayer)) as GUILayer;
			if (guiLayer) {
				value = guiLayer.HitTest(Input.mousePosition) != null;
			}   
		};
		return value;
	}

	// A funkció eldönti, hogy a leütésünk épp felette áll-e az UI elemeknek
	public virtual bool IsTouchOverGUIElement() {
		bool value = false;

		if (Input.touchCount > 0) {
			kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();
			if (currentCamera) {
				GUILayer guiLayer = currentCamera.GetComponent(typeof(GUILayer)) as GUILayer;
				if (guiLayer) {
					// With several touches the highest index is tested; the other touch queries
					// use the same rule and return false or null with no touches.
					value = guiLayer.HitTest(Input.GetTouch(Input.touchCount - 1).position) != null;
				}   
			};
		}

		return value;
	}

	// A funkció eldönti, hogy a mutatónk épp felette áll-e a 2D szövegek
	public virtual bool IsMouseOverText2D() {
		bool value = false;
		kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();

		if (currentCamera) {
			GUILayer guiLayer = currentCamera.GetComponent(typeof(GUILayer)) as GUILayer;
			if (guiLayer) {
				GUIElement hit = guiLayer.HitTest(Input.mousePosition);
				if (hit) {
					kText2D text2D = kService.textManager.GetText2DByGUIElement(hit);
					// A hit counts only if textManager maps it to a kText2D that is visible and
					// active in the hierarchy; other GUIElements give false here.
					value = text2D != null && text2D.visible && text2D.gameObject.activeInHierarchy;
				}
			}
		};
		return value;
	}

	// A funkció eldönti, hogy a leütésünk épp felette áll-e a 2D szövegeknek
	public virtual bool IsTouchOverText2D() {
		bool value = false;

		if (Input.touchCount > 0) {
			kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();
			if (currentCamera) {
				GUILayer guiLayer = currentCamera.GetComponent(typeof(GUILayer)) as GUILayer;
				if (guiLayer) {
					GUIElement hit = guiLayer.HitTest(Input.GetTouch(Input.touchCount - 1).position);
					if (hit) {
						kText2D text2D = kService.textManager.GetText2DByGUIElement(hit);
						value = text2D != null && text2D.visible && text2D.gameObject.activeInHierarchy;
					}
				}
			}
		}

		return value;
	}

	// A funkció lekérdezi az egérmutató által mutatott 2D szöveget
	public virtual kText2D GetText2DUnderMouse() {
		kText2D text2D = null;
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();

		if (currentCamera) {
			GUILayer guiLayer = currentCamera.GetComponent(typeof(GUILayer)) as GUILayer;
			if (guiLayer) {
				GUIElement hit = guiLayer.HitTest(Input.mousePosition);
				// Unlike IsMouseOverText2D, the text is returned without checking visible or
				// active state; null when nothing maps.
				if (hit) text2D = k.textManager.GetText2DByGUIElement(hit);
			}
		};

		return text2D;
	}

	// A funkció lekérdezi az érintésünk által mutatott 2D szöveget
	public virtual kText2D GetText2DUnderTouch() {
		kText2D text2D = null;

		if (Input.touchCount > 0) {
			kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
			if (currentCamera) {
				GUILayer guiLayer = currentCamera.GetComponent(typeof(GUILayer)) as GUILayer;
				if (guiLayer) {
					GUIElement hit = guiLayer.HitTest(Input.GetTouch(Input.touchCount - 1).position);
					if (hit) text2D = k.textManager.GetText2DByGUIElement(hit);
				}
			}
		}

		return text2D;
	}

	// A funkció eldönti, hogy a mutatónk épp felette áll-e a 3D szövegek
	public virtual bool IsMouseOverText3D() {
		bool value = false;
		kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();

		if (currentCamera) {
			Ray ray = currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			// Only the nearest collider on the camera's culling mask is tested, so a 3D text
			// behind another collider is not reported.
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, currentCamera.GetComponent<Camera>().cullingMask)) {
				kText3D text3D = kService.textManager.GetText3DByCollider(hit.collider);
				value = text3D != null && text3D.visible && text3D.gameObject.activeInHierarchy;
			} 
		};

		return value;
	}

	// A funkció eldönti, hogy a leütésünk épp felette áll-e a 3D szövegeknek
	public virtual bool IsTouchOverText3D() {
		bool value = false;

		if (Input.touchCount > 0) {
			kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();
			if (currentCamera) {
				Ray ray = currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(Input.touchCount - 1).position);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit, Mathf.Infinity, currentCamera.GetComponent<Camera>().cullingMask)) {
					kText3D text3D = kService.textManager.GetText3DByCollider(hit.collider);
					value = text3D != null && text3D.visible && text3D.gameObject.activeInHierarchy;
				} 
			}
		}

		return value;
	}

	// A funkció eldönti, hogy a mutatónk épp felette áll-e az UI elemek és ablakok, illetve az UI elemek, ablakok valamelyikét éppen húzzuk-e
	public virtual bool IsMouseOverGUI() {
		// Each source is asked only while the result is still false; the drag flag keeps the
		// pointer counted as over GUI for the whole drag, even after it leaves the element.
		bool value = k.guiManager.IsMouseOverAnyGUI();
		if (value == false) value = k.windowManager.IsMouseOverAnyWindow();
		if (value == false) value = k.pageManager.IsMouseOverAnyPage();
		if (value == false) value = isGUIDragging;
		return value;
	}

	// A funkció eldönti, hogy a leütésünk épp felette áll-e az UI elemek és ablakok, illetve az UI elemek, ablakok valamelyikét éppen húzzuk-e
	public virtual bool IsTouchOverGUI() {
		bool value = k.guiManager.IsTouchOverAnyGUI();
		if (value == false) value = k.windowManager.IsTouchOverAnyWindow();
		if (value == false) value = k.pageManager.IsTouchOverAnyPage();
		if (value == false) value = isGUIDragging;
		return value;
	}

	public virtual void SetGUIDragging(bool dragging) {
		// Stays set until called again with false; while true, IsMouseFree and IsTouchFree return
		// false unless GUI is excluded.
		isGUIDragging = dragging;
	}

	// Főprogram
	public override void Main() {
	}
}
