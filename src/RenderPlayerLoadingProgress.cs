/*
 * Drives a two-phase loading bar for a player bundle and records how long each phase took. Awake
 * registers this instance as RenderPlayer.loadingProgress. CreateLoader gets or creates a
 * LoaderObjectManager, builds the loader object and caches its progress data and camera.
 * StartBundleLoadingPhase then supplies the download, and Update maps its progress onto [0.01,
 * progressPortionRenderPlayer]. Start3DInitialisingPhase supplies the asset request, which Update
 * maps onto [progressPortionRenderPlayer, 1]. Each frame currentState eases toward that target and
 * fills the bar. EndLoadingPhase, FinishServiceDelayedCurrentProgress or FailedToLoadCleanup stop
 * the updates, and OnReady sends the recorded times to analytics.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;



[Serializable]
public class RenderPlayerLoadingProgress : MonoBehaviour
{
	private GameObject loaderObject;
	private kCameraControl loaderCamera;
	private RenderPlayerLoadingProgressData loadingProgressData;

	public bool showProgress = false;


	[Range(0.0f, 1f), Tooltip("Grafikai bundle load és abból a resource load idejének megoszlása.")]
	[Space(10f)]
	public float progressPortionRenderPlayer = 0.5f;
	
	[Range(0.0f, 1f)]
	public float progressPortionMin = 0.5f;

	[Range(0.0f, 1f)]
	public float progressPortionMax = 0.9f;


	[Tooltip("Ha currentGoalState gyorsan kész lesz,\negy max várakozási időt ad meg a maradég betöltésére.")]
	public float maxWaitTimeProgressFinishSeconds = 2f;


	private DownloadStruct mainBundleWWW;
	private AssetBundleRequest mainBundleRequest;
	
	private bool showCurrentProgress;
	/// <summary>
	/// Starts true so Update stays idle until StartBundleLoadingPhase runs.
	/// </summary>
	private bool ended = true;
	private float currentWaitTimeProgressFinish = 2f;
	
	private float startTime;
	
	/// <summary>
	/// Target value that currentState eases toward each frame.
	/// </summary>
	private float currentProgressPercentage = 1f;

	private float wwwLoadTime;

	private float bundleLoadTime;


	[System.NonSerialized]
	[Space(10f)]
	public static string START_LOADING = "Start player bundle loading";

	[System.NonSerialized]
	public static string START_INITIALISING = "Start initialising the loaded project";

	




	[Space(10f)]
	public ProgressStateTool progressState = new ProgressStateTool();
	
	public float currentState;
	
	public string currentStateMessage = "Loading";
	




	public virtual void Awake()
	{
		RenderPlayer.loadingProgress = this;
	}
	
	public virtual void Update()
	{
		if (!ended)
		{
			// A load is under way but there is no loader data (none created, or it was destroyed),
			// so the run is abandoned and the bar state reset.
			if (currentState > 0 && loadingProgressData == null)
			{
				currentState = 0;
				ended = true;
			}
			else
			{
				if (mainBundleWWW != null)
				{
					// Example: portion 0.5 and download 50% give lerp(0.01, 0.5, 0.5) = 0.255.
					currentProgressPercentage = Mathf.Lerp(0.01f, progressPortionRenderPlayer, mainBundleWWW.progress);
					
					if (mainBundleWWW.progress >= 1)
					{
						// Download time is measured from startTime. Clearing the reference
						// switches later frames to the asset-request branch.
						wwwLoadTime = Time.realtimeSinceStartup - startTime;
						mainBundleWWW = null;
					}
					else
					{
						//slowly increase portion
						progressPortionRenderPlayer = Mathf.Clamp(progressPortionRenderPlayer + Time.deltaTime * ((progressPortionMax - progressPortionMin) / 60f), progressPortionMin, progressPortionMax);
					}
				}
				else if (mainBundleRequest != null)
				{
					// Example: portion 0.6 and request 50% give lerp(0.6, 1, 0.5) = 0.8.
					currentProgressPercentage = Mathf.Lerp(progressPortionRenderPlayer, 1f, mainBundleRequest.progress);
					
					if (mainBundleRequest.progress >= 1)
					{
						// Bundle time is the total time since startTime minus the download time.
						bundleLoadTime = Time.realtimeSinceStartup - startTime - wwwLoadTime;
						mainBundleRequest = null;

						if(RenderPlayer.renderPlayer.googleAnalytics
							&& !RenderPlayer.renderPlayer.googleAnalytics.gameObject.activeInHierarchy)
						{
							RenderPlayer.renderPlayer.googleAnalytics.gameObject.SetActive(true);
						}
					}
				}
				
				// Closes 10% of the remaining gap each frame, e.g. from 0 toward 0.5 the first
				// frame gives 0.05, so the speed depends on frame rate.
				currentState = Mathf.Lerp(currentState, currentProgressPercentage, 0.1f);
				loadingProgressData.progressBarImage.fillAmount = currentState;
				
				// Easing never lands exactly on the target, so the value is snapped to 1.
				// FinishServiceDelayedCurrentProgress waits for exactly that.
				if(currentState > 0.9999f)
				{
					currentState = 1;
				}
			}
		}
	}

	public virtual void StartBundleLoadingPhase(DownloadStruct mainBundleWWW)
	{
		ended = false;
		this.mainBundleWWW = mainBundleWWW;

		progressPortionRenderPlayer = progressPortionMin;
		progressState.Reset();
		// Mirrors the download phase as the first sub-state of progressState.
		progressState.StartSubState(progressPortionRenderPlayer);
		currentStateMessage = START_LOADING;

		startTime = Time.realtimeSinceStartup;
		wwwLoadTime = 0;
		bundleLoadTime = 0;

		currentState = 0;

		// The loader object may not have been created yet.
		if (loadingProgressData)
		{
			loadingProgressData.progressBarImage.fillAmount = 0;
		}

		// The showProgress setting is captured when the load starts; only when it is true does the
		// finishing coroutine wait for the bar.
		showCurrentProgress = showProgress;
	}
	
	public virtual void Start3DInitialisingPhase(AssetBundleRequest mainBundleRequest)
	{
		this.mainBundleRequest = mainBundleRequest;
		// Closes the download sub-state and opens one for the remaining share of the bar.
		progressState.EndSubState();
		progressState.StartSubState(1f - progressPortionRenderPlayer);
		currentStateMessage = START_INITIALISING;
	}
	
	public virtual void EndLoadingPhase()
	{
		showCurrentProgress = false;
		ended = true;
	}

	public virtual IEnumerator FinishServiceDelayedCurrentProgress()
	{
		// Holds the moment the wait started, used to measure the timeout.
		currentWaitTimeProgressFinish = Time.realtimeSinceStartup;
		
		// Polls every 0.1 s until progress display is off, the bar reaches 1, or the wait limit
		// passes. With the default of 2 s that is about 20 checks.
		while (showCurrentProgress && currentState < 1 && Time.realtimeSinceStartup - currentWaitTimeProgressFinish < maxWaitTimeProgressFinishSeconds)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		RenderPlayer.renderPlayer.EndServiceInitDelay();
		
		ended = true;
	}

	/// <summary>
	/// Delete loader gameObject. OnBundleFailedToLoad(bundleID)
	/// </summary>
	/// <param name="bundleID">Bundle ID.</param>
	/// <param name="keepLoader">Keep the loader object under the render player.</param>
	public virtual void FailedToLoadCleanup(string bundleID, bool keepLoader)
	{
		EndLoadingPhase();
		
		if (keepLoader)
		{
			// Keeps the loader by moving it under the render player instead of destroying it.
			loaderObject.transform.parent = RenderPlayer.renderPlayer.transform;
		}
		else
		{
			DestroyImmediate(loaderObject);
		}
		
		RenderPlayer.offlineBundleManager.RemoveFromOfflineSet(bundleID, true);
	}

	/// <summary>
	/// Gets the loader object manager.
	/// </summary>
	/// <returns>The loader object manager.</returns>
	public virtual LoaderObjectManager GetLoaderObjectManager()
	{
		// Reuses a manager found anywhere in the scene. Otherwise it creates one, parented under
		// RENDERPLAYER_MANAGER when that object exists.
		LoaderObjectManager mLOM = (LoaderObjectManager)(UnityEngine.Object.FindObjectOfType(typeof(LoaderObjectManager)));
		
		//not found
		if (!(mLOM))
		{
			GameObject mManager = new GameObject("loaderObjectManager");
			GameObject mParentObj = GameObject.Find("RENDERPLAYER_MANAGER");
			
			//put manager to parent GameObject
			if (mParentObj != null)
			{
				mManager.transform.parent = mParentObj.transform;
			}
			
			//add component
			if (mManager != null)
			{
				mLOM = (LoaderObjectManager)(mManager.GetComponent(typeof(LoaderObjectManager)));
				if (!(mLOM))
				{
					mLOM = (LoaderObjectManager)(mManager.AddComponent(typeof(LoaderObjectManager)));
				}
			}
		}
		
		return mLOM;
	}

	public virtual void CreateLoader(string skin, string mainCategory, string subCategory, string projectId)
	{
		// Same as the five-argument version with no logo.
		CreateLoader(skin, mainCategory, subCategory, projectId, false);
	}
	
	public virtual void CreateLoader(string skin, string mainCategory, string subCategory, string projectId, bool useLogo)
	{
		//create load inside a GameObject
		LoaderObjectManager mLOM = GetLoaderObjectManager();

		if (mLOM)
		{
			mLOM.SetType(skin);
			mLOM.Create(mainCategory, subCategory, projectId, useLogo);
			
			loaderObject = mLOM.loaderGameObject;
			loadingProgressData = (RenderPlayerLoadingProgressData)(loaderObject.GetComponent(typeof(RenderPlayerLoadingProgressData)));
			loaderCamera = mLOM.GetLoaderCamera();
		}
		
		// Uses the loader data and camera cached by this or an earlier successful call.
		loadingProgressData.SetupLogo(mainCategory, subCategory, projectId);
		
		loaderCamera.SetEnabled(true);		
	}
	
	public virtual kCameraControl GetLoaderCamera()
	{
		return loaderCamera;
	}
	
	public virtual GameObject GetLoaderObject()
	{
		return loaderObject;
	}


	/// <summary>
	///  OnLoadingProgressFinished()
	/// </summary>
	public virtual void OnReady()
	{
		if (RenderPlayer.renderPlayer.googleAnalytics != null)
		{
			// Times are sent in milliseconds, e.g. 1.25 s becomes 1250.
			RenderPlayer.renderPlayer.googleAnalytics.LogTiming("TestBundleLoadingTime", (long)(wwwLoadTime * 1000), "WWW Load", RenderPlayer.renderPlayer.GetCurrentBundleId());
			RenderPlayer.renderPlayer.googleAnalytics.LogTiming("TestBundleLoadingTime", (long)(bundleLoadTime * 1000), "Bundle Load", RenderPlayer.renderPlayer.GetCurrentBundleId());
		}
	}
}
