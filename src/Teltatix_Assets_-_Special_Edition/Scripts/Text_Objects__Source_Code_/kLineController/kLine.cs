/*
 * Draws a connector from this GameObject to the base object; this GameObject is always forced to
 * be the peak end. The connector uses a LineRenderer plus optional cone, disc or sphere meshes at
 * each end. Each end symbol is parented under its own pivot GameObject, so the pivot can be
 * placed, aimed and scaled while the symbol keeps identity local rotation. Start records the last*
 * shadow values, builds the renderer and symbols, applies render queue and visibility, then
 * deactivates the object. Every LateUpdate rebuilds the geometry in DoDrawLine, scaling widths and
 * symbols by camera distance and zoom. It then pushes render-queue, tint-alpha and visibility
 * changes by comparing against the shadow fields.
 */
using UnityEngine;


/// <summary>
/// Engine which draws the line.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Line/Line")]
public class kLine : kAsset {
	
	/// <summary>
	/// Line end configuration; renderer position 0 is the peak end and position 1 the base end.
	/// </summary>
	public LineEndStruct @base = new LineEndStruct();
	public LineEndStruct peak = new LineEndStruct();
	/// <summary>
	/// Multiplied into the symbol colours at creation; after that, only its alpha is applied on
	/// change, as a factor on the line and symbol material alpha.
	/// </summary>
	public Color tintColor = new Color(0.5F, 0.5F, 0.5F, 1.0F);
	public int renderQueue = 3005;
	public bool visible = true;
	public bool ignoreGlobalSettings = false;
	
	private LineRenderer lineRenderer = null;
	private GameObject peakSymbolObject = null;
	private GameObject peakSymbolObjectPivot = null;
	private GameObject baseSymbolObject = null;
	private GameObject baseSymbolObjectPivot = null;
	/// <summary>
	/// Shadow copies of the public fields. LateUpdate compares against them to apply each change
	/// once, so any setter that applies a value must also update its shadow.
	/// </summary>
	private Color lastTintColor = new Color(0, 0, 0, 0);
	private int lastRenderQueue = 3005;
	private bool lastVisible = true;
	/// <summary>
	/// Snapshot taken by StoreVisible and returned by GetStoredVisible; nothing in this class
	/// restores it.
	/// </summary>
	private bool originalVisible = false;
	/// <summary>
	/// Fade factor in 0..1 that DoDrawLine computes for a stuck or overrun base; this class only
	/// exposes it through GetStuckOverRunAlpha and never applies it itself.
	/// </summary>
	private float stuckOverRunAlpha = 1.0F;
	private bool useSymbolOffset;
	/// <summary>
	/// Distance the symbols are pushed along their forward axis. DoDrawLine sets it to 0.1 for a
	/// cone or 0.013 for a disc peak symbol while useSymbolOffset is on, and to 0 while it is off.
	/// </summary>
	private float symbolOffsetScale;
	private Vector3 peakSymbolOffset = Vector3.zero;
	private Vector3 baseSymbolOffset = Vector3.zero;
	
	public override void Start() {
		// setup last
		this.lastTintColor = this.tintColor;
		// Shadow values are captured before any setup, so the first LateUpdate sees no change and
		// does not reapply them.
		this.lastRenderQueue = this.renderQueue;
		this.lastVisible = this.visible;
		// force peak to this gameobject
		this.ForcePeakObject();
		// intialize line
		this.CreateLineRenderer();
		// The peak symbol is only configured when peak.object is set, which ForcePeakObject above
		// guarantees; CreateLineRenderer also reads that position.
		this.CreatePeakSymbolObject();
		this.CreateBaseSymbolObject();
		// SetRenderQueue and SetVisible also refresh their shadow fields.
		this.SetRenderQueue(this.renderQueue);
		this.SetVisible(this.visible);
		// Ends deactivated; a later SetActive(true) runs LateUpdate first, so the line appears
		// with current geometry.
		this.SetActive(false);
	}
	
