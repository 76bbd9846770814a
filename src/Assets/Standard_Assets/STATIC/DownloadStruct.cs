using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

[System.Serializable]
public class DownloadStruct {

	[HideInInspector]
	public string name;
	public AssetBundle assetBundle;
	public AudioClip audioClip;
	[HideInInspector]
	public byte[] bytes;
	public string error;
	public bool isDone;
	public object movie;
	public float progress;
	[HideInInspector]
	public string text;
	public Texture2D texture;
	public string url;

	/// <summary>
	/// Stays Text when SetWWWType meets an unrecognised extension.
	/// </summary>
	protected WWWType wwwType = WWWType.Text;
	/// <summary>
	/// Null on the proxy path until the background file download succeeds and UpdateFromWWW opens
	/// the local copy.
	/// </summary>
	protected WWW www;
	protected WebClient client;
	protected kDownloadManager downloadManager;
	/// <summary>
	/// Set only for proxied non-text downloads; DeleteLocalFile checks that it is non-empty.
	/// </summary>
	protected string localFilePath = string.Empty;
	protected bool readOnly = false;
	/// <summary>
	/// Set by DownloadFileCallback on success; UpdateFromWWW uses it as the signal to open the
	/// local file.
	/// </summary>
	protected bool fileDownloaded = false;
	protected bool useCache = false;
	/// <summary>
	/// Stays true until a session ID is captured, which forces the session check in UpdateFromWWW
	/// even when a session postfix already exists.
	/// </summary>
	protected bool useSpecialAccount = false;
	protected int cacheVersion;
	protected int cacheCrc;
	/// <summary>
	/// Filled by SetDownloadsToWait with the registered downloads whose URLs match.
	/// </summary>
	protected DownloadStruct[] downloadsToWait = new DownloadStruct[] {};

	/// <summary>
	/// Overloads without a version and crc pass fromCache false; the ones with them request
	/// caching, which Initialize may still turn off.
	/// </summary>
	public DownloadStruct(string _url) {
		Initialize(_url, 0, 0, false, new string[] {});
	} // DownloadStruct

	public DownloadStruct(string _url, string[] _downloadsToWait) {
		Initialize(_url, 0, 0, false, _downloadsToWait);
	} // DownloadStruct

	public DownloadStruct(string _url, int _version, int _crc) {
		Initialize(_url, _version, _crc, true, new string[] {});
	} // DownloadStruct

	public DownloadStruct(string _url, int _version, int _crc, string[] _downloadsToWait) {
		Initialize(_url, _version, _crc, true, _downloadsToWait);
	} // DownloadStruct

	/// <summary>
	/// Yields one frame at a time and never polls by itself, so something else must drive
	/// UpdateFromWWW. Once done, a proxied non-text download removes its local copy.
	/// </summary>
	public virtual IEnumerator WaitForDownload() {

		while (!isDone) {
			yield return null;
		} // while

		if (downloadManager.UseProxy(url) && wwwType != WWWType.Text) DeleteLocalFile();

	} // IEnumerator

	/// <summary>
	/// For each requested URL, every registered download with an equal url is appended. Unmatched
	/// URLs add nothing, and duplicate registrations add several entries.
	/// </summary>
	public virtual void SetDownloadsToWait(string[] _downloadsToWait) {

		if (downloadManager == null) SetDownloadManager();

		downloadsToWait = new DownloadStruct[0];
		
		for (var i = 0; i < _downloadsToWait.Length; i++) {
			for (var j = 0; j < downloadManager.downloads.Length; j++) {
				if (kUtils.StringsEqual(_downloadsToWait[i], downloadManager.downloads[j].url)) {
					downloadsToWait = (DownloadStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(DownloadStruct), downloadsToWait, new DownloadStruct[] {downloadManager.downloads[j]});
				} // if
			} // for j
		} // for i

	} // SetDownloadsToWait

	public virtual void SetDownloadManager () {
		downloadManager = RenderPlayer.downloadManager;
	} // SetDownloadManager

