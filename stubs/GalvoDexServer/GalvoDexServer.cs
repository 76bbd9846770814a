// Stand-in for the GalvoDex web servers (www.galvodex.example, bundles.example): Kestrel on 127.0.0.1, reached directly or as the program's proxy; it routes on the path.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public sealed partial class GalvoDexServer : IDisposable
{
	readonly WebApplication app;
	public readonly string url;
	public readonly Content content;
	public readonly Accounts accounts;

	GalvoDexServer(int port, string dataFolder)
	{
		content = new Content(dataFolder ?? Path.Combine(AppContext.BaseDirectory, "data"));
		accounts = new Accounts(content);
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls("http://127.0.0.1:" + port);
		app = builder.Build();
		app.Run(Answer);
		app.StartAsync().GetAwaiter().GetResult();
		url = app.Urls.First().TrimEnd('/');
	}

	public static GalvoDexServer Open(int port = 0, string dataFolder = null)
	{
		return new GalvoDexServer(port, dataFolder);
	}

	public void Dispose()
	{
		app.StopAsync().GetAwaiter().GetResult();
	}

	// By hand: dotnet run --project stubs/GalvoDexServer -- [--port N] [--data folder]
	public static void Main(string[] args)
	{
		int port = 0;
		string data = null;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--data") data = args[++i];
		}
		using (GalvoDexServer server = Open(port, data))
		{
			Console.WriteLine("GalvoDex server stand-in: " + server.url + " (set HTTP_PROXY=" + server.url + " for the program; Ctrl+C stops it)");
			server.app.WaitForShutdown();
		}
	}

	// A proxied request keeps the example host in its Host header and the path in its request line: the path alone decides.
	Task Answer(HttpContext context)
	{
		// Like the real web servers, a doubled slash counts as one (the app's bundle URL has "//elnono3D/").
		string path = System.Text.RegularExpressions.Regex.Replace(context.Request.Path.Value ?? "/", "/{2,}", "/");
		string query = context.Request.QueryString.HasValue ? context.Request.QueryString.Value.Substring(1) : string.Empty;

		if (path == "/")
			return Text(context, 200, "GalvoDex server stand-in");
		if (Is(path, "/Mobile/api/ping"))
			return Text(context, 200, "{\"ret\":true}");
		if (Is(path, "/Mobile/api/access"))
			return Text(context, 200, accounts.Access(Payload(query)));
		if (Is(path, "/Mobile/api/log"))
			return Text(context, 200, accounts.LogOpen(Payload(query)));
		if (Is(path, "/list.php"))
		{
			IQueryCollection q = context.Request.Query;
			return Text(context, 200, content.List(q["testmode"] == "1", q["platform"], q["main"], q["sub"]));
		}

		Task app = AppAnswer(context, path);
		if (app != null)
			return app;

		string file = content.FileFor(path);
		if (file == null)
			return Text(context, 404, "Not Found: " + path);
		context.Response.StatusCode = 200;
		context.Response.ContentType = Content.TypeOf(file);
		return context.Response.SendFileAsync(file);
	}

	static bool Is(string path, string route) { return string.Equals(path.TrimEnd('/'), route, StringComparison.OrdinalIgnoreCase); }

	// The API's request is "?<base64 of a JSON object>", maybe followed by "&name=value" parameters.
	static string Payload(string query)
	{
		string first = Uri.UnescapeDataString(query.Split('&')[0]);
		try { return Encoding.UTF8.GetString(Convert.FromBase64String(first)); }
		catch (FormatException) { return "{}"; }
	}

	static Task Text(HttpContext context, int status, string text)
	{
		context.Response.StatusCode = status;
		context.Response.ContentType = "text/plain; charset=utf-8";
		return context.Response.WriteAsync(text);
	}
}