	public override void LateUpdate() {
		// force peak to this gameobject if it was changed
		if (this.peak.@object != this.gameObject)
			this.ForcePeakObject();
		// draw line
		this.DoDrawLine();
		// reset rq
		if (this.lastRenderQueue != this.renderQueue)
			this.SetRenderQueue(this.renderQueue);
		// reset tint color
		if (this.lastTintColor != this.tintColor) {
			// A tint change is applied as alpha only: the base text alpha times the tint alpha
			// goes to the line material, and the symbols also multiply by their end colour's
			// alpha. Example: text alpha 1, tint alpha 0.5 and peak colour alpha 0.8 give line
			// alpha 0.5 and peak symbol alpha 0.4.
			float alpha = this.GetBaseObjectsAlpha();
			this.SetLineAlpha(alpha);
			this.SetSymbolsAlpha(alpha);
			this.lastTintColor = tintColor;
		}
		// visible changed ?
		if (this.lastVisible != this.visible)
			this.SetVisible(this.visible);
        // hide line when its alpha has reached 0
        if (lineRenderer.material.color.a == 0 && lineRenderer.enabled == true) {
            // The test is for exactly zero, so a fade that stops just above 0 leaves the line
            // enabled. When alpha rises again, the line is re-enabled only if visible is true.
            lineRenderer.enabled = false;
        }
        if (lineRenderer.material.color.a > 0 && lineRenderer.enabled == false) {
            lineRenderer.enabled = visible ? true : false;
        }
    }
	
	public virtual void SetAlpha(float alpha) {
		// Only stores the alpha; the next LateUpdate sees the tint differ from lastTintColor and
		// pushes it to the materials.
		this.tintColor.a = alpha;
	}
	
	public virtual void SetLineAlpha(float alpha) {
		// The LineRenderer added in CreateLineRenderer is a Renderer on this object, so this
		// writes the line material. The passed alpha is scaled by the tint alpha.
		if (this.GetComponent<Renderer>()) {
			alpha = alpha * this.tintColor.a;
			Color color = this.GetComponent<Renderer>().material.color;
			color.a = alpha;
			this.GetComponent<Renderer>().material.color = color;
		}
	}
	
	public virtual void SetSymbolsAlpha(float alpha) {
		if (this.peakSymbolObject) {
			float peakAlpha = alpha * this.peak.color.a * this.tintColor.a;
			Color color = this.peakSymbolObject.GetComponent<Renderer>().material.color;
			color.a = peakAlpha;
			this.peakSymbolObject.GetComponent<Renderer>().material.color = color;
		}
		// The base symbol is only configured when base.object exists, so the same condition guards
		// it here.
		if (this.baseSymbolObject && this.@base.@object) {
			float baseAlpha = alpha * this.@base.color.a * this.tintColor.a;
			Color color = this.baseSymbolObject.GetComponent<Renderer>().material.color;
			color.a = baseAlpha;
			this.baseSymbolObject.GetComponent<Renderer>().material.color = color;
		}
	}
	
	/// <summary>
	/// Sets full colours, alpha included, as colour times tint component-wise; for example (1, 0,
	/// 0, 1) with the default tint (0.5, 0.5, 0.5, 1) gives (0.5, 0, 0, 1).
	/// </summary>
	public virtual void SetSymbolsColor(Color _peakColor, Color _baseColor) {
		if (this.peakSymbolObject)
			this.peakSymbolObject.GetComponent<Renderer>().material.color = _peakColor * this.tintColor;
		if (this.baseSymbolObject && this.@base.@object)
			this.baseSymbolObject.GetComponent<Renderer>().material.color = _baseColor * this.tintColor;
	}
	
	public override void SetActive(bool _active) {
		// Geometry is refreshed before activation, so the first visible frame is not drawn with
		// stale positions.
		if (_active)
			this.LateUpdate();
		this.gameObject.SetActive(_active);
		if (this.peakSymbolObject)
			this.peakSymbolObject.SetActive(_active);
		if (this.baseSymbolObject)
			this.baseSymbolObject.SetActive(_active);
	}
	
	public override void SetVisible(bool _visible) {
		if (this.lineRenderer)
			this.lineRenderer.enabled = _visible;
		if (this.peakSymbolObject)
			this.peakSymbolObject.GetComponent<Renderer>().enabled = _visible;
		if (this.baseSymbolObject)
			this.baseSymbolObject.GetComponent<Renderer>().enabled = _visible;
		// Both fields are written so LateUpdate does not detect a change and call this again.
		this.lastVisible = _visible;
		this.visible = _visible;
	}
	
