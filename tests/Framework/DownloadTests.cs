using System.IO;
using UnityEngine;
using Xunit;

// Downloads (kDownloadManager/DownloadStruct through the stand-in WWW) and external files (kExternal).
// The scene holds the RenderPlayer object with its download manager, as the first scene does.
public class DownloadTests : SceneTest
{
	public DownloadTests()
	{
		kExternal.files.Clear();
	}

	static kDownloadManager Player()
	{
		GameObject player = Make("RenderPlayer");
		kDownloadManager downloadManager = player.AddComponent<kDownloadManager>();
		player.AddComponent<RenderPlayer>();
		return downloadManager;
	}

	static void Png(string path)
	{
		Texture2D texture = new Texture2D(3, 2);
		texture.SetPixel(2, 1, Color.red);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, texture.EncodeToPNG());
	}

	// A file and a web text, a web image read as a texture, a missing file's error (also through the proxy); a finished
	// download is given again for its URL; the server's session cookie becomes the player's URL postfix.
	[Fact]
	public void DownloadsByUrlAndExtension()
	{
		FrameworkData.CopyProject(Application.dataFolder);
		Png(Path.Combine(Application.dataFolder, "images", "dot.png"));
		kDownloadManager downloadManager = Player();
		Frames(1);
		downloadManager.SetSecureProtocolForcing(false);

		using (var server = new TestHttpServer(Application.dataFolder))
		{
			DownloadStruct file = downloadManager.CreateDownload("file://" + Path.Combine(Application.dataFolder, "texts", "note.txt"));
			DownloadStruct web = downloadManager.CreateDownload(server.url + "texts/note.txt");
			DownloadStruct image = downloadManager.CreateDownload(server.url + "images/dot.png");
			DownloadStruct missing = downloadManager.CreateDownload(server.url + "texts/none.txt");

			TestHttpServer.FramesUntil(() => file.isDone && web.isDone && image.isDone && missing.isDone);
			Assert.Same(web, downloadManager.CreateDownload(server.url + "texts/note.txt"));

			Assert.Equal("A note\n", file.text);
			Assert.Equal("A note\n", web.text);
			Assert.Equal(new[] { 3, 2 }, new[] { image.texture.width, image.texture.height });
			Assert.Equal(1f, image.texture.GetPixel(2, 1).r);
			Assert.False(string.IsNullOrEmpty(missing.error));
			Assert.Null(web.error);
			Assert.Equal(1f, web.progress);
			Assert.StartsWith("?PHPSESSID=s123&SID=s123&", RenderPlayer.renderPlayer.GetUrlSessionPostFix());

			downloadManager.useProxy = true;
			DownloadStruct missingImage = downloadManager.CreateDownload(server.url + "images/none.png");
			TestHttpServer.FramesUntil(() => missingImage.isDone);
			Assert.False(string.IsNullOrEmpty(missingImage.error));
		}
	}

	// Without a proxy the download manager asks for https.
	[Fact]
	public void SecureProtocolIsForced()
	{
		kDownloadManager downloadManager = Player();
		Frames(1);
		string url;
		using (var server = new TestHttpServer(Application.dataFolder))
			url = server.url;

		DownloadStruct download = downloadManager.CreateDownload(url + "a.txt");
		TestHttpServer.FramesUntil(() => download.isDone);

		Assert.Equal(url.Replace("http://", "https://") + "a.txt", download.url);
		Assert.NotNull(download.error);
	}

	// External files by id: a text, a texture and a language's Ogg narration (decoded by NVorbis into a streamed clip)
	// from the project's folder, announced by the loaded event (again from the store, as cached); a missing file (tried
	// again under the upper-case language) gives the error event.
	[Fact]
	public void ExternalFilesLoadByIdAndAnnounce()
	{
		FrameworkData.CopyProject(Application.dataFolder);
		Png(Path.Combine(Application.dataFolder, "images", "dot.png"));
		File.WriteAllBytes(Path.Combine(Application.dataFolder, "languages", "hu", "narration.ogg"), TinyOgg.Make(10, out int samples));
		Player();
		GameObject root = ServiceScene.Build(typeof(kData), typeof(kControl), typeof(kDataSource), typeof(kExternal));
		EventLog log = root.GetComponent<EventLog>();
		root.SetActive(true);
		kExternal external = root.GetComponent<kExternal>();

		external.LoadText("note", "texts/note.txt");
		external.LoadTexture("dot", "images/dot.png");
		external.LoadText("hu-note", "note.txt", "hu");
		external.LoadAudio("narration", "narration.ogg", "HU", false, false, ExternalAudioType.Audio);
		TestHttpServer.FramesUntil(() => log.Count("OnExternalLoaded") == 3 && log.Count("OnExternalLoadError") == 1);

		object[] loaded = log.events.Find(e => e.Key == "OnExternalLoaded" && (string)e.Value[0] == "note").Value;
		Assert.Equal(FileType.Text, loaded[2]);
		Assert.Equal("A note\n", ((ExternalFileStruct)loaded[3]).text);
		Assert.False((bool)loaded[4]);
		Assert.Equal(FileType.Texture, external.GetLoadById("dot").type);
		Assert.Equal(3, external.GetLoadById("dot").texture.width);
		object[] error = log.Last("OnExternalLoadError");
		Assert.Equal(new object[] { "hu-note", FileType.Text }, new[] { error[0], error[2] });
		Assert.EndsWith("/languages/hu/note.txt", (string)error[1]);
		Assert.False(external.IsLoaded("hu-note"));
		ExternalFileStruct narration = external.GetLoadById("narration");
		Assert.Equal(FileType.Audio, narration.type);
		Assert.Equal(new object[] { "narration", samples / 8000f }, new object[] { narration.audioClip.name, narration.audioClip.length });
		float[] buffer = new float[256];
		narration.OnAudioRead(buffer);
		Assert.Equal(256, narration.vorbis.SamplePosition);

		external.LoadText("note", "texts/note.txt");
		Frames(1);
		Assert.True((bool)log.Last("OnExternalLoaded")[4]);
		external.Unload("note");
		Assert.False(external.IsLoaded("note"));
	}
}
