/*
 * A scene component that keeps the registry of live downloads, the proxy settings and the temp
 * folder for proxied files. DownloadStruct instances add themselves through AddDownload during
 * Initialize, and Update polls every registered download on each frame. CreateDownload normalises
 * a URL, adding http and forcing the secure protocol unless the URL is proxied. It then returns an
 * already registered download with the same url or builds a new one. Start must run before proxied
 * non-text downloads, since it sets the folder they are written to.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Utils/DownloadManager")]

public class kDownloadManager : kAsset {

	/// <summary>
	/// This array is always replaced with a new one rather than changed in place.
	/// </summary>
	public DownloadStruct[] downloads = new DownloadStruct[] {};
	public bool useProxy = false;
	public EditorProxySettingsStruct editorProxySettings = new EditorProxySettingsStruct();

	private String downloadDirectory = string.Empty;
	private System.Net.ICredentials credentials;
	private System.Net.WebProxy proxy;
	private bool forceSecureProtocol = true;
	public kDownloadManager () {
	} // kDownloadManager

	public override void Start () {
		// Until Start runs, the directory is an empty string.
		downloadDirectory = UnityEngine.Application.persistentDataPath + "/TempDownloadFiles/";
	} // Start

	public virtual String GetDownloadDirectory () {
		return downloadDirectory;
	} // GetDownloadDirectory

	public virtual bool UseProxy () {
		return useProxy;
	} // UseProxy

	public virtual bool UseProxy (String _url) {
		return 
			useProxy 
			&& (_url == null 
			|| _url.IndexOf("localhost:") < 0);
	} // UseProxy

	public virtual WebProxy GetProxy () {
		return proxy;
	} // GetProxy

	/// <summary>
	/// With both user name and password empty, no credentials are attached. The true argument makes
	/// the proxy bypass local addresses.
	/// </summary>
	public virtual void SetProxySettings (String _server, String _username, String _password) {
		
		if (kUtils.StringEmpty(_username) && kUtils.StringEmpty(_password)) proxy = new WebProxy(_server, true);
		else {
			credentials = new NetworkCredential(_username, _password);
			proxy = new WebProxy(_server, true, null, credentials);
		}

		useProxy = true;
		Debug.Log("Using proxy...");

	} // SetProxySettings

	public virtual DownloadStruct CreateDownload (String _url) {
		return CreateDownload(_url, true);
	} // CreateDownload

	public virtual DownloadStruct CreateDownload (String _url, string[] _downloadsToWait) {
		return CreateDownload(_url, true, _downloadsToWait);
	} // CreateDownload

	public virtual DownloadStruct CreateDownload (String _url, bool _useExisting) {
		return CreateDownload(_url, _useExisting, new String[] {});
	} // CreateDownload
	
	/// <summary>
	/// With _useExisting set, this returns the first registered download whose url equals the
	/// normalised URL; a new DownloadStruct registers itself.
	/// </summary>
	public virtual DownloadStruct CreateDownload (String _url, bool _useExisting, string[] _downloadsToWait) {

		_url = kUtils.AddHttpProtocol(_url);

		// Forcing is skipped for proxied URLs, and the message is logged only when the URL
		// actually changes.
		if (forceSecureProtocol && !UseProxy(_url)) {
			if (!kUtils.StringsEqual(_url, kUtils.ForceSecureProtocol(_url))) Debug.Log("Forcing secure protocol: " + kUtils.ForceSecureProtocol(_url));
			_url = kUtils.ForceSecureProtocol(_url);
		}
		
		if (_useExisting) {
			for (var i = 0; i < downloads.Length; i++) {
				if (downloads[i].url == _url) {
					return downloads[i];
				}
			}
		}
		return new DownloadStruct(_url, _downloadsToWait);

	} // CreateDownload
	
	public virtual DownloadStruct CreateDownload (String _url, int _version, int _crc) {
		return CreateDownload(_url, _version, _crc, new String[] {});
	} // CreateDownload

	/// <summary>
	/// This overload always reuses a matching download, without comparing its version or CRC.
	/// </summary>
	public virtual DownloadStruct CreateDownload (String _url, int _version, int _crc, string[] _downloadsToWait) {
		
		_url = kUtils.AddHttpProtocol(_url);

		if (forceSecureProtocol && !UseProxy(_url)) {
			if (!kUtils.StringsEqual(_url, kUtils.ForceSecureProtocol(_url))) Debug.Log("Forcing secure protocol: " + kUtils.ForceSecureProtocol(_url));
			_url = kUtils.ForceSecureProtocol(_url);
		}
		
		for (var i = 0; i < downloads.Length; i++) {
			if (downloads[i].url == _url) {
				return downloads[i];
			}
		}
		return new DownloadStruct(_url, _version, _crc, _downloadsToWait);

	} // CreateDownload
	
	public virtual void AddDownload (DownloadStruct _download) {

		var exists = false;
		// Duplicates are detected by reference, not by URL.
		foreach (DownloadStruct download in downloads) if (download == _download) exists = true;
		if (!exists) downloads = (DownloadStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(DownloadStruct), downloads, new DownloadStruct[] {_download});

	} // AddDownload

	public virtual void RemoveDownload (DownloadStruct _download) {

		var list = new DownloadStruct[] {};
		// Builds a new array that leaves out every reference to the given download.
		foreach (DownloadStruct download in downloads) if (download != _download) list = (DownloadStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(DownloadStruct), list, new DownloadStruct[] {download});
		downloads = list;

	} // RemoveDownload

	/// <summary>
	/// Downloads that are not read-only are dropped from the registry without being disposed.
	/// </summary>
	public virtual void ClearDownloads () {

		var list = new DownloadStruct[] {};
		for (var i = 0; i < downloads.Length; i++) if (downloads[i].IsReadOnly()) list = (DownloadStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(DownloadStruct), list, new DownloadStruct[] {downloads[i]});
		downloads = list;

	} // ClearDownloads

	public virtual void DeleteDownloadedFiles () {

		if (Directory.Exists(downloadDirectory)) {
			String[] files = Directory.GetFiles(downloadDirectory);
			// Removes only the files directly in the temp folder.
			foreach (String file in files) if (File.Exists(file)) File.Delete(file);
		}

	} // DeleteDownloadedFiles

	public override void Update () {
		// The loop runs over the array read at its start. Because AddDownload and RemoveDownload
		// replace the field, changes made during the loop take effect on the next frame.
		foreach (DownloadStruct download in downloads) {
			download.UpdateFromWWW();
		}
	} // Update

	public virtual void SetSecureProtocolForcing (bool _state) {
		forceSecureProtocol = _state;
	} // SetSecureProtocolForcing

	public override void Main () {}
	
} // kDownloadManager