	public override bool GetStoredVisible() {
		return this.originalVisible;
	}
	
	public override void StoreVisible() {
		this.originalVisible = this.visible;
	}
	
	public virtual float GetStuckOverRunAlpha() {
		return this.stuckOverRunAlpha;
	}
	
	// create line renderer
	
	private void CreateLineRenderer() {
		// Reuses a LineRenderer already on the object and only adds one when none exists.
		this.lineRenderer = (LineRenderer)this.gameObject.GetComponent(typeof(LineRenderer));
		if( !this.lineRenderer) {
			this.lineRenderer = (LineRenderer)this.gameObject.AddComponent(typeof(LineRenderer));
		}
		if( this.lineRenderer) {
			this.lineRenderer.castShadows = false;
			this.lineRenderer.receiveShadows = false;
			// World space, because positions are fed from world transforms every frame.
			this.lineRenderer.useWorldSpace = true;
			this.lineRenderer.material = new Material(Shader.Find(kConstants.SHADER_LINE));
			this.lineRenderer.material.color = this.tintColor;
			this.lineRenderer.material.renderQueue = this.renderQueue;
			if( this.@base.@object) {
				// Initial positions and widths only; DoDrawLine overwrites them every frame and
				// puts the peak width at position 0.
				this.lineRenderer.SetVertexCount(2);
				this.lineRenderer.SetPosition(0, this.peak.@object.transform.position);
				this.lineRenderer.SetPosition(1, this.@base.@object.transform.position);
				this.lineRenderer.SetWidth(this.@base.lineWidth, this.peak.lineWidth);
				// End colours reach the line only here, so later changes to them do not recolour
				// it.
				this.lineRenderer.SetColors(this.peak.color, this.@base.color);
			}
			// Kept disabled here; SetVisible in Start decides whether it shows.
			this.lineRenderer.enabled = false;
		}
	}
	
	private void CreatePeakSymbolObject() {
		// instantiate symbol
		this.peakSymbolObject = this.InstantiateSymbol(this.peak.symbol);
		if( this.peakSymbolObject && this.peak.@object) {
			// setup pivot
			this.peakSymbolObjectPivot = new GameObject("peakSymbolObjectPivot");
			this.peakSymbolObjectPivot.transform.position = this.peakSymbolObject.transform.position;
			// setup symbol
			this.peakSymbolObject.transform.parent = this.peakSymbolObjectPivot.transform;
			kService.temporary.Attach(this.peakSymbolObjectPivot, this.gameObject.name);
			this.peakSymbolObject.layer = this.gameObject.layer;
			this.peakSymbolObject.transform.parent.position = this.peak.@object.transform.position;
			if( this.@base.@object) {
				// Aims the pivot's forward axis along the line toward the base.
				this.peakSymbolObject.transform.parent.LookAt(this.@base.@object.transform.position);
				this.peakSymbolObject.transform.rotation = Quaternion.identity;
			}
			// Scale lives on the pivot so DoDrawLine can rescale it by distance each frame.
			this.peakSymbolObject.transform.parent.localScale = this.peak.symbolScale;
			this.peakSymbolObject.transform.localScale = Vector3.one;
			this.peakSymbolObject.GetComponent<Renderer>().material = new Material(Shader.Find(kConstants.SHADER_LINE));
			this.peakSymbolObject.GetComponent<Renderer>().material.color = this.peak.color * this.tintColor;
			this.peakSymbolObject.GetComponent<Renderer>().material.renderQueue = this.renderQueue;
			// Hidden until SetVisible enables it.
			this.peakSymbolObject.GetComponent<Renderer>().enabled = false;
		}
	}
	
