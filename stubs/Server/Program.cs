// Stands in for the game's server: the program and the host the tests start in-process.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace DalledexServer
{
	public static class ServerHost
	{
		/// <summary>Starts the stand-in on <paramref name="urls"/> (port 0 picks a free port) with a fresh state from seed.json.</summary>
		public static WebApplication Start(string urls = "http://127.0.0.1:0")
		{
			var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = System.AppContext.BaseDirectory });
			builder.WebHost.UseUrls(urls);
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			var state = new ServerState(System.IO.Path.Combine(System.AppContext.BaseDirectory, "seed.json"));
			builder.Services.AddSingleton(state);
			var app = builder.Build();
			// The servers GameConfig.changeServer names, led here (the Player's --named-servers), are answered under their paths
			// as under its own: ".../API/api/NAME" as "/API/api/NAME", ".../AssetBundle/…" as "/AssetBundle/…".
			app.Use((context, next) =>
			{
				string path = context.Request.Path.Value;
				int at = System.Math.Max(path.LastIndexOf("/API/api/"), path.IndexOf("/AssetBundle/"));
				if (at > 0) { context.Request.Path = path.Substring(at); }
				return next();
			});
			app.UseRouting();
			app.MapPost("/API/api/{path}", async (string path, HttpRequest request) =>
			{
				if (!Transport.Knows(path)) { return Results.NotFound(); }
				var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
				string param = form != null ? form["param"].ToString() : "";
				return Results.Text(Transport.Handle(state, path, param), "text/plain");
			});
			// Asset bundles the launch catalog names: the battle's plain data bundles (AssetRoutes), else a file listing the
			// bundle's assets ("Type name" a line).
			app.MapGet("/AssetBundle/{**path}", (string path) =>
			{
				if (AssetRoutes.Serve(state, System.IO.Path.GetFileName(path)) is string bundle) return Results.Text(bundle, "application/octet-stream");
				var file = System.IO.Path.GetFileNameWithoutExtension(path);
				var entry = JsonTree.Rows(state.Seed["asset_bundle"]).FirstOrDefault(b => string.Equals(JsonTree.Str(b["name"]).Split('/').Last(), file, System.StringComparison.OrdinalIgnoreCase));
				return entry == null ? Results.NotFound() : Results.Text(string.Join("\n", JsonTree.ListOf(JsonTree.Get(entry, "assets")).Select(JsonTree.Str)), "application/octet-stream");
			});
			app.StartAsync().GetAwaiter().GetResult();
			return app;
		}

		/// <summary>The address the started host listens on, e.g. "http://127.0.0.1:50123".</summary>
		public static string BaseUrl(WebApplication app)
		{
			return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
		}

		/// <summary>The in-memory state (users, sessions, raids, trades) of a started host.</summary>
		public static ServerState State(WebApplication app)
		{
			return app.Services.GetRequiredService<ServerState>();
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			var urls = "http://127.0.0.1:5080";
			for (int i = 0; i + 1 < args.Length; i++) { if (args[i] == "--urls") { urls = args[i + 1]; } }
			var app = ServerHost.Start(urls);
			// The settings it starts with: --maintenance, --lowest-app-version 1.0.2.0, --locked-device ID (as often as needed).
			var state = ServerHost.State(app);
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--maintenance") { state.Maintenance = true; }
				else if (args[i] == "--lowest-app-version" && i + 1 < args.Length) { state.LowestAppVersion = System.Version.Parse(args[++i]).ToString(); }
				else if (args[i] == "--locked-device" && i + 1 < args.Length) { state.LockedDevices.Add(args[++i]); }
			}
			System.Console.WriteLine("Server stand-in listening on " + ServerHost.BaseUrl(app) + "/API/api");
			app.WaitForShutdown();
		}
	}
}
