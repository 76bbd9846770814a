/*
 * Checks a remote JSON version file and, when a newer build is allowed, downloads and launches an
 * updater executable. InitSelfUpdateWithBaseUrl starts the CheckForUpdates coroutine, which parses
 * the file into the static versionObject, and the ReadVersionFileValue overloads look keys up in
 * it under a mode/platform path. A qualifying version starts DownloadUpdate, which writes the file
 * into the data folder and calls DoUpdate. DoUpdate runs it only when IsItSafeToOverride finds no
 * other process with this one's name.
 */
using System;
using System.Collections;
using System.IO;
using Boo.Lang;
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using LitJson;
using Debug = UnityEngine.Debug;

[Serializable]
public class RenderPlayerSelfUpdater : MonoBehaviour
{
	
	/// <summary>
	/// Static, and set true after any finished check, whether the download succeeded or failed;
	/// InitSelfUpdateWithBaseUrl starts no new check while it is true.
	/// </summary>
	[NonSerialized]
	public static bool updateChecked;
	
	[NonSerialized]
	public static JsonData versionObject;
	
	string VERSION_FILE_SUBPATH = "/elnono3D/service_ng/install/update/version.txt";
	
	string UPDATER_FILE_NAME = "/updater.exe";
	
	private string baseURL = string.Empty;
	
	private bool hasNewVersion;
	static RenderPlayerSelfUpdater()
	{
		updateChecked = false;
	}

	public virtual void InitSelfUpdateWithBaseUrl( string recievedBaseUrl  )
	{
		// Trailing slashes are removed because the version sub-path starts with '/' and is
		// appended directly, so a base ending in '/' would give a double slash; a null argument
		// throws here.
		baseURL = recievedBaseUrl.TrimEnd( '/' );
		// IsUpdateEnabled returns false in this class, so no check starts unless a subclass
		// overrides it.
		if( IsUpdateEnabled() && !updateChecked && !string.IsNullOrEmpty(baseURL) )
			StartCoroutine( CheckForUpdates() );
	}

	public virtual bool IsUpdateEnabled()
	{
		return false;
	}

	public virtual bool IsBetaTestingEnabled()
	{
		return false;
	}

	public virtual IEnumerator CheckForUpdates()
	{
		var www = RenderPlayer.downloadManager.CreateDownload(
			baseURL + VERSION_FILE_SUBPATH
			);
		www.SetReadOnly(true);
		yield return StartCoroutine(www.WaitForDownload());
		if( string.IsNullOrEmpty(www.error) )
		{
			versionObject = JsonMapper.ToObject( kJson.CleanJsonDataString(www.text) );
			// An update needs latest_version above the build number and the build number at or
			// above minimum_version; e.g. with latest 120 and minimum 100, build 110 updates,
			// while builds 90 and 120 do not.
			if( kJson.JsonToInt(ReadVersionFileValue("latest_version")) > kConverter.StringToInt(RenderPlayer.renderPlayer.buildNumber) &&
                kConverter.StringToInt(RenderPlayer.renderPlayer.buildNumber) >= kJson.JsonToInt(ReadVersionFileValue("minimum_version")))
			{
				string isBeta = IsBetaTestingEnabled()? "BETA " : string.Empty;
				Debug.Log("Updater: new "+ isBeta + "update available (v"+kJson.JsonToInt(ReadVersionFileValue("latest_version"))+")");
                hasNewVersion = true;
                StartCoroutine( DownloadUpdate() );
			}else{
				Debug.Log( "Updater: No update available for this version." );
			}
		}else{
			Debug.Log( "Updater: Error during the download (" +www.error+")" );
		}
        // DownloadUpdate is started, not awaited, so this flag is set before that download
        // finishes.
        updateChecked = true;
		yield break;
	}