	public virtual void Initialize (string _url, int _version, int _crc, bool _fromCache, string[] _downloadsToWait) {

		_url = _url.Replace("file://jar:", "jar:file://");

		// With a special account set, the query and fragment are dropped and credentials appended.
		// The stored account is then reset to empty strings, so it reaches only one download.
		if (RenderPlayer.renderPlayer.HasSpecialAccount() && _url.IndexOf("text2speech") == -1) {

			useSpecialAccount = true;
			string[] specialAccount = RenderPlayer.renderPlayer.GetSpecialAccount();

			// Split on the '?' character; element 0 is everything before the first one.
			if (_url.IndexOf("?") > -1) _url = _url.Split( "?" [0])[0];
			if (_url.IndexOf("#") > -1) _url = _url.Split( "#" [0])[0];

			_url = _url + "?loginname=" + specialAccount[0] + "&password=" + specialAccount[1];
			string[] account = new string[] {"", ""};
			RenderPlayer.renderPlayer.SetSpecialAccount(account);

		} else if (
			(_url.IndexOf("?PHPSESSID=") == -1) 
			&& (_url.IndexOf("?") == -1) 
			&& (_url.IndexOf("#") == -1) 
			&& (_url.IndexOf("text2speech") == -1) 
			&& k.dataSource
		) {
			// The postfix is appended only to URLs that have no query, fragment or session ID, so
			// it never follows an existing query.
			_url = _url + k.dataSource.GetBundleUrlPostFix();
		}

		// Caching applies only to remote URLs; file-protocol and localhost URLs skip it even when
		// a version and crc were given.
		useCache = _fromCache && _url.IndexOf(kConstants.PROTOCOL_FILE) == -1 && _url.IndexOf("localhost:") == -1;
		cacheVersion = _version;
		cacheCrc = _crc;
		String parentDir = kUtils.ExtractDirectory(kUtils.ClearUrlParameterListFromEnd(_url));
		String fileName = kUtils.ExtractFileName(kUtils.ClearUrlParameterListFromEnd(_url));
		name = fileName;

		// The type must be known before the proxy branch, since it decides between a blocking text
		// fetch and an async file download.
		SetWWWType(_url);
		if (downloadManager == null) SetDownloadManager();
		// Registered before the transfer starts, so failed downloads also stay in the manager's
		// list until Dispose.
		downloadManager.AddDownload(this);

		if (downloadManager.UseProxy(_url)) {

			url = _url;

			client = new WebClient();
			client.Encoding = System.Text.Encoding.UTF8;
			client.Proxy = downloadManager.GetProxy();
			client.Headers[HttpRequestHeader.UserAgent] = "UnityPlayer_M3D_Proxy";

			// This callback is process-wide, so it governs every HTTPS request made through
			// ServicePointManager, not just this client.
			ServicePointManager.ServerCertificateValidationCallback = MyRemoteCertificateValidationCallback;
			
			if (wwwType == WWWType.Text) {
				
				// Blocks the caller. isDone and progress are set right away whatever the outcome,
				// and www stays null, so UpdateFromWWW does nothing further.
				try {
					bytes = client.DownloadData(_url);
					text = new StreamReader(new MemoryStream(bytes), client.Encoding).ReadToEnd();
				} catch (Exception e) {
					Debug.LogError("************************** Download Exception **************************\n" + e + "\n************************************************************************");
					error = "404 - Not found: " + _url;
				}
				
				isDone = true;
				progress = 1;
			}
			else {

				if (!Directory.Exists(downloadManager.GetDownloadDirectory())) Directory.CreateDirectory(downloadManager.GetDownloadDirectory());

				try {

					localFilePath = downloadManager.GetDownloadDirectory() + fileName;
				
					if (File.Exists(localFilePath)) {
						string baseFileName = downloadManager.GetDownloadDirectory() + kUtils.ExtractName(fileName);
						string extension = kUtils.ExtractExtension(fileName);
						// Adds _1, _2… until the name is free; with b.a3d and b_1.a3d present,
						// b_2.a3d is used.
						for (int i = 1; File.Exists(localFilePath); i++) localFilePath = baseFileName + "_" + i + "." + extension;
					} // if

					Uri uri = new Uri(_url);
					client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.DownloadProgressChanged);
					client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.DownloadFileCallback);
					// Runs in the background; the two handlers update progress and fileDownloaded
					// as events arrive.
					client.DownloadFileAsync(uri, localFilePath);

				} catch (Exception e) {
					Debug.LogError("************************** Download Exception **************************\n" + e + "\n************************************************************************");
					error = "404 - Not found.";
					isDone = true;
					progress = 1;
				}
			}

		} else {
			// Only cached bundles use LoadFromCacheOrDownload; the int crc is reinterpreted as
			// uint.
			if (useCache && wwwType == WWWType.Bundle) www = WWW.LoadFromCacheOrDownload(_url, _version, (uint)_crc);
			else www = new WWW(_url);
			// Called once immediately so the fields reflect a WWW that has already finished.
			UpdateFromWWW();
		}

	} // Initialize

	/// <summary>
	/// With no policy errors the certificate is accepted. Any other error, or a missing chain,
	/// rejects it. For chain errors alone, each status other than RevocationStatusUnknown triggers
	/// a rebuild with online revocation checks over the whole chain and a one-minute retrieval
	/// timeout; the first failed build rejects.
	/// </summary>
	public virtual bool MyRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {

		var isOk = true;

		// If there are errors in the certificate chain, look at each error to determine the cause.
		if (sslPolicyErrors != SslPolicyErrors.None) {
			if (sslPolicyErrors != SslPolicyErrors.RemoteCertificateChainErrors || chain == null) return false;
			for (var i = 0; i < chain.ChainStatus.Length; i++) {
				if (chain.ChainStatus[i].Status == X509ChainStatusFlags.RevocationStatusUnknown) {
					continue;
				}
				chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
				chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
				chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
				chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
				if (!chain.Build((X509Certificate2)certificate)) {
					isOk = false;
					break;
				}
			}
		}
		return isOk;
		
	} // MyRemoteCertificateValidationCallback

	public virtual void SetWWWType (string _url) {
		// Lowercased, so "JPG" gives Image. An empty extension gives Text, and unknown extensions
		// keep the previous type.
		String extension = kUtils.ExtractExtension(kUtils.ClearUrlParameterListFromEnd(_url)).ToLower();
		if (extension == "txt" || extension == "xml" || extension == "php" || extension == string.Empty) wwwType = WWWType.Text;
		else if (extension == "png" || extension == "jpg" || extension == "jpeg") wwwType = WWWType.Image;
		else if (extension == "mpg" || extension == "mpeg") wwwType = WWWType.Movie;
		else if (extension == "ogg" || extension == "mp3") wwwType = WWWType.Audio;
		else if (extension == "zip") wwwType = WWWType.Raw;
		else if (extension == "d3d" || extension == "a3d" || extension == "i3d" || extension == "w3d") wwwType = WWWType.Bundle;
	} // SetWWWType

	public virtual void DownloadProgressChanged(System.Object sender, DownloadProgressChangedEventArgs e) {

		float receivedBytes;
		float bytesToReceive;

		float.TryParse(e.BytesReceived.ToString(), out receivedBytes);
		float.TryParse(e.TotalBytesToReceive.ToString(), out bytesToReceive);

		// A plain ratio, not clamped; 512 of 2048 bytes gives 0.25.
		progress = (receivedBytes / bytesToReceive);

	} // DownloadProgressChanged

	/// <summary>
	/// On error the download is marked finished so waiters stop. On success only fileDownloaded is
	/// set, and isDone stays false until UpdateFromWWW reads the local file.
	/// </summary>
	public virtual void DownloadFileCallback(System.Object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
		if (e.Error != null) {
			error = "404 - Not found: " + url;
			progress = 1;
			isDone = true;
			return;
		}
		fileDownloaded = true;
	} // DownloadFileCallback

	public virtual void DeleteLocalFile() {
		if (!kUtils.StringEmpty(localFilePath) && File.Exists(localFilePath)) File.Delete(localFilePath);
	} // DeleteLocalFile

	/// <summary>
	/// Unregisters the download and releases the WWW; the client and any local file are left as
	/// they are.
	/// </summary>
	public virtual void Dispose() {
		
		if (downloadManager == null) SetDownloadManager();

		downloadManager.RemoveDownload(this);
		if (www != null) www.Dispose();

	} // Dispose

	/// <summary>
	/// These read www directly, which is null for proxied text and until the local file has been
	/// opened.
	/// </summary>
	public virtual AudioClip GetAudioClip(bool _threeD) {
		return www.GetAudioClip(_threeD);
	} // GetAudioClip

	public virtual AudioClip GetAudioClip(bool _threeD, bool _stream) {
		return www.GetAudioClip(_threeD, _stream);
	} // GetAudioClip

	public virtual AudioClip GetAudioClip(bool _threeD, bool _stream, AudioType _audioType) {
		return www.GetAudioClip(_threeD, _stream, _audioType);
	} // GetAudioClip

	public virtual void LoadImageIntoTexture(Texture2D _texture) {
		_texture = texture;
	} // LoadImageIntoTexture

	public virtual Texture2D GetTexture() {
		return texture;
	} // GetTexture

	/// <summary>
	/// WWW cookies are checked first. The client's Set-Cookie header is used only when there is no
	/// WWW: it is split on commas, and the text after the 10-character "PHPSESSID=" up to the first
	/// ';' is taken, the last match winning. "PHPSESSID=abc; path=/" gives "abc".
	/// </summary>
	public virtual string GetSessionID() {

		string sessionId = string.Empty;
		Dictionary<string, string> cookies = UnityCookies.ParseCookies(www);
		if (cookies.ContainsKey("PHPSESSID")) sessionId = cookies["PHPSESSID"];
		else if (www == null && client != null && client.ResponseHeaders != null && client.ResponseHeaders["Set-Cookie"] != null)
			foreach (string cookie in client.ResponseHeaders["Set-Cookie"].Split(',')) if (cookie.Trim().StartsWith("PHPSESSID=")) sessionId = cookie.Trim().Substring(10).Split(';')[0];
		
		return sessionId;

	} // GetSessionID

	public virtual void UpdateFromWWW () {

		// Opens the finished local file through WWW once, using the same cache choice as a direct
		// download.
		if (fileDownloaded && www == null) {
			if (useCache && wwwType == WWWType.Bundle) www = WWW.LoadFromCacheOrDownload(kConstants.PROTOCOL_FILE + "/" + WWW.UnEscapeURL(localFilePath), cacheVersion, (uint)cacheCrc);
			else www = new WWW(kConstants.PROTOCOL_FILE + "/" + WWW.UnEscapeURL(localFilePath));
		}
		// The isDone guard keeps the results from being copied more than once.
		if (www != null && !isDone) {
			
			if (www.isDone) {

				// For proxied files this replaces url with the local-file URL.
				url = www.url;
				error = www.error;

				// The session is captured when no session postfix exists yet, or after a
				// special-account login. A postfix containing the query key has the parameters
				// appended with '&'; otherwise it is replaced by a new query.
				if (!RenderPlayer.renderPlayer.HasUrlSessionIdInPostFix() || useSpecialAccount) {
					string sessionId = GetSessionID();
					if (!kUtils.StringEmpty(sessionId)) {
						if (RenderPlayer.renderPlayer.GetUrlSessionPostFix().IndexOf("mozabook_query=") > -1) RenderPlayer.renderPlayer.SetUrlSessionPostFix(RenderPlayer.renderPlayer.GetUrlSessionPostFix() + "&PHPSESSID=" + sessionId + "&SID=" + sessionId + "&" + kConstants.RENDERPLAYER_VERSION_ID + "=" + RenderPlayer.renderPlayer.versionNumberPrefix + "." + RenderPlayer.renderPlayer.versionNumber);
						else RenderPlayer.renderPlayer.SetUrlSessionPostFix("?PHPSESSID=" + sessionId + "&SID=" + sessionId + "&" + kConstants.RENDERPLAYER_VERSION_ID + "=" + RenderPlayer.renderPlayer.versionNumberPrefix + "." + RenderPlayer.renderPlayer.versionNumber);
						RenderPlayer.renderPlayer.SetSessionID(sessionId);
						useSpecialAccount = false;
					}
				}

				// The payload is copied only when there is no error; bundles skip bytes.
				if (String.IsNullOrEmpty(www.error)) {

					if (wwwType != WWWType.Bundle) bytes = www.bytes;

					if (wwwType == WWWType.Bundle) assetBundle = www.assetBundle;
					if (wwwType == WWWType.Text) text = www.text;
					if (wwwType == WWWType.Image) texture = www.texture;
					// Streamed when the name contains "music", and always decoded as OGG Vorbis.
					if (wwwType == WWWType.Audio) audioClip = www.GetAudioClip(false, name.IndexOf("music") > -1, AudioType.OGGVORBIS);

				}
			}

			if (downloadManager == null) SetDownloadManager();

			// Proxied progress comes from the WebClient events, so the local-file read's progress
			// is not copied.
			if (!downloadManager.UseProxy(url)) progress = www.progress;
			isDone = www.isDone;

		}

	} // UpdateFromWWW

	public virtual void SetReadOnly(bool _state) {
		readOnly = _state;
	} // SetReadOnly

	public virtual bool IsReadOnly() {
		return readOnly;
	} // IsReadOnly

} // DownloadStruct
