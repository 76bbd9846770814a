using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// A test-owned web server on 127.0.0.1 (a free port): it serves the files of a folder, answers 404 for the rest,
// never answers under "/hang", and sets a PHPSESSID cookie.
public sealed class TestHttpServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;
	public readonly string url;
	public int requests;

	public TestHttpServer(string folder)
	{
		this.folder = folder;
		// Port 0 makes the system choose a free port. The probe is stopped so that the
		// HttpListener can bind to it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			// GetContext throws once Dispose closes the listener, and that ends the thread.
			try { context = listener.GetContext(); } catch (Exception) { return; }
			Interlocked.Increment(ref requests);
			string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
			// These requests are counted but never answered or closed, so the client waits until
			// its own timeout.
			if (path.StartsWith("hang")) continue;
			string file = Path.Combine(folder, path);
			// Headers are set before anything is written to the body.
			context.Response.Headers.Add("Set-Cookie", "PHPSESSID=s123; path=/");
			if (File.Exists(file))
			{
				byte[] body = File.ReadAllBytes(file);
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
			}
			else context.Response.StatusCode = 404;
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }

	// Steps frames until the condition holds, giving the network real time between them (at most 10 s).
	public static void FramesUntil(Func<bool> condition)
	{
		// 5000 steps with a 2 ms sleep each give at least 10 s.
		for (int i = 0; i < 5000 && !condition(); i++)
		{
			UnityEngine.EngineLoop.Run(1);
			Thread.Sleep(2);
		}
		Xunit.Assert.True(condition(), "condition not reached in 10 s");
	}
}
