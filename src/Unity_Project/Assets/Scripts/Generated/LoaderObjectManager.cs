/// <summary>
/// Builds a loader object from a prefab and runs the camera transition into it, then fades the
/// audio volume while cameras switch. Create instantiates the loader once and reuses it afterwards.
/// DoFadeOut starts a coroutine that can capture a screenshot of the current view and hides the UI.
/// It then sets up either a screenshot switch or a framed fading-and-flying transition to the
/// loader camera. Once that transition starts, Update counts down a few frames and then swaps the
/// flight's interpolated camera for an invisible dummy. OnBeforeCameraChange and OnCameraChanged
/// read five-element parameter arrays and drive the volume fade, which UpdateMasterVolume applies
/// each frame.
/// </summary>
[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class LoaderObjectManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Category and project ids last passed to Create or DoFadeOut. The parameterless Create
    /// overloads reuse them, and SetupLogo receives them.
    /// </summary>
    public string mainCategoryId;
    public string subCategoryId;
    public string projectId;
    /// <summary>
    /// Selects the prefab variant name in Create; set through SetType.
    /// </summary>
    public LoaderObjectType type;
    /// <summary>
    /// Trigger that works in edit mode as well, since the class runs there: setting it true makes
    /// the next Update clear it and call Create once.
    /// </summary>
    public bool create;
    public LoaderObject loaderObject;
    public UnityEngine.GameObject loaderGameObject;
    /// <summary>
    /// Camera the transition moves to; UpdateFadeOutDummy later swaps it out of the flight.
    /// </summary>
    public kCameraControl fadeOutCamera;
    /// <summary>
    /// Multiplier on the source camera's field of view for the fade-out camera, e.g. 60° × 1.25 =
    /// 75°.
    /// </summary>
    public float fieldOfViewScale;
    /// <summary>
    /// Replaces both the fading speed and the flying speed of the framed transition.
    /// </summary>
    public float transitionSpeed;
    private object loaderObj;
    /// <summary>
    /// Path of the prefab last loaded. It becomes the fallback constant when the typed path finds
    /// nothing.
    /// </summary>
    private string resourcePath;
    /// <summary>
    /// Frames left before the dummy-camera swap; -1 means no swap is pending.
    /// </summary>
    private int fadeOutDummySetCountdown;
    /// <summary>
    /// Volume to restore when leaving the loader camera. It is saved on entering the loader and
    /// starts at full volume.
    /// </summary>
    private float masterVolume;
    private float masterVolumeFrom;
    private float masterVolumeTo;
    /// <summary>
    /// True while a volume fade runs. It is cleared at the start of every camera change and again
    /// when a change finishes.
    /// </summary>
    private bool masterVolumeInterpolation;
    /// <summary>
    /// Screenshot of the current view, used as backgroundTexture on both cameras during a
    /// screenshot fade.
    /// </summary>
    public UnityEngine.Texture2D loaderScreenshotTexture;
    public LoaderObjectManager() {
        fieldOfViewScale = 1.25f;
        transitionSpeed = 20;
        fadeOutDummySetCountdown = -1;
        masterVolume = 1f;
    }
    public virtual void Awake() {
        if (UnityEngine.Application.isPlaying) {
        }
    }
    public virtual void Start() {
        if (UnityEngine.Application.isPlaying) {
        }
    }
    /// <summary>
    /// Runs in edit mode too, so the fade and volume steps are limited to play mode while the
    /// create trigger works in both.
    /// </summary>
    public virtual void Update() {
        if (UnityEngine.Application.isPlaying) {
            UpdateFadeOutDummy();
            UpdateMasterVolume();
        }
        if (create) {
            create = false;
            Create();
        }
    }
    public virtual void SetType(string typeString) {
        string a = typeString;
        // Matching is exact and case-sensitive; any other string leaves type unchanged.
        if (a == "Flat") type = LoaderObjectType.Flat; else if (a == "Default") type = LoaderObjectType.Default;
    }
    public virtual void DoFadeOut(string _mainCategoryId, string _subCategoryId, string _projectId) {
        mainCategoryId = _mainCategoryId;
        subCategoryId = _subCategoryId;
        projectId = _projectId;
        // Starts the coroutine overload below. The ids are stored first because that overload may
        // call Create with them.
        StartCoroutine_Auto(DoFadeOut(_projectId));
    }
    public virtual System.Collections.IEnumerator DoFadeOut(string _projectId) {
        bool useScreenshotFade = false;
        // Screenshot mode is used only when k.cameraManager exists and its
        // GetLoaderCameraScreenshotFade returns true.
        if ((bool)(UnityEngine.Object)k.cameraManager && k.cameraManager.GetLoaderCameraScreenshotFade()) {
            useScreenshotFade = true;
        }
        projectId = _projectId;
        // Builds the loader on demand so that loaderGameObject and loaderObject exist for the
        // steps below.
        if (loaderGameObject == (UnityEngine.Object)null) {
            Create(mainCategoryId, subCategoryId, projectId);
        }
        // Prefers the camera from k.loader and falls back to the first kCameraControl inside the
        // loader object.
        if ((bool)(UnityEngine.Object)k.loader && (bool)(UnityEngine.Object)k.loader.GetCamera()) {
            fadeOutCamera = k.loader.GetCamera();
        } else {
            fadeOutCamera = loaderGameObject.GetComponentInChildren<kCameraControl>();
        }
        kCameraControl fromCamera = null;
        kCameraControl toCamera = fadeOutCamera;
        TransitionFadeSettings fadeSettings = new TransitionFadeSettings();
        // Source camera is the current camera of k.cameraManager. Otherwise it is the
        // kCameraControl on the world camera of the free-view canvas.
        if (((bool)(UnityEngine.Object)k.cameraManager) && (bool)(UnityEngine.Object)k.cameraManager.GetCurrentCamera()) {
            fromCamera = k.cameraManager.GetCurrentCamera();
        } else {
            fromCamera = (kCameraControl)(((UnityEngine.Component)(((UnityEngine.Canvas)(((UnityEngine.Component)RenderPlayer.renderPlayer.galvoDexFreeViewCanvas).GetComponent(typeof(UnityEngine.Canvas)))).worldCamera)).GetComponent(typeof(kCameraControl)));
        }
        if (useScreenshotFade) {
            // Autorotation is switched off so the Screen.width and Screen.height used for the
            // capture stay fixed.
            UnityEngine.Screen.autorotateToPortrait = false;
            UnityEngine.Screen.autorotateToPortraitUpsideDown = false;
            UnityEngine.Screen.autorotateToLandscapeLeft = false;
            UnityEngine.Screen.autorotateToLandscapeRight = false;
            if ((bool)(UnityEngine.Object)k.virtualJoystick) {
                k.virtualJoystick.SetVisible(false);
            }
            // Waits until the current frame has finished rendering before the source camera is
            // rendered off-screen.
            yield return (UnityEngine.WaitForEndOfFrame)new UnityEngine.WaitForEndOfFrame();
            // Keeps the active render texture so it can be put back after the capture.
            UnityEngine.RenderTexture rendText = UnityEngine.RenderTexture.active;
            // The source camera renders once into a screen-sized texture. ReadPixels then copies
            // that image into loaderScreenshotTexture, because it reads from RenderTexture.active.
            UnityEngine.RenderTexture targetTexture = new UnityEngine.RenderTexture(UnityEngine.Screen.width, UnityEngine.Screen.height, 24, UnityEngine.RenderTextureFormat.ARGB32);
            ((UnityEngine.Component)fromCamera).camera.targetTexture = targetTexture;
            UnityEngine.RenderTexture.active = ((UnityEngine.Component)fromCamera).camera.targetTexture;
            ((UnityEngine.Component)fromCamera).camera.Render();
            loaderScreenshotTexture = new UnityEngine.Texture2D(UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.TextureFormat.RGB24, true);
            loaderScreenshotTexture.ReadPixels(new UnityEngine.Rect(0f, 0f, (float)UnityEngine.Screen.width, (float)UnityEngine.Screen.height), 0, 0, true);
            loaderScreenshotTexture.Apply();
            ((UnityEngine.Component)fromCamera).camera.targetTexture = (UnityEngine.RenderTexture)null;
            // Restores the previous active texture. The camera's targetTexture was cleared just
            // before, so the camera draws to the screen again.
            UnityEngine.RenderTexture.active = rendText;
            fadeOutCamera.backgroundTexture = loaderScreenshotTexture;
            ((UnityEngine.Component)fadeOutCamera).camera.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
        }
        // Switches to full screen and hides the page, the open windows and the watermark before
        // the transition starts.
        if ((bool)(UnityEngine.Object)k.control) {
            k.control.SetFullScreen(true);
        }
        if ((bool)(UnityEngine.Object)k.pageManager) {
            k.pageManager.HidePage();
        }
        // Starts empty so the hide loop does nothing when there is no window manager.
        kCustomWindow[] activeWindows = new kCustomWindow[0];
        if ((bool)(UnityEngine.Object)k.windowManager) {
            activeWindows = k.windowManager.GetActiveWindows();
        }
        int i = 0;
        for (; i < ((System.Array)(activeWindows)).Length; i++) {
            activeWindows[i].Hide();
        }
        if ((bool)(UnityEngine.Object)k.watermark) {
            k.watermark.alpha = 0f;
        }
        if (useScreenshotFade) {
            // Both cameras get the screenshot as backgroundTexture and a solid-color clear, then
            // k.cameraManager switches to toCamera by name.
            fromCamera.backgroundTexture = loaderScreenshotTexture;
            ((UnityEngine.Component)fromCamera).camera.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
            if ((bool)(UnityEngine.Object)k.cameraManager) {
                k.cameraManager.Switch(((UnityEngine.Object)(toCamera)).name, FadingMethod.CameraView);
            }
        } else {
            FadingStruct fadingStruct = null;
            FlyingStruct flyingStruct = null;
            // Orthographic source cameras get a plain Switch with fading and no flight. The
            // framing below relies on perspective field-of-view math.
            if ((((UnityEngine.Component)fromCamera).camera.orthographic) && (bool)(UnityEngine.Object)k.cameraManager) {
                fadingStruct = k.cameraManager.CreateFadingStruct(fromCamera, toCamera, FadingMethod.CameraView, fromCamera.fadingSpeed, (UnityEngine.Texture2D)null);
                k.cameraManager.CreateTransitionStruct(fromCamera, toCamera, TransitionType.Switch, fadingStruct, (FlyingStruct)null, (FlyingStruct[])null, fadeSettings, (UnityEngine.AnimationCurve)null);
            } else {
                float fadeOutCameraTargetDistance = UnityEngine.Vector3.Distance(((UnityEngine.Component)fadeOutCamera).transform.position, loaderObject.@object.transform.position);
                float fadeOutCameraViewHeight = 2f * UnityEngine.Mathf.Tan((((UnityEngine.Component)fadeOutCamera).camera.fieldOfView * 0.5f) * 3.1415927f / 180f) * fadeOutCameraTargetDistance;
                ((UnityEngine.Component)fadeOutCamera).camera.fieldOfView = ((UnityEngine.Component)fromCamera).camera.fieldOfView * fieldOfViewScale;
                float fadeOutTargetDistance;
                fadeOutTargetDistance = default(float);
                // Without a target there is no distance to frame, so a target object is created in
                // front of the source camera.
                if (!(bool)(UnityEngine.Object)fromCamera.target) {
                    UnityEngine.GameObject newTargetObj = new UnityEngine.GameObject("newTargetObj");
                    fromCamera.target = newTargetObj.transform;
                    // Default of 1 unit, kept when neither source below supplies a distance.
                    float averageTargetDistance = 1f;
                    kCameraFirstPerson cameraFirstPerson = (kCameraFirstPerson)(((UnityEngine.Component)fromCamera).gameObject.GetComponent(typeof(kCameraFirstPerson)));
                    // First-person cameras use twice the controller height, e.g. height 1.8 gives
                    // 3.6.
                    if ((bool)(UnityEngine.Object)cameraFirstPerson && (bool)(UnityEngine.Object)cameraFirstPerson.controller) {
                        averageTargetDistance = cameraFirstPerson.controller.height * 2f;
                    } else if ((bool)(UnityEngine.Object)k.cameraManager) {
                        // Otherwise averages the target distances of every k.cameraManager camera
                        // that has a target, then multiplies by 0.001. For example, distances 100
                        // and 300 give 200 × 0.001 = 0.2; with no such camera the value stays 1.
                        float distanceSum = 0f;
                        int distanceCount = 0;
                        i = 0;
                        for (; i < ((System.Array)(k.cameraManager.cameras)).Length; i++) {
                            if ((bool)(UnityEngine.Object)k.cameraManager.cameras[i].target) {
                                distanceSum += UnityEngine.Vector3.Distance(k.cameraManager.cameras[i].target.position, ((UnityEngine.Component)k.cameraManager.cameras[i]).transform.position);
                                distanceCount++;
                            }
                        }
                        if (distanceCount > 0) {
                            averageTargetDistance = distanceSum / distanceCount * 0.001f;
                        }
                    }
                    fromCamera.target.position = ((UnityEngine.Component)fromCamera).transform.position + ((UnityEngine.Component)fromCamera).transform.forward * averageTargetDistance;
                }
                // Gives both cameras the same framing of the target. The view height at the target
                // is 2·tan(fov/2)·distance, and the fade-out camera, already using the scaled
                // field of view, is placed height / (2·tan(fov'/2)) back along the source's
                // forward axis. At 60° and 10 units the height is ≈ 11.55, so at 75° the fade-out
                // camera sits ≈ 7.52 units from the target.
                float menuCameraTargetDistance = UnityEngine.Vector3.Distance(((UnityEngine.Component)fromCamera).transform.position, fromCamera.target.position);
                float viewHeight = 2f * UnityEngine.Mathf.Tan((((UnityEngine.Component)fromCamera).camera.fieldOfView * 0.5f) * 3.1415927f / 180f) * menuCameraTargetDistance;
                fadeOutTargetDistance = viewHeight / (2f * UnityEngine.Mathf.Tan((((UnityEngine.Component)fadeOutCamera).camera.fieldOfView * 0.5f) * 3.1415927f / 180f));
                ((UnityEngine.Component)fadeOutCamera).transform.position = fromCamera.target.position - ((UnityEngine.Component)fromCamera).transform.forward * fadeOutTargetDistance;
                ((UnityEngine.Component)fadeOutCamera).transform.rotation = ((UnityEngine.Component)fromCamera).transform.rotation;
                fadeOutCamera.UpdateCameraOriginals();
                if ((bool)(UnityEngine.Object)k.cameraManager) {
                    fadingStruct = k.cameraManager.CreateFadingStruct(fromCamera, toCamera, FadingMethod.CameraView, fromCamera.fadingSpeed, (UnityEngine.Texture2D)null);
                    flyingStruct = k.cameraManager.CreateFlyingStruct(fromCamera, toCamera, fromCamera.flyingSpeed, fromCamera.flyingInterpolation, fromCamera.flyingMethod, true);
                    // Both speeds are set to transitionSpeed after creation, whatever speeds the
                    // source camera has.
                    flyingStruct.speed = transitionSpeed;
                    fadingStruct.speed = transitionSpeed;
                    k.cameraManager.CreateTransitionStruct(fromCamera, toCamera, TransitionType.FadingMatch, fadingStruct, flyingStruct, (FlyingStruct[])null, fadeSettings, (UnityEngine.AnimationCurve)null);
                }
            }
        }
        // Arms the dummy-camera swap in UpdateFadeOutDummy.
        fadeOutDummySetCountdown = 3;
        // Reparents the loader under RenderPlayer.renderPlayer's transform.
        if ((bool)(UnityEngine.Object)loaderObject) {
            ((UnityEngine.Component)loaderObject).transform.parent = ((UnityEngine.Component)RenderPlayer.renderPlayer).transform;
        }
    }
    /// <summary>
    /// Parameters come in order: from camera, to camera, change method, flying struct, fading
    /// struct. Only the two cameras affect the result.
    /// </summary>
    public virtual void OnBeforeCameraChange(object[] @params) {
        // Reset first so that a change involving no loader camera leaves no fade running.
        masterVolumeInterpolation = false;
        if ((bool)(UnityEngine.Object)k.audioListener) {
            object f = @params[0];
            if (!(f is kCameraControl)) {
                f = Boo.Lang.Runtime.RuntimeServices.Coerce(f, typeof(kCameraControl));
            }
            kCameraControl a = (kCameraControl)(f);
            object g = @params[1];
            if (!(g is kCameraControl)) {
                g = Boo.Lang.Runtime.RuntimeServices.Coerce(g, typeof(kCameraControl));
            }
            kCameraControl b = (kCameraControl)(g);
            CameraChangeMethod c = (CameraChangeMethod)(@params[2]);
            object i = @params[3];
            if (!(i is FlyingStruct)) {
                i = Boo.Lang.Runtime.RuntimeServices.Coerce(i, typeof(FlyingStruct));
            }
            FlyingStruct d = (FlyingStruct)(i);
            object j = @params[4];
            if (!(j is FadingStruct)) {
                j = Boo.Lang.Runtime.RuntimeServices.Coerce(j, typeof(FadingStruct));
            }
            FadingStruct e = (FadingStruct)(j);
            // Leaving the loader camera fades from the current volume back to the saved
            // masterVolume and hides the loader draw tool. Both checks match the object name
            // against kConstants.LOADER_CAMERA_OBJECT.
            if ((((UnityEngine.Object)(a)).name == kConstants.LOADER_CAMERA_OBJECT)) {
                masterVolumeFrom = k.audioListener.GetMasterVolume();
                masterVolumeTo = masterVolume;
                masterVolumeInterpolation = true;
                RenderPlayer.renderPlayer.SetDrawToolLoaderVisible(false);
            }
            // Entering the loader camera saves the current volume for later and fades to 0.
            if ((((UnityEngine.Object)(b)).name == kConstants.LOADER_CAMERA_OBJECT)) {
                masterVolume = k.audioListener.GetMasterVolume();
                masterVolumeFrom = k.audioListener.GetMasterVolume();
                masterVolumeTo = 0;
                masterVolumeInterpolation = true;
            }
        } else {
            UnityEngine.Debug.Log((object)"!k.audioListener");
        }
    }
    public virtual void OnCameraChanged(object[] @params) {
        if ((bool)(UnityEngine.Object)k.audioListener) {
            object f = @params[0];
            if (!(f is kCameraControl)) {
                f = Boo.Lang.Runtime.RuntimeServices.Coerce(f, typeof(kCameraControl));
            }
            kCameraControl a = (kCameraControl)(f);
            object g = @params[1];
            if (!(g is kCameraControl)) {
                g = Boo.Lang.Runtime.RuntimeServices.Coerce(g, typeof(kCameraControl));
            }
            kCameraControl b = (kCameraControl)(g);
            CameraChangeMethod c = (CameraChangeMethod)(@params[2]);
            object i = @params[3];
            if (!(i is FlyingStruct)) {
                i = Boo.Lang.Runtime.RuntimeServices.Coerce(i, typeof(FlyingStruct));
            }
            FlyingStruct d = (FlyingStruct)(i);
            object j = @params[4];
            if (!(j is FadingStruct)) {
                j = Boo.Lang.Runtime.RuntimeServices.Coerce(j, typeof(FadingStruct));
            }
            FadingStruct e = (FadingStruct)(j);
            // Sets the target volume exactly when the change completes, even if the last lerp step
            // fell short of it.
            if (masterVolumeInterpolation) {
                k.audioListener.SetMasterVolume(masterVolumeTo);
                masterVolumeInterpolation = false;
            }
        }
    }
    public virtual void UpdateMasterVolume() {
        // The volume follows the current transition's smoothTime as the lerp factor, which
        // Mathf.Lerp clamps to 0..1. For example, a fade from 0.8 to 0 at 0.25 gives 0.6. Nothing
        // happens while there is no transition.
        if ((masterVolumeInterpolation) && (bool)(UnityEngine.Object)k.cameraManager) {
            TransitionStruct a = k.cameraManager.GetCurrentTransition();
            if (a != null) {
                k.audioListener.SetMasterVolume(UnityEngine.Mathf.Lerp(masterVolumeFrom, masterVolumeTo, a.smoothTime));
            }
        }
    }
    public virtual void UpdateFadeOutDummy() {
        // Counts down once per play-mode Update. From 3, the check first runs on the third call,
        // at 0. If the transition does not match, the fourth call brings the count to -1, checks
        // once more and then stops.
        if (fadeOutDummySetCountdown >= 0) {
            fadeOutDummySetCountdown--;
            if (((fadeOutDummySetCountdown <= 0) && (bool)(UnityEngine.Object)k.cameraManager)) {
                TransitionStruct a = k.cameraManager.GetCurrentTransition();
                // Acts only while the current flight still interpolates toward fadeOutCamera.
                if ((a != null && (a.flyingStruct != null) && ((UnityEngine.Object)a.flyingStruct.interpolatedCamera == (UnityEngine.Object)fadeOutCamera))) {
                    // The replacement camera is disabled, has culling mask 0 and a solid-color
                    // clear. It becomes both the flight's interpolated camera and the fader's
                    // target.
                    UnityEngine.GameObject b = new UnityEngine.GameObject("_dummy_camera");
                    b.AddComponent(typeof(UnityEngine.Camera));
                    ((UnityEngine.Behaviour)(b.camera)).enabled = false;
                    b.camera.cullingMask = 0;
                    b.camera.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
                    kCameraFixed c = (kCameraFixed)(b.AddComponent(typeof(kCameraFixed)));
                    a.flyingStruct.interpolatedCamera = c;
                    a.fader.targetCamera = c;
                    ((UnityEngine.Component)fadeOutCamera).camera.fieldOfView = 60f;
                    // With fadeOutCamera's field of view reset to 60°, UpdateCameraOriginals runs,
                    // and UpdateTargetOriginals runs too when a target exists.
                    fadeOutCamera.UpdateCameraOriginals();
                    if ((bool)(UnityEngine.Object)fadeOutCamera.target) {
                        fadeOutCamera.UpdateTargetOriginals();
                    }
                    // Disarms the countdown after a successful swap.
                    fadeOutDummySetCountdown = -1;
                }
            }
        }
    }
    /// <summary>
    /// Parameterless overloads reuse the stored ids, and useLogo defaults to false.
    /// </summary>
    public virtual void Create() {
        Create(mainCategoryId, subCategoryId, projectId);
    }
    public virtual void Create(bool useLogo) {
        Create(mainCategoryId, subCategoryId, projectId, useLogo);
    }
    public virtual void Create(string _mainCategoryId, string _subCategoryId, string _projectId) {
        Create(_mainCategoryId, _subCategoryId, _projectId, false);
    }
    public virtual void Create(string _mainCategoryId, string _subCategoryId, string _projectId, bool useLogo) {
        mainCategoryId = _mainCategoryId;
        subCategoryId = _subCategoryId;
        projectId = _projectId;
        // Builds the loader only once; later calls go straight to SetupLogo.
        if (!(bool)(UnityEngine.Object)loaderGameObject) {
            // Autorotation is locked only for the non-logo loader.
            if (!(useLogo)) {
                UnityEngine.Screen.autorotateToPortrait = false;
                UnityEngine.Screen.autorotateToPortraitUpsideDown = false;
                UnityEngine.Screen.autorotateToLandscapeLeft = false;
                UnityEngine.Screen.autorotateToLandscapeRight = false;
            }
            // The path is the base prefab path, then the type name, then "Logo" when useLogo is
            // set, e.g. Flat with useLogo ends in ...ProgressFlatLogo.
            resourcePath = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("RenderPlayerLoadingScene/Prefabs/RenderPlayerLoadingProgress", (type).ToString()), (!(useLogo))? (string.Empty) : ("Logo"));
            loaderObj = UnityEngine.Resources.Load(resourcePath, typeof(UnityEngine.GameObject));
            // Falls back to kConstants.LOADER_PREFAB when that variant is not found.
            if (!(Boo.Lang.Runtime.RuntimeServices.ToBool(loaderObj))) {
                resourcePath = kConstants.LOADER_PREFAB;
                loaderObj = UnityEngine.Resources.Load(resourcePath, typeof(UnityEngine.GameObject));
            }
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(loaderObj)) {
                LoaderObjectManager d = this;
                object e = loaderObj;
                if (!(e is UnityEngine.Object)) {
                    e = Boo.Lang.Runtime.RuntimeServices.Coerce(e, typeof(UnityEngine.Object));
                }
                object f = Instantiate((UnityEngine.Object)(e));
                if (!(f is UnityEngine.GameObject)) {
                    f = Boo.Lang.Runtime.RuntimeServices.Coerce(f, typeof(UnityEngine.GameObject));
                }
                d.loaderGameObject = (UnityEngine.GameObject)(f);
                // Sets the loader camera's depth to kConstants.MAX_FADER_RENDER_CAMERA_DEPTH, so
                // it draws after cameras with a lower depth.
                loaderGameObject.GetComponentInChildren<UnityEngine.Camera>().depth = kConstants.MAX_FADER_RENDER_CAMERA_DEPTH;
                ((UnityEngine.Object)loaderGameObject).name = kConstants.LOADER_OBJECT;
                // Adds a LoaderObject when the prefab has none. It then fills @object from the
                // child named kConstants.LOADER_OBJECT_OBJECT and cameraControl from the first
                // kCameraControl among the children, each only when unset.
                loaderObject = (LoaderObject)(loaderGameObject.GetComponent(typeof(LoaderObject)));
                if ((UnityEngine.Object)loaderObject == (UnityEngine.Object)null) {
                    loaderObject = (LoaderObject)(loaderGameObject.AddComponent(typeof(LoaderObject)));
                }
                if ((UnityEngine.Object)loaderObject != (UnityEngine.Object)null) {
                    if ((UnityEngine.Object)loaderObject.@object == (UnityEngine.Object)null) {
                        loaderObject.@object = (((UnityEngine.Component)(loaderGameObject.transform.Find(kConstants.LOADER_OBJECT_OBJECT))).gameObject);
                    }
                    if ((UnityEngine.Object)loaderObject.cameraControl == (UnityEngine.Object)null) {
                        loaderObject.cameraControl = (kCameraControl)(((UnityEngine.Component)(loaderGameObject.transform)).GetComponentInChildren(typeof(kCameraControl)));
                    }
                }
            }
        }
        // Sent on every call with the three ids and a trailing null. DontRequireReceiver means no
        // error is raised when nothing handles SetupLogo.
        loaderGameObject.SendMessage("SetupLogo", (new string[] {
            _mainCategoryId,
            _subCategoryId,
            _projectId,
            null
        }), UnityEngine.SendMessageOptions.DontRequireReceiver);
    }
    public virtual kCameraControl GetLoaderCamera() {
        // Returns null while no loader has been created.
        return (!(bool)(UnityEngine.Object)loaderObject)? ((kCameraControl)(null)) : (loaderObject.cameraControl);
    }
    public virtual void Main() {
    }
}