	private void CreateBaseSymbolObject() {
		this.baseSymbolObject = this.InstantiateSymbol(this.@base.symbol);
		// With no base object, the instantiated symbol is left unparented and unconfigured and
		// baseSymbolObjectPivot stays null; DoDrawLine checks that pivot.
		if( this.baseSymbolObject && this.@base.@object) {
			// setup pivot
			this.baseSymbolObjectPivot = new GameObject("baseSymbolObjectPivot");
			this.baseSymbolObjectPivot.transform.position = this.baseSymbolObject.transform.position;
			// setup symbol
			this.baseSymbolObject.transform.parent = this.baseSymbolObjectPivot.transform;
			kService.temporary.Attach(this.baseSymbolObjectPivot, this.gameObject.name);
			this.baseSymbolObject.layer = this.gameObject.layer;
			this.baseSymbolObject.transform.parent.position = this.@base.@object.transform.position;
			if( this.peak.@object) {
				this.baseSymbolObject.transform.parent.LookAt(this.peak.@object.transform.position);
				this.baseSymbolObject.transform.rotation = Quaternion.identity;
			}
			this.baseSymbolObject.transform.parent.localScale = this.@base.symbolScale;
			this.baseSymbolObject.GetComponent<Renderer>().material = new Material(Shader.Find(kConstants.SHADER_LINE));
			this.baseSymbolObject.GetComponent<Renderer>().material.color = this.@base.color * this.tintColor;
			this.baseSymbolObject.GetComponent<Renderer>().material.renderQueue = this.renderQueue;
			this.baseSymbolObject.GetComponent<Renderer>().enabled = false;
		}
	}
	
	private GameObject InstantiateSymbol(LineEndSymbol symbol) {
		GameObject symbolObject = null;
		// LineEndSymbol.None, or any value not listed, returns null without logging; a listed
		// symbol that yields no object logs an error.
		switch(symbol) {
			case LineEndSymbol.Cone:
				symbolObject = (GameObject)Object.Instantiate((GameObject)Resources.Load(kConstants.LINE_PREFAB_CONE, typeof(GameObject)));
				if( symbolObject)
					symbolObject.name = kConstants.LINE_OBJECT_CONE + " (" + this.gameObject.name + ")";
				break;
			case LineEndSymbol.Disc:
				symbolObject = (GameObject)Object.Instantiate((GameObject)Resources.Load(kConstants.LINE_PREFAB_DISC, typeof(GameObject)));
				if( symbolObject)
					symbolObject.name = kConstants.LINE_OBJECT_DISC + " (" + this.gameObject.name + ")";
				break;
			case LineEndSymbol.Sphere:
				symbolObject = (GameObject)Object.Instantiate((GameObject)Resources.Load(kConstants.LINE_PREFAB_SPHERE, typeof(GameObject)));
				if( symbolObject)
					symbolObject.name = kConstants.LINE_OBJECT_SPHERE + " (" + this.gameObject.name + ")";
				break;
		}
		if( symbol != LineEndSymbol.None && !symbolObject)
			Debug.LogError(kLogMessages.ERR_LINESYMBOL_CREATE_FAILED, this);
		return symbolObject;
	}
	
	// set peak to this gameobject
	private void ForcePeakObject() {
		// Renderer position 0 and the peak symbol follow this GameObject; LateUpdate reapplies
		// this if another object gets assigned.
		this.peak.@object = this.gameObject;
	}
	
	// engine
	