	public virtual IEnumerator DownloadUpdate(  )
	{
		// A key suffixed with the version number takes priority over the generic updater_url; the
		// value is appended to baseURL, so it is read as a path relative to it.
		string updateURL = kJson.JsonToString( ReadVersionFileValue( "updater_url_"+RenderPlayer.renderPlayer.versionNumber ) );
		if(string.IsNullOrEmpty(updateURL))
			updateURL = kJson.JsonToString( ReadVersionFileValue("updater_url") );
		updateURL = baseURL + updateURL;
		var www = RenderPlayer.downloadManager.CreateDownload( updateURL );
		www.SetReadOnly(true);
		yield return StartCoroutine(www.WaitForDownload());
        Debug.Log("Updater: Downloading from: " + updateURL);
		if( string.IsNullOrEmpty(www.error) )
		{
			// An existing updater file is deleted before the new bytes are written to the same
			// path.
			if( File.Exists(Application.dataPath+UPDATER_FILE_NAME) )
            {
				File.Delete(Application.dataPath+UPDATER_FILE_NAME);
            }

			File.WriteAllBytes( Application.dataPath+UPDATER_FILE_NAME, www.bytes );
			Debug.Log("Updater: Download completed.");
			DoUpdate( Application.dataPath+UPDATER_FILE_NAME );
		}else{
			Debug.Log( "Updater: Error (" +www.error+")" );
		}
		yield break;
	}

	public virtual void DoUpdate( string updateFile  )
	{
		Debug.Log("Updater: Install update.");
        if (IsItSafeToOverride())
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = Application.dataPath + "/updater.exe";
            startInfo.Arguments = "/S";
            Process.Start(startInfo);
        }
	}

	public virtual bool IsItSafeToOverride(  )
	{
		Process currentProcess = Process.GetCurrentProcess();
		string currentProcessName = currentProcess.ProcessName;
		
		Process[] allProcesses = Process.GetProcesses();
		
		int pCount = 0;
		// Exceptions from processes that exit or cannot be queried during the scan are swallowed,
		// so those processes are not counted.
		foreach( Process currentProcessInLoop in allProcesses )
		{
			try
			{
                if ( currentProcessInLoop == null || currentProcessInLoop.HasExited)
					continue;
				// The running process is excluded by Id, so a single instance gives a count of
				// zero and the update proceeds.
				if( currentProcessInLoop.ProcessName == currentProcessName && currentProcessInLoop.Id != currentProcess.Id)
					pCount++;
			}catch(InvalidOperationException)
			{}
			catch(System.ComponentModel.Win32Exception)
			{}
		}
		if( pCount > 0 )
		{
			Debug.Log("Updater: Multiple Player instances detected, update skipped. ");
			return false;
		}
		return true;
	}

	public virtual JsonData ReadVersionFileValue( string key  )
	{
		return ReadVersionFileValue( key, true );
	}

	public virtual JsonData ReadVersionFileValue( string key, bool useBeta  )
	{
		// The mode name must contain '_', or indexing [1] throws: the part before it is the
		// top-level key, and the part after it gets '_updater', plus '_beta' when beta is
		// requested and enabled; e.g. X_Y with beta reads X/Y_updater_beta/key.
		string mode = RenderPlayer.renderPlayer.playerMode.ToString();
		string[] dataFolder = mode.Split( '_' );
		dataFolder[1] += "_updater";
		if( useBeta && IsBetaTestingEnabled() )
			dataFolder[1] += "_beta";
		return ReadVersionFileValue( dataFolder[0], dataFolder[1], key );
	}
	
	public virtual JsonData ReadVersionFileValue( string mode, string platform, string key  )
	{
		// A missing path returns null instead of being looked up.
		if( !kJson.JsonContainsKey(versionObject, mode+"/"+platform+"/"+key) )
		{
			return null;
		}
		return kJson.JsonGetData( versionObject, mode+"/"+platform+"/"+key );
	}

	public virtual void OnReady(  )
	{
		InitSelfUpdateWithBaseUrl( k.dataSource.GetBaseUrl() );
	}

	public virtual void Main()
	{}
}
