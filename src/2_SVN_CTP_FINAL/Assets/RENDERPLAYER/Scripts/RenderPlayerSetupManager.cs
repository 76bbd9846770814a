/*
 * Declares serializable settings edited in the Unity inspector. RenderPlayerSetupStruct groups one
 * setup's product identity, startup and quit actions, communication and data-access modes, bundle
 * caching, instance behaviour and build-output fields. RenderPlayerSetupManager holds an array of
 * these records together with a selected mode, a scene list, asset paths to validate and
 * references to the player and communication components.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class RenderPlayerSetupStruct
{
	public string setupName = string.Empty;
	
	public RenderPlayerMode renderPlayerMode = RenderPlayerMode.Unset;
	
	public string productName = "???";
	
	public string bundleIdentifier = "com.quanovex.???";
	
	/// <summary>
	/// Space(10) adds a 10-pixel gap in the inspector, splitting the fields into groups here and at
	/// each later Space attribute.
	/// </summary>
	[Space(10)]
	public bool useGUIServerLoader;
	
	public bool ignoreStartupHelp;
	
	public bool debugMessages;
	
	public ServiceStartAction startAction = ServiceStartAction.Wait;
	
	public ServiceQuitAction quitAction = ServiceQuitAction.ExternalApplicationQuitEvent;
	
	public ValdatroBookCommunicationMode valdatroBookCommunicationMode = ValdatroBookCommunicationMode.InternalService;
	
	public RuntimePlatform[] externalDataAccessModes = new RuntimePlatform[0];
	
	public string galvoDexOpenUrl = "http://www.lexicon-portal.example/lexikon.php?cmd=getlist&let=7";
	
	public bool useLanguageTemplate = true;
	
	public bool useBundleCaching = true;
	
	/// <summary>
	/// Cache size in megabytes, 150 by default.
	/// </summary>
	public int bundleCacheSizeInMB = 150;
	
	public TextAsset[] dbInitOverrides = new TextAsset[0];
	
	public GameObject[] keepTheseObjects = new GameObject[0];

	[Space(10)]
	public bool forceSingleInstance;
	
	public bool runInBackground;
	
	/// <summary>
	/// Defaults to a one-element array rather than an empty one, so each new setup starts with
	/// OnlyFlatSkinResources selected.
	/// </summary>
	public RenderPlayerCustomSetupOptions[] customSetupOptions = new RenderPlayerCustomSetupOptions[]{RenderPlayerCustomSetupOptions.OnlyFlatSkinResources};
	
	[Space(10)]
	public string buildIconFolder = "Assets/RENDERPLAYER/images/Icon";
	
	public string[] buildIconNames = new string[0];
	
	public RuntimePlatform buildTargetGroupSelector;
	
	public string editorBuildTarget = string.Empty;
	
	public string editorBuildOption = string.Empty;
	
	public string buildFolderPrefix = string.Empty;
	
	public string buildFolderPostfix = string.Empty;
	
	public string buildFile = string.Empty;
}

[Serializable]
public class RenderPlayerSetupManager : MonoBehaviour
{
	
	/// <summary>
	/// Sets the mode.
	/// </summary>
	public RenderPlayerMode setupMode = RenderPlayerMode.Unset;
	
	/// <summary>
	/// Array fields default to empty arrays rather than null, so a freshly created component can be
	/// looped over without null checks.
	/// </summary>
	public RenderPlayerSetupStruct[] setupModeSettings = new RenderPlayerSetupStruct[0];
	
	public string[] scenesInBuild = new string[0];
	
	[Tooltip("Fontos hogy External/Scripts ne legyen törölve release esetén!!")]
	public string[] validateExternalNotEmpty = new string[]{"Assets/External/Scripts/TemplateEventManager/TemplateEventManager.js"};
	
	public RenderPlayer player;
	
	public RenderPlayerExternalCommunication valdatroCommunication;
}