	private void DoDrawLine() {
		// look for peak and base
		if( this.peak.@object && this.@base.@object) {
			// get camera specs
			kCameraControl camera = k.cameraManager.GetCurrentCamera();
			// The zoom factor is the current field of view over the original; for example, 30
			// against an original 60 gives 0.5, halving the widths and symbol scales below.
			CameraOriginalsStruct camOrig = camera.GetOriginals();
			// zoom factor relative to the camera's original field of view
			float camZoomValue = camera.GetComponent<Camera>().fieldOfView / camOrig.fieldOfView;
			// consider stuck base pos in line
			Vector3 basePos = this.@base.@object.transform.position;
			// When the base carries a stuck kText2D, the stuck position replaces the base position
			// for the base line end, the base distance, the peak offset direction and the peak
			// symbol's aim.
			bool stuck = false;
			bool pointsIndifferent = false;
			kText2D textObject = (kText2D)this.@base.@object.GetComponent(typeof(kText2D));
			if( textObject) {
				if( textObject.IsStuck()) {
					basePos = textObject.GetStuckPosition();
					stuck = true;
				}
			}
			// calculate distance for line's width
			float distPeak = Vector3.Distance(camera.transform.position, this.peak.@object.transform.position);
			float distBase = Vector3.Distance(camera.transform.position, basePos);
			// calculate line ends
			Vector3 lPeak = this.OffsetVector(this.peak.@object.transform.position, basePos, this.peak.offset);
			Vector3 lBase = this.OffsetVector(this.@base.@object.transform.position, this.peak.@object.transform.position, this.@base.offset);
			Vector3 lBaseOffset = this.OffsetVector(basePos, this.peak.@object.transform.position, this.@base.offset);
			// In screenspace
			// position of this indicator (viewport)
			Vector2 vPos = new Vector2(0, 0);
			// Without a kText2D, stuckFadeout stays 0 and the viewport centre is the peak end.
			float stuckFadeout = 0;
			if( (kText2D)this.@base.@object.GetComponent(typeof(kText2D))) {
				vPos = (Vector2)camera.GetComponent<Camera>().WorldToViewportPoint(kUtils.AveragePosition(((kText2D)this.@base.@object.GetComponent(typeof(kText2D))).lines));
				stuckFadeout = ((kText2D)this.@base.@object.GetComponent(typeof(kText2D))).stuckFadeout;
			} else {
				vPos = (Vector2)camera.GetComponent<Camera>().WorldToViewportPoint(lPeak);
			}
			// the end of the `peak` part (viewport)
			Vector2 vLPeak = (Vector2)camera.GetComponent<Camera>().WorldToViewportPoint(lBase);
			// the beginning of the `base` part (viewport)
			Vector2 vlBaseOffset = (Vector2)camera.GetComponent<Camera>().WorldToViewportPoint(lBaseOffset);
			// distance `peak` part (viewport)
			float dist = Vector2.Distance(vPos, vLPeak);
			// distance `center -> base` (viewport)
			float distCenter = Vector2.Distance(vPos, vlBaseOffset);
			// normalize with peak distance to get alpha
			float distCenterNorm = kUtils.NormalizeMinMax(distCenter, 0, dist);
			// indicate overrun when `beginning -> base` is greater then the peak distance (viewport)
			pointsIndifferent = Vector2.Distance(vLPeak, vlBaseOffset) > dist;
			// fade out line on overrun or inside the text object's fade area (viewport)
			this.stuckOverRunAlpha = 1;
			// Overrun means the stuck end is farther, in viewport units, from the real base end
			// than the real base end is from the centre; for example, 0.3 against 0.2 sets the
			// fade to 0.
			if( pointsIndifferent)
				this.stuckOverRunAlpha = 0;
			else if( distCenterNorm < stuckFadeout )
				this.stuckOverRunAlpha = kUtils.NormalizeMinMax(distCenterNorm, 0, stuckFadeout);
			// calculate symbol offset
			if( this.useSymbolOffset) {
				// Only cone and disc are handled, so other peak symbols keep whatever scale was
				// last set.
				switch(this.peak.symbol) {
					case LineEndSymbol.Cone:
						this.symbolOffsetScale = 0.1F;
						break;
					case LineEndSymbol.Disc:
						this.symbolOffsetScale = 0.013F;
						break;
				}
			} else
				this.symbolOffsetScale = 0;
			// update line
			if( this.lineRenderer) {
				// These offsets read the symbol transforms before they are moved below, so they
				// use the previous update's aim and scale.
				if( this.peakSymbolObject != null)
					this.peakSymbolOffset = this.peakSymbolObject.transform.forward * this.peakSymbolObject.transform.parent.localScale.z * this.symbolOffsetScale * 2;
				// Moves the line end along the symbol's forward axis by twice the symbol's own
				// local z shift, scaled by the pivot's z scale.
				this.lineRenderer.SetPosition(0, lPeak + this.peakSymbolOffset);
				if( this.baseSymbolObject != null && this.baseSymbolObjectPivot != null)
					this.baseSymbolOffset = this.baseSymbolObject.transform.forward * this.baseSymbolObject.transform.parent.localScale.z * this.symbolOffsetScale * 2;
				this.lineRenderer.SetPosition(1, lBaseOffset + this.baseSymbolOffset);
				// Width grows with camera distance so the line keeps a similar on-screen
				// thickness; for example, distance 20, lineWidth 0.02 and zoom 1 give 20 × 0.02 ×
				// 0.1 = 0.04.
				float widthPeak = distPeak * this.peak.lineWidth * 0.1F * camZoomValue;
				float widthBase = distBase * this.@base.lineWidth * 0.1F * camZoomValue;
				// don't show line if no text is present
				if( textObject && kUtils.StringEmpty(textObject.text)) {
					// Zero width hides the line while the base kText2D has no text.
					widthPeak = 0;
					widthBase = 0;
				}
				this.lineRenderer.SetWidth(widthPeak, widthBase);
			}
			// update peak symbol object
			if( this.peakSymbolObject) {
				this.peakSymbolObject.transform.parent.position = lPeak;
				this.peakSymbolObject.transform.localPosition = new Vector3(0, 0, this.symbolOffsetScale);
				// Uses the same distance and zoom scaling as the widths, which keeps the symbol's
				// apparent size steady.
				this.peakSymbolObject.transform.parent.localScale = this.peak.symbolScale * distPeak * 0.1F * camZoomValue;
				// Aims at the stuck-aware base position; the child's identity local rotation then
				// points it along the line.
				this.peakSymbolObject.transform.parent.LookAt(basePos);
				this.peakSymbolObject.transform.localRotation = Quaternion.identity;
			}
			// update base symbol object
			if( this.baseSymbolObject && this.baseSymbolObjectPivot) {
				this.baseSymbolObject.transform.parent.position = lBaseOffset;
				this.baseSymbolObject.transform.localPosition = new Vector3(0, 0, this.symbolOffsetScale);
				this.baseSymbolObject.transform.parent.localScale = this.@base.symbolScale * distBase * 0.1F * camZoomValue;
				this.baseSymbolObject.transform.parent.LookAt(this.peak.@object.transform.position);
				this.baseSymbolObject.transform.localRotation = Quaternion.identity;
			}
		}
	}
	
