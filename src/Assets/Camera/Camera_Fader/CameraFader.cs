/*
 * Fades a full-screen GUITexture over the view to switch from one kCameraControl camera to
 * another, advancing the fade once per frame in Update. A Setup overload fixes the source and
 * target cameras, speed and FadingState, then picks tint, texture, layer and start and end alpha;
 * DoFading then starts the animation. SolidColor and Texture fades run in two phases, fading out
 * to cover the screen and then DoFadingIn to reveal. CameraView fades run only the fading-in
 * phase, over the image of a temporary clone of the source camera that renders into a
 * RenderTexture. The camera manager is told through OnFadedOut and OnFadedIn, and EndFading hides
 * the overlay and destroys the temporary camera at end of frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraFader : MonoBehaviour{
	
	/// <summary>
	/// Only used in the temporary camera's name.
	/// </summary>
	public int index = 0;
	/// <summary>
	/// fromAlpha and toAlpha bound the animation; SetAlpha(FadingState) and DoFadingIn write them.
	/// </summary>
	public float fromAlpha;
	public float toAlpha;
	public kCameraControl sourceCamera;
	public kCameraControl targetCamera;
	public FadingMethod method = FadingMethod.None;
	public FadingState state = FadingState.None;
	public float speed = 1.0f;
	public bool followSourceCamera = false;
	public bool followTargetCamera = false;
	/// <summary>
	/// When false, Update does not advance smoothTime, so progress must be written to smoothTime
	/// from outside, and UpdateTransition does nothing.
	/// </summary>
	public bool freeInterpolation = true;
	public bool useAnaglyph = false;
	/// <summary>
	/// doFading, endFading and setup are one-shot triggers: Update runs the matching method and
	/// clears the flag in the same frame.
	/// </summary>
	public bool doFading = false;
	public bool endFading = false;
	public bool setup = false;
	/// <summary>
	/// Fade progress fed to SmoothStep; Update animates only while it is at most 1, and each phase
	/// start resets it to 0.
	/// </summary>
	public float smoothTime;
	
	private bool fading = false;
	private float currentAlpha;
	
	private Texture2D solidFaderTexture;
	/// <summary>
	/// Clone of the source camera made by GetRenderTexture for CameraView fades.
	/// </summary>
	private kCameraControl temporaryCamera;
	/// <summary>
	/// Pose and settings of the temporary camera at its last update, compared by
	/// IsTemporaryCameraStill.
	/// </summary>
	private CameraOriginalsStruct temporaryCameraOriginals = new CameraOriginalsStruct();
	private kCameraManager cameraManager;
	private TransitionStruct transition;
	
	/// <summary>
	/// Adds a GUITexture when none exists, so the unchecked guiTexture uses later on have one, and
	/// starts it hidden and sized to the screen.
	/// </summary>
	public void Awake(){		
		solidFaderTexture = (Texture2D)Resources.Load(kConstants.CAMERA_FADER_SOLID_TEXTURE, typeof(Texture2D));
		cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		if(!guiTexture) gameObject.AddComponent( typeof(GUITexture) );
		guiTexture.enabled = false;
		AlignToScreen ();
	}	
	
	public void Update(){
		
		if(doFading){
			DoFading();
			doFading = false;
		}
		if(endFading){
			EndFading();
			endFading = false;
		}
		if(setup){
			Setup ();
			setup = false;
		}
		// A speed of 0 stalls the fade without ending it.
		if( fading && speed > 0 && smoothTime <= 1.0f){
			
			// Example: speed 2 at 50 frames per second adds 0.04 per frame, so one phase takes 25
			// frames; SmoothStep eases both ends and clamps progress past 1.
			if(freeInterpolation) smoothTime += Time.deltaTime * speed;
			currentAlpha = Mathf.Lerp( fromAlpha, toAlpha, Mathf.SmoothStep (0.0f, 1.0f, smoothTime));
			if(guiTexture){
				Color faderColor = guiTexture.color;
				faderColor.a = currentAlpha;
				guiTexture.color = faderColor;
			}
			
			// The 0.001 tolerance ends a phase once alpha is close enough to its target. A
			// finished fade-out turns into the fade-in phase; a finished fade-in ends the fade.
			if(Mathf.Abs(guiTexture.color.a - toAlpha) < 0.001f)
				if(state == FadingState.FadingOut) DoFadingIn();
				else if(state == FadingState.FadingIn) EndFading();
			// Started again every frame; each run copies the followed camera once.
			if(followSourceCamera || followTargetCamera) StartCoroutine( UpdateTemporaryCamera() );
			UpdateTransition();
		}
		// Visibility follows alpha every frame, even when no fade is running.
		if(guiTexture.color.a > 0) guiTexture.enabled = true; else guiTexture.enabled = false;
	}
	
	/// <summary>
	/// Second phase of a two-phase fade: it starts from whatever alpha the overlay reached, heads
	/// for 0 with progress reset, and notifies the manager through OnFadedOut.
	/// </summary>
	public void DoFadingIn () {
		state = FadingState.FadingIn;
		fromAlpha = guiTexture.color.a;
		toAlpha = 0;
		smoothTime = 0;
		if(cameraManager) cameraManager.OnFadedOut( this );
	}
			
	/// <summary>
	/// Needs an earlier Setup for fromAlpha, toAlpha and state.
	/// </summary>
	public void DoFading () {
		guiTexture.enabled = true;
		smoothTime = 0;
		currentAlpha = fromAlpha;
		fading = true;
	}
	
	/// <summary>
	/// Pauses or resumes without touching smoothTime.
	/// </summary>
	public void SetFading (bool enabled) {
		fading = enabled;
	}

	/// <summary>
	/// The overlay is zeroed and hidden before the manager's OnFadedIn. The temporary camera stops
	/// following and rendering at once, while its destruction waits for end of frame in the
	/// coroutine.
	/// </summary>
	public void EndFading () {		
		state = FadingState.None;
		fading = false;
		Color faderColor = guiTexture.color;
		faderColor.a = 0;
		guiTexture.color = faderColor;
		guiTexture.enabled = false;
		if(cameraManager){ 
			cameraManager.OnFadedIn( this );
		}
		if(temporaryCamera){			
			followSourceCamera = false;
			followTargetCamera = false;
			temporaryCamera.enabled = false;
			temporaryCamera.GetComponent<Camera>().enabled = false;
		}
		StartCoroutine (DestroyTemporaryCamera());
	}		
	
	/// <summary>
	/// Uses the public fields; with no sourceCamera the target serves as both, and with no
	/// targetCamera nothing happens.
	/// </summary>
	public void Setup(){	
		if(targetCamera){
			if(sourceCamera) Setup (sourceCamera, targetCamera, method, speed, state); else Setup (targetCamera, method, speed, state);
		}
	}
	
	public void Setup(kCameraControl targetCamera, FadingMethod method){
		Setup(targetCamera, targetCamera, method);
	}
	
	/// <summary>
	/// Speed defaults to the target camera's fadingSpeed.
	/// </summary>
	public void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method){
		Setup (sourceCamera, targetCamera, method, targetCamera.fadingSpeed);	
	}
	
	public void Setup(kCameraControl targetCamera, FadingMethod method, float speed){
		Setup(targetCamera, targetCamera, method, speed);
	}
	
	/// <summary>
	/// State comes from the method: SolidColor and Texture start by fading out, CameraView starts
	/// fading in.
	/// </summary>
	public void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method, float speed){
		SetState (method);
		Setup(sourceCamera, targetCamera, method, speed, state);
	}
	
	public void Setup(kCameraControl targetCamera, FadingMethod method, float speed, FadingState state){	
		Setup(targetCamera, targetCamera, method, speed, state);
	}
	
	/// <summary>
	/// Order matters: alpha is forced to 0 after SetColor so nothing shows before DoFading, and
	/// SetTexture runs before SetupAnaglyph because for CameraView it creates the temporary camera
	/// that SetupAnaglyph binds to.
	/// </summary>
	public void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method, float speed, FadingState state){
		
		this.sourceCamera = sourceCamera;
		this.targetCamera = targetCamera;
		this.method = method;
		this.state = state;
		SetSpeed (speed);
		SetAlpha (state);
		SetColor (method, sourceCamera);
		Color faderColor = guiTexture.color;
		faderColor.a = 0;
		guiTexture.color = faderColor;
		SetTexture (method, sourceCamera);
		SetLayer (k.cameraManager.GetFirstUnrenderedLayer());
		AlignToScreen ();
		SetupAnaglyph ();
		SetActive (true);
	}
	
	/// <summary>
	/// Adds a kAnaglyph component to this object, bound to the temporary camera and sized to the
	/// screen, only when all three conditions hold.
	/// </summary>
	public void SetupAnaglyph () {
		if(k.anaglyph.activated && temporaryCamera && useAnaglyph){
			kAnaglyph tempKAnaglyph = (kAnaglyph) gameObject.AddComponent( typeof(kAnaglyph) );
			tempKAnaglyph.activated = true;
			tempKAnaglyph.AttachToCamera( temporaryCamera, true );			
			tempKAnaglyph.ResizeTextures( Screen.width, Screen.height );
		}
	}
	
	/// <summary>
	/// Only toCamera, method and speed are used, so the state comes from SetState.
	/// </summary>
	public void Setup(FadingStruct _fadingStruct){
		Setup (_fadingStruct.toCamera, _fadingStruct.method, _fadingStruct.speed);
	}
	
	public void SetTransition(TransitionStruct _transition){
		transition = _transition;
	}
	
	/// <summary>
	/// Maps fade progress onto a single 0 to 1 transition progress. CameraView passes smoothTime
	/// straight through; two-phase fades give fading out 0 to 0.5 and fading in 0.5 to 1, so
	/// smoothTime 0.4 while fading in gives 0.7.
	/// </summary>
	public void UpdateTransition(){
		if(transition != null && freeInterpolation){
			if(method == FadingMethod.CameraView) transition.smoothTime = smoothTime;
			if(method == FadingMethod.SolidColor || method == FadingMethod.Texture){ 
				float converted = 0;
				if(state == FadingState.FadingOut) converted = smoothTime * 0.5f;
				else if(state == FadingState.FadingIn) converted = 0.5f + smoothTime * 0.5f;
				transition.smoothTime = converted;
			}
		}
	}
	
	/// <summary>
	/// Other methods leave state unchanged.
	/// </summary>
	public void SetState ( FadingMethod method ) {
		if(method == FadingMethod.SolidColor || method == FadingMethod.Texture) state = FadingState.FadingOut;
		else if(method == FadingMethod.CameraView) state = FadingState.FadingIn;
	}
	
	public void SetActive ( bool _active ) {
		gameObject.SetActive ( _active );
	}
	
	/// <summary>
	/// Negative layers are ignored, keeping the current one.
	/// </summary>
	public void SetLayer ( int layer ) {
		if( layer > -1 ) gameObject.layer = layer;
	}

	/// <summary>
	/// Changes only RGB and keeps the current alpha.
	/// </summary>
	public void SetColor ( Color color ) {
		if( guiTexture ){
			Color faderColor = guiTexture.color;
			faderColor.r = color.r;
			faderColor.g = color.g;
			faderColor.b = color.b;
			guiTexture.color = faderColor;
		}
	}
	
	public void SetColor ( FadingMethod method ) {
		SetColor ( method, null );
	}
	
	/// <summary>
	/// Texture and CameraView use a fixed mid gray; SolidColor uses the source camera's
	/// fadingColor, or black without a source.
	/// </summary>
	public void SetColor ( FadingMethod method, kCameraControl sourceCamera ) {
		if(method == FadingMethod.Texture) SetColor ( new Color (0.5f, 0.5f, 0.5f) );
		else if(method == FadingMethod.SolidColor)
			if( sourceCamera ) SetColor (sourceCamera.fadingColor);
			else SetColor(Color.black);
		else if(method == FadingMethod.CameraView) SetColor (new Color (0.5f, 0.5f, 0.5f));
	}
		
	public void SetSpeed (float _speed) {
		speed = _speed;
	}
	
	public void SetAlpha (float alpha){
		if( guiTexture ){
			alpha = ClampAlpha( alpha );
			Color faderColor = guiTexture.color;
			faderColor.a = alpha;
			guiTexture.color = faderColor;
		}
	}
	
	public float ClampAlpha ( float alpha ) {
		return Mathf.Clamp( alpha, 0, kConstants.CAMERA_FADER_MAX_ALPHA );
	}
	
	/// <summary>
	/// FadingIn starts at the clamped value of 1 and ends at 0; FadingOut goes from 0 to the
	/// clamped maximum. Other states leave both values alone.
	/// </summary>
	public void SetAlpha (FadingState state){
		if(state == FadingState.FadingIn) SetAlpha (state, 1.0f);
		else if(state == FadingState.FadingOut) SetAlpha (state, 0);
	}
	
	public void SetAlpha (FadingState state, float alpha){

		if(state == FadingState.FadingIn){
			fromAlpha = ClampAlpha ( alpha );
			toAlpha = 0;
		}
		else if(state == FadingState.FadingOut){
			fromAlpha = ClampAlpha ( alpha );
			toAlpha = ClampAlpha ( 1.0f );
		}
	}
	
	/// <summary>
	/// A null texture is ignored, keeping the previous one.
	/// </summary>
	public void SetTexture( Texture texture ){
		if(guiTexture && texture) guiTexture.texture = texture;
	}
		
	public void SetTexture( FadingMethod method ){
		SetTexture ( method, null );
	}
	
	/// <summary>
	/// Texture fades fall back to fadingTexture, then backgroundTexture, then a plain solid-color
	/// fade. CameraView without a source leaves the texture unchanged.
	/// </summary>
	public void SetTexture( FadingMethod method, kCameraControl sourceCamera ){
		if(method == FadingMethod.SolidColor) SetTexture ( solidFaderTexture );		
		else if (method == FadingMethod.Texture){
			if( sourceCamera && sourceCamera.fadingTexture ) SetTexture ( sourceCamera.fadingTexture );
			else if ( sourceCamera && sourceCamera.backgroundTexture ) SetTexture ( sourceCamera.backgroundTexture );
			else { SetColor ( FadingMethod.SolidColor, sourceCamera ); SetTexture ( FadingMethod.SolidColor, sourceCamera ); }
		}
		else if(method == FadingMethod.CameraView){
			if( sourceCamera ) SetTexture ( GetRenderTexture ( sourceCamera ) );
		}
	}
	
	public void OnDestroy(){
	}
	
	public bool IsFading(){
		return fading;
	}
	
	/// <summary>
	/// Copies the field before yielding, so a camera assigned to the field afterwards, as
	/// GetRenderTexture does right after starting this, is not the one destroyed; the wait lets the
	/// current frame finish first.
	/// </summary>
	public IEnumerator DestroyTemporaryCamera(){
		kCameraControl temporaryCamera = this.temporaryCamera;
		if( temporaryCamera ) {
			yield return new WaitForEndOfFrame();
			temporaryCamera.GetComponent<Camera>().enabled = false;
			temporaryCamera.enabled = false;
			followSourceCamera = false;
			followTargetCamera = false;
			k.cameraManager.DestroyTargetTexture( temporaryCamera );
			temporaryCamera.gameObject.SetActive(false);
			bool destroyTemporaryCamera = true;
			if(destroyTemporaryCamera)
				Destroy ( temporaryCamera.gameObject );
		}
	}
	
	public RenderTexture GetRenderTexture(kCameraControl sourceCamera){
		// StartCoroutine runs the coroutine up to its first yield, so it captures the previous
		// temporary camera before the field is replaced below.
		StartCoroutine (DestroyTemporaryCamera ());
		
		temporaryCamera = (kCameraControl)Object.Instantiate(sourceCamera);
		temporaryCamera.ResetCameraAngleOffset();
		// GetComponentsInChildren includes the root's own Transform, hence the check; only the
		// root object survives.
		Component[] children = temporaryCamera.GetComponentsInChildren(typeof(Transform));
		foreach(Transform child in children){
			if(child != temporaryCamera.transform) Destroy(child.gameObject);
		}
		if((kCameraAnimated)temporaryCamera.gameObject.GetComponent(typeof(kCameraAnimated))) 
			((kCameraAnimated)temporaryCamera.gameObject.GetComponent(typeof(kCameraAnimated))).looksAtTargetInPlayMode = false;
		if((kCameraFixed)temporaryCamera.gameObject.GetComponent(typeof(kCameraFixed)))
			((kCameraFixed)temporaryCamera.gameObject.GetComponent(typeof(kCameraFixed))).looksAtTargetInPlayMode = false;
		temporaryCamera.looksAtTargetInEditorMode = false;
		temporaryCamera.name = kConstants.FADER_CAMERA_OBJ + " #" + index + " (" + sourceCamera.name + ")";
		UpdateTemporaryCameraOriginals();
		temporaryCamera.transform.parent = k.temporary.GetObject().transform;
		temporaryCamera.transform.position = sourceCamera.transform.position;
		temporaryCamera.transform.rotation = sourceCamera.transform.rotation;
		temporaryCamera.freezed = true;
		temporaryCamera.enabled = true;
		temporaryCamera.GetComponent<Camera>().enabled = true;
		temporaryCamera.SetFading( true );
		temporaryCamera.SetClearAlpha ( true );		
		// Screen-sized with a 24-bit depth buffer; antiAliasing is raised to at least 1 because a
		// quality setting of 0 means off, while RenderTexture expects a sample count of 1 or more.
		RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default);
		renderTexture.antiAliasing = Mathf.Max(1, QualitySettings.antiAliasing);
		if(renderTexture){
			temporaryCamera.GetComponent<Camera>().targetTexture = renderTexture;
			return renderTexture;
		}
		return null;
	}
	
	/// <summary>
	/// Exact equality against the last snapshot; needs temporaryCamera to exist.
	/// </summary>
	public bool IsTemporaryCameraStill(){
		return
		temporaryCamera.transform.position == temporaryCameraOriginals.cameraTransform.position &&
		temporaryCamera.transform.rotation == temporaryCameraOriginals.cameraTransform.rotation &&
		temporaryCamera.GetComponent<Camera>().fieldOfView == temporaryCameraOriginals.fieldOfView &&
		temporaryCamera.GetComponent<Camera>().orthographicSize == temporaryCameraOriginals.orthographicSize &&
		temporaryCamera.GetComponent<Camera>().cullingMask == temporaryCameraOriginals.cullingMask &&
		temporaryCamera.shadowDistance == temporaryCameraOriginals.shadowDistance &&
		temporaryCamera.anaglyphSettings.eyeDistance == temporaryCameraOriginals.eyeDistance &&
		temporaryCamera.anaglyphSettings.focalPointDistance == temporaryCameraOriginals.focalPointDistance;
	}
	
	public void UpdateTemporaryCameraOriginals(){
		temporaryCameraOriginals.SetCameraTransform ( temporaryCamera.transform );
		if(temporaryCamera.target) temporaryCameraOriginals.SetTargetTransform ( temporaryCamera.target.transform );
		temporaryCameraOriginals.fieldOfView = temporaryCamera.GetComponent<Camera>().fieldOfView;
		temporaryCameraOriginals.orthographicSize = temporaryCamera.GetComponent<Camera>().orthographicSize;
		temporaryCameraOriginals.cullingMask = temporaryCamera.GetComponent<Camera>().cullingMask;
		temporaryCameraOriginals.shadowDistance = temporaryCamera.shadowDistance;
		temporaryCameraOriginals.eyeDistance = temporaryCamera.anaglyphSettings.eyeDistance;
		temporaryCameraOriginals.focalPointDistance = temporaryCamera.anaglyphSettings.focalPointDistance;
	}
	
	/// <summary>
	/// Follows sourceCamera in preference to targetCamera. After copying pose and projection, an
	/// enabled camera that has not changed since the last snapshot stops rendering at end of frame
	/// when IsFPSTweakNeeded is true, leaving its RenderTexture with the last image; a change
	/// re-enables it. The snapshot is refreshed last for the next comparison.
	/// </summary>
	public IEnumerator UpdateTemporaryCamera() {
		
		kCameraControl followedCamera = null;
		if(followSourceCamera) followedCamera = sourceCamera;
		else if(followTargetCamera) followedCamera = targetCamera;
		
		if(temporaryCamera && followedCamera){
			temporaryCamera.transform.position = followedCamera.transform.position;
			temporaryCamera.transform.rotation = followedCamera.transform.rotation;
			temporaryCamera.GetComponent<Camera>().fieldOfView = followedCamera.GetComponent<Camera>().fieldOfView;
			temporaryCamera.GetComponent<Camera>().orthographicSize = followedCamera.GetComponent<Camera>().orthographicSize;
			temporaryCamera.GetComponent<Camera>().nearClipPlane = followedCamera.GetComponent<Camera>().nearClipPlane;
			temporaryCamera.GetComponent<Camera>().farClipPlane = followedCamera.GetComponent<Camera>().farClipPlane;
			
			if(temporaryCamera.enabled && IsTemporaryCameraStill() && k.cameraManager.IsFPSTweakNeeded()){
				yield return new WaitForEndOfFrame();
				temporaryCamera.enabled = false;
				temporaryCamera.GetComponent<Camera>().enabled = false;
			}
			else if(!temporaryCamera.enabled && !IsTemporaryCameraStill()){
				temporaryCamera.enabled = true;
				temporaryCamera.GetComponent<Camera>().enabled = true;
			}
			
			UpdateTemporaryCameraOriginals();
		}
	}
	
	public kCameraControl GetTemporaryCamera(){
		return temporaryCamera;
	}
	
	/// <summary>
	/// The pixel inset centers a screen-sized rectangle on viewport point (0.5, 0.5); local z is
	/// CAMERA_FADER_DEPTH plus zOffset.
	/// </summary>
	public void AlignToScreen( float zOffset){
		if( guiTexture ){
			Rect inset = guiTexture.pixelInset;
			inset.x = -Screen.width / 2f;
			inset.y = -Screen.height / 2f;
			inset.width = Screen.width;
			inset.height = Screen.height;
			guiTexture.pixelInset = inset;
			Vector3 position = guiTexture.transform.position;
			position.x = 0.5f;
			position.y = 0.5f;
			guiTexture.transform.position = position;
			Vector3 localPosition = guiTexture.transform.localPosition;
			localPosition.z = kConstants.CAMERA_FADER_DEPTH + zOffset;
			guiTexture.transform.localPosition = localPosition;
		}
	}
	
	public void AlignToScreen(){
		AlignToScreen ( 0 );
	}
	
	/// <summary>
	/// Recovers the current offset from the depth, so re-aligning keeps it: with depth 10 and z 12,
	/// the offset is 2 and z stays 12.
	/// </summary>
	public void OnScreenResize( object[] _params ){
		AlignToScreen ( guiTexture.transform.localPosition.z - kConstants.CAMERA_FADER_DEPTH );
	}
	
	public void OnReady(){
		AlignToScreen ( guiTexture.transform.localPosition.z - kConstants.CAMERA_FADER_DEPTH );
	}
	
}
