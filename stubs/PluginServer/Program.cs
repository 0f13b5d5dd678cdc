// Stands in for the plug-in server that the program asks for the list of required plug-ins
// (PluginsOptions.RequiredPluginsUrl, read by PluginService.DownloadRequiredPluginsAsync) and then
// downloads each plug-in from as a zip (PluginRepository.DownloadPluginsAsync). No such server can be
// had here, so this one serves the plug-in zips that the plug-in builds make (manifest.json and the
// assembly at the zip's root) from a folder on this machine, on 127.0.0.1 only:
//   GET /plugins      the list: [{"id","name","details":[{"pluginVersion","talnevoVersion","downloadUrl"}]}],
//                     one entry per zip, name and version read from the zip's manifest.json
//   GET /NAME.zip     the zip itself
// Usage: PluginServer <port> <folder with the plug-in zips>
using System.IO.Compression;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PluginServer;

public static class Program
{
    public static async Task Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("Usage: PluginServer <port> <folder with the plug-in zips>");
            Environment.Exit(2);
        }

        int port = int.Parse(args[0]);
        string folder = Path.GetFullPath(args[1]);
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"Serving the plug-in zips in {folder}; list: http://127.0.0.1:{port}/plugins");

        while (true)
        {
            var context = await listener.GetContextAsync();
            try
            {
                Answer(context, port, folder);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url?.AbsolutePath} {context.Response.StatusCode}");
            context.Response.Close();
        }
    }

    private static void Answer(HttpListenerContext context, int port, string folder)
    {
        string path = Uri.UnescapeDataString(context.Request.Url!.AbsolutePath);
        if (path == "/plugins")
        {
            Write(context.Response, "application/json", JsonSerializer.SerializeToUtf8Bytes(RequiredPlugins(port, folder)));
            return;
        }

        string zip = Path.Combine(folder, Path.GetFileName(path));
        if (path.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) && File.Exists(zip))
        {
            Write(context.Response, "application/zip", File.ReadAllBytes(zip));
            return;
        }

        context.Response.StatusCode = 404;
    }

    private static JsonArray RequiredPlugins(int port, string folder)
    {
        var list = new JsonArray();
        foreach (string zip in Directory.GetFiles(folder, "*.zip").Order())
        {
            using var archive = ZipFile.OpenRead(zip);
            using var manifest = archive.GetEntry("manifest.json")!.Open();
            var json = JsonNode.Parse(manifest)!;
            string name = (string)json["name"]!;
            list.Add(new JsonObject
            {
                ["id"] = name,
                ["name"] = name,
                ["details"] = new JsonArray(new JsonObject
                {
                    ["pluginVersion"] = (string)json["version"]!,
                    // every program version from 1.0.0 on (checked when Plugins:VerifyPluginVersions is true)
                    ["talnevoVersion"] = "[1.0.0,)",
                    ["downloadUrl"] = $"http://127.0.0.1:{port}/{Uri.EscapeDataString(Path.GetFileName(zip))}",
                }),
            });
        }

        return list;
    }

    private static void Write(HttpListenerResponse response, string contentType, byte[] body)
    {
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body);
    }
}