	// get alpha from base's text objects (if any)
	private float GetBaseObjectsAlpha() {
		// Defaults to 1 when there is no base object or it carries neither text type; kText2D is
		// checked before kText3D.
		float alpha = 1.0F;
		if( this.@base.@object) {
			if( (kText2D)this.@base.@object.GetComponent(typeof(kText2D)))
				alpha = ((kText2D)this.@base.@object.GetComponent(typeof(kText2D))).textColor.a;
			else if( (kText3D)this.@base.@object.GetComponent(typeof(kText3D)))
				alpha = ((kText3D)this.@base.@object.GetComponent(typeof(kText3D))).textColor.a;
		}
		return alpha;
	}
	
	// render queue
	
	private void SetRenderQueue(int queue) {
		if( this.lineRenderer)
			this.lineRenderer.material.renderQueue = queue;
		if( this.peakSymbolObject)
			this.peakSymbolObject.GetComponent<Renderer>().material.renderQueue = queue;
		if( this.baseSymbolObject)
			this.baseSymbolObject.GetComponent<Renderer>().material.renderQueue = queue;
		// Stores the queue and its shadow so LateUpdate stops reapplying it.
		this.renderQueue = queue;
		this.lastRenderQueue = queue;
	}
	
	private Vector3 OffsetVector(Vector3 v1, Vector3 v2, float offset) {
		// Moves v1 by offset in the direction away from v2. For example, v1 (0,0,0), v2 (10,0,0)
		// and offset 1 give (-1,0,0); a negative offset pulls v1 toward v2.
		return (offset == 0) ? v1 : v1 + (v2 - v1).normalized * -offset;
	}
	
	public override void OnDrawGizmos() {
		Gizmos.DrawIcon(this.transform.position, "Gizmo Line Object");
	}
	
	public override void OnDrawGizmosSelected() {
		// Draws from this object to the base end only when a base object is set.
		if( this.@base != null && this.@base.@object) {
			Gizmos.color = new Color(0, 0, 0);
			Gizmos.DrawLine(this.transform.position, this.@base.@object.transform.position);
		}
	}
		
	public override void Main() {
	}
}
