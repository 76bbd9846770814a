using System.Net;
using System.Net.Http;
using Xunit;

// The server stand-in's paths, asked as the program asks them: example hosts through the server as proxy.
public class ServerTests
{
	[Fact]
	public void ServesProjectFilesAndListsThroughTheProxy()
	{
		using (GalvoDexServer server = GalvoDexServer.Open())
		using (var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(server.url), UseProxy = true }))
		{
			string Get(string url) { HttpResponseMessage r = client.GetAsync(url).Result; return (int)r.StatusCode + " " + r.Content.ReadAsStringAsync().Result; }

			Assert.Equal("200 Bundles/3dmenu", Get("http://www.galvodex.example/elnono3D/MOZ/tool/3dmenu/bundles/android/3dmenu.a3d?PHPSESSID=s1"));
			Assert.StartsWith("200 { \"id\": \"koordinatarendszer\"", Get("http://bundles.example/m3d/WEB_NG/MOZ/math/koordinatarendszer/dbinit.js"));
			Assert.StartsWith("404", Get("http://www.galvodex.example/elnono3D/MOZ/tool/missing/bundles/android/missing.a3d"));
			Assert.Equal("200 MOZ", Get("http://bundles.example/list.php?testmode=0&platform=android"));
			Assert.Equal("200 math\ntool", Get("http://bundles.example/list.php?testmode=0&platform=android&main=MOZ&sub="));
			Assert.Equal("200 3dmenu", Get("http://bundles.example/list.php?testmode=0&platform=android&main=MOZ&sub=tool"));
			Assert.Equal("200 ", Get("http://bundles.example/list.php?testmode=0&platform=ios&main=MOZ&sub=tool"));
		}
	}
}
