using UnityEngine;
using System.IO;
using NVorbis;

[System.Serializable]
public class ExternalFileStruct  {

	public string id = string.Empty;
	public string url = string.Empty;
	public FileType type = FileType.None;
	public byte[] raw;
	public string text = string.Empty;
	public Texture2D texture;
	public AudioClip audioClip;
	public WWW www;
	public bool audioClipThreeD;
	public VorbisReader vorbis;

	private DownloadStruct download;

	/// <summary>
	/// Null or empty content is ignored, so earlier content and type stay as they were. The other
	/// content fields are not cleared.
	/// </summary>
	public virtual void SetContent (byte[] content) {
		if (content != null) {
			raw = content;
			type = FileType.Raw;
		}
	} // SetContent

	public virtual void SetContent (string content) {
		if (!string.IsNullOrEmpty(content)) {
			text = content;
			type = FileType.Text;
		}
	} // SetContent


	public virtual void SetContent (Texture2D content) {
		if (content) {
			texture = content;
			type = FileType.Texture;
		}
	} // SetContent

	public virtual void SetContent (AudioClip content) {
		if (content) {
			audioClip = content;
			type = FileType.Audio;
		}
	} // SetContent

	public virtual void ClearContent () {
		raw = null;
		text = string.Empty;
		texture = null;
		audioClip = null;
		type = FileType.None;
	} // ClearContent

	/// <summary>
	/// Nothing happens when there is no download or no extension, so the download is kept for a
	/// later call. After a clip is made, the download is dropped and further calls do nothing.
	/// </summary>
	public virtual void GetAudioClip (ExternalAudioType audioType) {
		if (download != null) {
			string extension = kUtils.ExtractExtension(download.url);
			if (download.isDone || kExternalAudioTypeExtensions.GetAudioType(extension) == AudioType.OGGVORBIS)
				if (extension.Length > 0) {
					if (kExternalAudioTypeExtensions.GetAudioType(extension) == AudioType.OGGVORBIS) {
						MemoryStream ms = new MemoryStream(download.bytes);
						vorbis = new VorbisReader(ms, false);
						int channels = vorbis.Channels;
						int samplerate = vorbis.SampleRate;
						int totalSamples = (int)vorbis.TotalSamples;
						// The clip is streamed, so Unity pulls samples through OnAudioRead and
						// seeks through OnAudioSetPosition.
						audioClip = AudioClip.Create("ogg", totalSamples / (int)channels, channels, samplerate, false, true, OnAudioRead, OnAudioSetPosition);  
					} else audioClip = download.GetAudioClip(audioClipThreeD, true, kExternalAudioTypeExtensions.GetAudioType(extension));		
					type = FileType.Audio;
					if (audioClip) audioClip.name = kUtils.ExtractFileName(id);
					download = null;
				}
		}
	} // GetAudioClip

	public virtual DownloadStruct GetDownload () {
		return download;
	} // GetDownload

	public virtual void SetDownload (DownloadStruct _download) {
		download = _download;
	} // SetDownload

	/// <summary>
	/// An out-of-range exception from the reader is swallowed, leaving the rest of the buffer as it
	/// was.
	/// </summary>
	public virtual void OnAudioRead (float[] buffer) {
		try {
			vorbis.ReadSamples(buffer, 0, buffer.Length);
		} catch (System.ArgumentOutOfRangeException) {
		}
	} // OnAudioRead

	public virtual void OnAudioSetPosition (int newPosition) {
		vorbis.DecodedPosition = newPosition;
	} // OnAudioSetPosition

} // ExternalFileStruct
