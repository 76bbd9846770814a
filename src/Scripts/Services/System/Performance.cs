/*
 * Switches a scene's rendering cost among three PerformanceLevel tiers and chooses the tier at
 * runtime. Awake records the shadow mode of each light, the mode of each water and the rendering
 * path of each camera in dictionaries, and finds ocean roots. Low, Medium and High later lower
 * those values or restore them from the records. SetLevel applies a tier; Update calls it when the
 * public level field changes, and OnReady reaches it through a processor check and then a
 * frame-rate check that may drop High to Medium.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Performance")]
public class kPerformance : kAsset
{
	
	/// <summary>
	/// Each affects flag gates one group in Low, Medium and High; a cleared flag leaves that group
	/// as it is at every tier, and a cleared affectsFZOceans skips SetFZOceansDetail.
	/// </summary>
	public bool affectsCameras=true;
	
	public bool affectsFZOceans = true;
	
	public bool affectsLights = true;
	
	public bool affectsWaters = true;
	
	/// <summary>
	/// Update compares this field with lastLevel each frame, so assigning it directly has the same
	/// effect as calling SetLevel.
	/// </summary>
	public PerformanceLevel level = PerformanceLevel.High;
	
	/// <summary>
	/// Frame-rate floor used by FPSPerformance; Awake replaces the initial value with
	/// androidSettings.lowFPS.
	/// </summary>
	public float lowFPS = kConstants.FPS_LOW_DESKTOP;
	
	/// <summary>
	/// Seconds FPSPerformance waits after resetting the average before it reads the average.
	/// </summary>
	public float waitForAverageFPS = 4;
	
	/// <summary>
	/// Seconds OnReady waits before starting FPSPerformance; with the defaults the average is read
	/// 3 + 4 = 7 seconds after OnReady.
	/// </summary>
	public float waitBeforeFPSCheck = 3;
	
	public AndroidPerformanceSettings androidSettings = new AndroidPerformanceSettings ();
	
	/// <summary>
	/// Set once the frame-rate check has compared, so later FPSPerformance runs return without
	/// measuring.
	/// </summary>
	private bool fpsPerformanceDone = false;
	
	/// <summary>
	/// Records made once in Awake; objects created later have no entry, so Medium and High skip
	/// them while Low still changes them.
	/// </summary>
	private Dictionary<Light,PerfomanceLightSettings> originalLightSettings = new Dictionary<Light,PerfomanceLightSettings>();
	
	private Dictionary<Water,PerfomanceWaterSettings> originalWaterSettings = new Dictionary<Water,PerfomanceWaterSettings>();
	
	private Dictionary<Camera,PerfomanceCameraSettings> originalCameraSettings = new Dictionary<Camera,PerfomanceCameraSettings>();
	
	/// <summary>
	/// Parents of the ocean Surface objects found in Awake, grown by one element per match.
	/// </summary>
	private Transform[] FZOceans = new Transform[0];
	
	/// <summary>
	/// Tier last applied by SetLevel; comparing it with level is what keeps Update from reapplying
	/// a tier every frame.
	/// </summary>
	private PerformanceLevel lastLevel = PerformanceLevel.High;
	
	private bool forceSetLevel = false;
	
	/// <summary>
	/// Anti-aliasing read in Awake before any tier changes it; each tier puts it back.
	/// </summary>
	private int origAA;
	
	public override void Awake ()
	{
		var self_ = this;
		// Captured before any tier runs, so it holds the project's own value that Low, Medium and
		// High restore.
		origAA = QualitySettings.antiAliasing;
		QualitySettings.SetQualityLevel ((int)androidSettings.level);
		// Overrides whatever lowFPS was set to in the inspector.
		lowFPS = androidSettings.lowFPS;
		self_.SetImageEffectsEnabled (false);
		self_.DontSync ();
		fpsPerformanceDone = false;
		// The records must exist before any tier runs, since Medium and High restore from them.
		self_.GetOriginalLightSettings ();
		self_.GetOriginalWaterSettings ();
		self_.GetOriginalCameraSettings ();
		self_.GetFZOceans ();
		// Treats the inspector level as already applied, so Update calls SetLevel only after level
		// changes.
		lastLevel = level;
	}
	
	public override void Start ()
	{
		var self_ = this;
		if (!kGlobals.projectStarted)
			self_.Preset ();
	}
	
	public override void Update ()
	{
		// Polls the public field each frame so edits to level from the inspector or from script
		// take effect.
		if (lastLevel != level || forceSetLevel)
			SetLevel (level);
	}
	
	public virtual PerformanceLevel GetLevel ()
	{
		return level;
	}
	
	public virtual void SetLevel (PerformanceLevel _level)
	{
		var self_ = this;
		// A repeat of the current tier skips applying and notifying, but the flag reset and the
		// anti-aliasing check below still run.
		if (_level != lastLevel || forceSetLevel) {
			level = _level;
			lastLevel = _level;
			var _L1 = _level;
			if (_L1 == (PerformanceLevel.Low)) {
				self_.Low ();
			} else if (_L1 == (PerformanceLevel.Medium)) {
				self_.Medium ();
			} else if (_L1 == (PerformanceLevel.High)) {
				self_.High ();
			}
			k.control.SetPerformanceLevel (_level, SenderType.Value);
			k.events.DoPerformanceLevelChanged (_level);
		}
		forceSetLevel = false;
		// Runs after the tier method because each tier restores origAA; at a current resolution at
		// or above both minimum dimensions, anti-aliasing ends at 0 whatever the tier.
		if (Screen.currentResolution.width >= kConstants.PERFORMANCE_AA_DISABLE_MIN_WIDTH) {
			if (Screen.currentResolution.height >= kConstants.PERFORMANCE_AA_DISABLE_MIN_HEIGHT) {
				QualitySettings.antiAliasing = 0;
			}
		}
	}
	
	public virtual IEnumerator FPSPerformance ()
	{
		// A frameRate of -1 or less sends the check to the lowFPS branch below.
		var maxFPS = kGlobals.frameRate;
		if (!fpsPerformanceDone) {
			// Resetting before the wait makes the average cover only the waitForAverageFPS window.
			k.fps.ResetAverageFPS ();
			yield return new WaitForSeconds(waitForAverageFPS);
			// For example, with FPS_LOW_PERCENT at 20 the multiplier is 0.8.
			var percentMultiplier = (100 - kConstants.FPS_LOW_PERCENT) * 0.01f;
			// The threshold is the smaller of the scaled cap and lowFPS: with a cap of 30 and a
			// multiplier of 0.8 the scaled cap is 24, so if lowFPS is 25 the game counts as slow
			// only below 24.
			if (maxFPS > -1 && !((maxFPS * percentMultiplier ) >= lowFPS)) {
				if (!(k.fps.GetAverageFPS () >= (maxFPS * percentMultiplier))) {
					// Only High is lowered, and only by one step; Medium and Low are left as they
					// are.
					if (level == PerformanceLevel.High)
						SetLevel (PerformanceLevel.Medium);
				}
			} else {
				if (!(k.fps.GetAverageFPS () >= lowFPS)) {
					if (level == PerformanceLevel.High)
						SetLevel (PerformanceLevel.Medium);
				}
			}
			// Logs the active quality level name only when that name contains an underscore.
			if (QualitySettings.names [QualitySettings.GetQualityLevel ()].Contains ("_")) {
				Debug.Log (("Quality settings beállítás: " + QualitySettings.names [QualitySettings.GetQualityLevel ()]));
			}
			// Set only after the wait and the comparison.
			fpsPerformanceDone = true;
		}
	}
	
	private void GetOriginalLightSettings ()
	{
		Light item;
		PerfomanceLightSettings perfLight;
		int item_index = 0;
		// Dictionary.Add throws on a key that is already present, so the records can be built only
		// once per instance, as Awake does.
		Light [] item_enumerable = ((Light[])(Object.FindObjectsOfType ( (typeof(Light)) )));
		for (; item_index < item_enumerable.Length; ++item_index) {
			item = item_enumerable[item_index];
			{
				{
					perfLight = new PerfomanceLightSettings ();
					perfLight.shadows = item.shadows;
					originalLightSettings.Add (item, perfLight);
				}
			}
		}
	}
	
	private void GetOriginalWaterSettings ()
	{
		Water item;
		PerfomanceWaterSettings perfWater;
		int item_index = 0;
		Water [] item_enumerable = ((Water[])(Object.FindObjectsOfType ( (typeof(Water)) )));
		for (; item_index < item_enumerable.Length; ++item_index) {
			item = item_enumerable[item_index];
			{
				{
					perfWater = new PerfomanceWaterSettings ();
					perfWater.waterMode = item.m_WaterMode;
					originalWaterSettings.Add (item, perfWater);
				}
			}
		}
	}
	
	private void GetOriginalCameraSettings ()
	{
		Camera cam;
		PerfomanceCameraSettings perfCam;
		int cam_index = 0;
		Camera [] cam_enumerable = ((Camera[])(Object.FindObjectsOfType ( (typeof(Camera)) )));
		for (; cam_index < cam_enumerable.Length; ++cam_index) {
			cam = cam_enumerable[cam_index];
			{
				{
					perfCam = new PerfomanceCameraSettings ();
					perfCam.renderingPath = cam.renderingPath;
					originalCameraSettings.Add (cam, perfCam);
				}
			}
		}
	}
	
	private void GetFZOceans ()
	{
		Transform item;
		int item_index = 0;
		// Finds every GameObject named Surface that has a BaseLayer child and keeps its parent, so
		// SetFZOceansDetail can reach Surface/BaseLayer and Surface/DistortLayer from that root.
		Transform [] item_enumerable = ((Transform[])(Object.FindObjectsOfType ( (typeof(Transform)) )));
		for (; item_index < item_enumerable.Length; ++item_index) {
			item = item_enumerable[item_index];
			{
				{
					if ((item.gameObject.name == "Surface") && ((item.Find ("BaseLayer") as Transform)) != null) {
						// AddArrays builds a new array holding the old entries plus this one.
						FZOceans = ((Transform[])(RuntimeServices.AddArrays ( (typeof(Transform)), ( (System.Array)(FZOceans) ), ( (System.Array)(new Transform[] {item.parent}) ) )));
					}
				}
			}
		}
	}
	
	private void SetImageEffectsEnabled (bool _enabled)
	{
		// Below shader level 20, effects stay off even when enabling is asked for.
		if (_enabled && (SystemInfo.graphicsShaderLevel < 20)) {
			_enabled = false;
		}
		Camera cam;
		int i;
		MonoBehaviour effect;
		PostEffectsBase effect2;
		int cam_index = 0;
		Camera [] cam_enumerable = ((Camera[])(Object.FindObjectsOfType ( (typeof(Camera)) )));
		for (; cam_index < cam_enumerable.Length; ++cam_index) {
			cam = cam_enumerable[cam_index];
			{
				{
					{
						i = 0;
						while (i < (kConstants.PERFORMANCE_IMAGE_EFFECTS as System.Array).Length) {
							{
								effect = (MonoBehaviour) cam.GetComponent ( (kConstants.PERFORMANCE_IMAGE_EFFECTS[i]) );
								if (effect) {
									// SSAO also needs shader level 30 and is forced off below it.
									if (_enabled && ((kConstants.PERFORMANCE_IMAGE_EFFECTS[i] == kConstants.PERFORMANCE_SSAO_EFFECT) && (SystemInfo.graphicsShaderLevel < 30))) {
										effect.enabled = false;
									} else {
										effect2 = effect as PostEffectsBase;
										if (effect2 == null) {
											effect.enabled = _enabled;
										} else {
											// Effects derived from PostEffectsBase are enabled
											// only if GetOrigEnabled is also true; with _enabled
											// false, which every call in this class passes, each
											// listed effect on every camera ends disabled.
											effect.enabled = _enabled && effect2.GetOrigEnabled ();
										}
									}
								}
								effect = null;
							}
							++i;
						}
					}
				}
			}
		}
	}
	
	private void SetFZOceansDetail (PerformanceLevel _level)
	{
		int i;
		Transform surface;
		Transform distort;
		MonoBehaviour script;
		i = 0;
		// Low disables ReflectionControl, sets _DoReflections to 0 and hides the distortion
		// renderer; Medium and High are identical and turn all three back on. Each part is checked
		// for presence first, so a missing child, component or property is skipped.
		while (i < (FZOceans as System.Array).Length) {
			{
				surface = FZOceans[i].Find ("Surface/BaseLayer");
				distort = FZOceans[i].Find ("Surface/DistortLayer");
				script = null;
				if ((bool)surface) {
					script = ((MonoBehaviour)(surface.GetComponent ( "ReflectionControl" )));
				}
				var _L18 = _level;
				if (_L18 == (PerformanceLevel.Low)) {
					if ((bool)script) {
						script.enabled = false;
					}
					if (((bool)surface && surface.GetComponent<Renderer> ()) && (surface.GetComponent<Renderer> ().material && surface.GetComponent<Renderer> ().material.HasProperty ( "_DoReflections" ))) {
						surface.GetComponent<Renderer> ().material.SetFloat ( "_DoReflections", 0);
					}
					if ((bool)distort && distort.GetComponent<Renderer> ()) {
						distort.GetComponent<Renderer> ().enabled = false;
					}
				} else if (_L18 == (PerformanceLevel.Medium)) {
					if ((bool)script) {
						script.enabled = true;
					}
					if (((bool)surface && surface.GetComponent<Renderer> ()) && (surface.GetComponent<Renderer> ().material && surface.GetComponent<Renderer> ().material.HasProperty ( "_DoReflections" ))) {
						surface.GetComponent<Renderer> ().material.SetFloat ( "_DoReflections", 1);
					}
					if ((bool)distort && distort.GetComponent<Renderer> ()) {
						distort.GetComponent<Renderer> ().enabled = true;
					}
				} else if (_L18 == (PerformanceLevel.High)) {
					if ((bool)script) {
						script.enabled = true;
					}
					if (((bool)surface && surface.GetComponent<Renderer> ()) && (surface.GetComponent<Renderer> ().material && surface.GetComponent<Renderer> ().material.HasProperty ( "_DoReflections" ))) {
						surface.GetComponent<Renderer> ().material.SetFloat ( "_DoReflections", 1);
					}
					if ((bool)distort && distort.GetComponent<Renderer> ()) {
						distort.GetComponent<Renderer> ().enabled = true;
					}
				}
			}
			++i;
		}
	}
	
	private void Low ()
	{
		var self_ = this;
		// Low sets every water to Simple, removes shadows from every light, moves deferred cameras
		// to Forward and sets shader LOD to 200.
		self_.SetImageEffectsEnabled (false);
		Water item;
		int item_index = 0;
		Water [] item_enumerable = ((Water[])(Object.FindObjectsOfType ( (typeof(Water)) )));
		for (; item_index < item_enumerable.Length; ++item_index) {
			item = item_enumerable[item_index];
			{
				{
					if (affectsWaters) {
						item.m_WaterMode = Water.WaterMode.Simple;
					}
				}
			}	
		}
		int light_index = 0;
		Light[] light_enumerable = ((Light[])(Object.FindObjectsOfType ( (typeof(Light)) )));
		Light light;
		for (; light_index < light_enumerable.Length; ++light_index) {
			light = light_enumerable[light_index];
			{
				{
					if (affectsLights) {
						light.shadows = LightShadows.None;
					}
				}
			}
		}
		
		int item_index2 = 0;
		Camera[] item_enumerable2 = ((Camera[])(Object.FindObjectsOfType ( (typeof(Camera)) )));
		for (; item_index2 < item_enumerable2.Length; ++item_index2) {
			Camera item2;
			item2 = item_enumerable2[item_index2];
			{
				{
					if (affectsCameras) {
						// RenderingPath orders VertexLit and Forward below the deferred paths, so
						// only cameras actually rendering deferred are switched;
						// actualRenderingPath resolves UsePlayerSettings first.
						if (item2.actualRenderingPath > RenderingPath.Forward) {
							item2.renderingPath = RenderingPath.Forward;
						}
					}
				}
			}
		}
		if (affectsFZOceans) {
			self_.SetFZOceansDetail (PerformanceLevel.Low);
		}
		// Low, Medium and High set 200, 300 and 400, so shaders whose LOD is above the tier's
		// limit fall back to lower subshaders.
		Shader.globalMaximumLOD = 200;
		QualitySettings.antiAliasing = origAA;
		k.screen.SetResolution ();
		self_.DontSync ();
	}
	
	private void Medium ()
	{
		var self_ = this;
		self_.SetImageEffectsEnabled (false);
	
		int item_index = 0;
		Water[] item_enumerable = ((Water[])(Object.FindObjectsOfType ( (typeof(Water)) )));
		Water item;
		for (; item_index < item_enumerable.Length; ++item_index) {
			item = (Water) item_enumerable[item_index];
			{
				{
					if (affectsWaters) {
						// Caps water at Reflective: an original mode ordered above Reflective is
						// lowered to it, lower originals are restored, and waters with no record
						// are skipped.
						if (originalWaterSettings.ContainsKey (item) && originalWaterSettings [item].waterMode > Water.WaterMode.Reflective) {
							item.m_WaterMode = Water.WaterMode.Reflective;
						} else if (originalWaterSettings.ContainsKey (item)) {
							item.m_WaterMode = originalWaterSettings [item].waterMode;
						}
					}
				}
			}
		}
		int item_index2 = 0;
		Light[] item_enumerable2 = ((Light[])(Object.FindObjectsOfType ( (typeof(Light)) )));
		Light item2;
		for (; item_index2 < item_enumerable2.Length; ++item_index2) {
			item2 = (Light)item_enumerable2[item_index2];
			{
				{
					if (affectsLights) {
						if (originalLightSettings.ContainsKey (item2)) {
							// Medium restores the recorded shadows, so only Low removes them.
							item2.shadows = originalLightSettings [item2].shadows;
						}
					}
				}
			}
		}
		int item_index3 = 0;
		Camera[] item_enumerable3 = ((Camera[])(Object.FindObjectsOfType ( (typeof(Camera)) )));
		for (; item_index3 < item_enumerable3.Length; ++item_index3) {
			Camera item3;
			item3 = item_enumerable3[item_index3];
			{
				{
					if (affectsCameras) {
						// Medium forces Forward like Low; only High restores the recorded
						// rendering path.
						if (item3.actualRenderingPath > RenderingPath.Forward) {
							item3.renderingPath = RenderingPath.Forward;
						}
					}
				}
			}
		}
		if (affectsFZOceans) {
			self_.SetFZOceansDetail (PerformanceLevel.Medium);
		}
		
		Shader.globalMaximumLOD = 300;
		QualitySettings.antiAliasing = origAA;
		k.screen.SetResolution ();
		self_.DontSync ();
	}
	
	private void High ()
	{
		var self_ = this;
		self_.SetImageEffectsEnabled (false);
		int index=0;
		Water[] item_enumerable = ((Water[])(Object.FindObjectsOfType ( (typeof(Water)) )));
		// index walks the same array that the foreach visits, so item_enumerable[index] is the
		// current element.
		foreach (Water it in item_enumerable) {
			{
				{
					if (affectsWaters) {
						if (originalWaterSettings.ContainsKey (item_enumerable[index])) {
							item_enumerable[index].m_WaterMode = originalWaterSettings [item_enumerable[index]].waterMode;
						}
					}
				}
				index++;
			}
		}
		// item_enumerable2 is an int index into indexer, kept in step with the foreach.
		int item_enumerable2 = 0;
		Light[] indexer= ((Light[])(Object.FindObjectsOfType ( (typeof(Light)) )));
		foreach (Light it in indexer) {
			{
				{
					if (affectsLights) {
						if (originalLightSettings.ContainsKey (indexer[item_enumerable2])) {
							indexer[item_enumerable2].shadows = originalLightSettings [indexer[item_enumerable2]].shadows;
						}
					}
				}
				item_enumerable2++;
			}			
		}
		int index3=0;
		Camera[] item_enumerable3 = ((Camera[])(Object.FindObjectsOfType ( (typeof(Camera)) )));
		foreach (Camera it in item_enumerable3) {
			{
				{
					if (affectsCameras) {
						if (originalCameraSettings.ContainsKey (item_enumerable3[index3])) {
							item_enumerable3[index3].renderingPath = originalCameraSettings [item_enumerable3[index3]].renderingPath;
						}
					}
				}
				index3++;
			}
		}
		if (affectsFZOceans) {
			self_.SetFZOceansDetail (PerformanceLevel.High);
		}
		Shader.globalMaximumLOD = 400;
		QualitySettings.antiAliasing = origAA;
		k.screen.SetResolution ();
		self_.DontSync ();
	}
	
	private void Preset ()
	{
	}
	
	private void DontSync ()
	{
	}
	
	
	/// <summary>
	/// Expects performanceLimitation to be an object whose keys name tiers and whose values list
	/// strings, each matched as a substring of SystemInfo.processorType. The first match under Low
	/// or Medium applies that tier and stops both loops; matches under other keys are ignored and
	/// the search goes on. An exception inside one key's entry is swallowed and the next key is
	/// tried.
	/// </summary>
	private void CheckHardwareLimitations ()
	{
		int index;
		
		string processorType = SystemInfo.processorType;
		bool done = false;
		if (kData.service != null && kJson.JsonContainsKey(kData.service, "performanceLimitation"))
		{
			foreach (KeyValuePair<string, LitJson.JsonData> kvp in kData.service["performanceLimitation"])
			{
				
                try
				{					
				    string key = kvp.Key;
				    LitJson.JsonData List = kvp.Value;

				    for (index = 0; index < List.Count; index++)
				    {				
				        string finding = kJson.JsonToString(List[index]);

				        if (processorType.IndexOf(finding) > -1)
				        {
				            switch (key)
				            {
				                case "Low":
				                    SetLevel(PerformanceLevel.Low);
				                    done = true;
				                    break;
				                case "Medium":
				                    SetLevel(PerformanceLevel.Medium);
				                    done = true;
				                    break;
				            }

				            if (done)
				            {
				                break;
				            }
				        }
				    }
				    if (done)
				    {
				        break;
				    }       		
                }
                catch(System.Exception)
                {
                }
			}
		}
		
	}
	
	public virtual IEnumerator OnReady (object[] @params)
	{
		// The processor check runs before the delay, so any tier it sets is in place before frame
		// rate is sampled; FPSPerformance lowers only High, so a Low or Medium set here stays.
		CheckHardwareLimitations ();
		yield return new WaitForSeconds (waitBeforeFPSCheck);
		// StartCoroutine_Auto runs FPSPerformance as its own coroutine; OnReady does not wait for
		// it to finish.
		StartCoroutine_Auto (FPSPerformance ());
	}

	public override void Main(){}
}
