// Stands in for the CA's e-mail verification server (Otp4ev): SicaConnector.CheckEmailVerificationStatusAsync
// posts its is_checked request (XML) to Urls:<environment>:Otp4ev over HTTP. No such server can be had here,
// so this one answers from the e-mail verification records (otp.json) of the SICA stand-in's data folder
// (stubs/RAConnection), on 127.0.0.1 only:
//   POST /                 the request XML, answered by that folder's server (<OK> with the Status, or <Error>)
//   GET  /confirm?token=T  the confirmation link in the "e-mail" that the SICA stand-in writes into the
//                          folder's mail/ for each verification request: opening it confirms that e-mail
// On start it writes its address into the folder (otp4ev.url), from which the SICA stand-in makes the links.
// Usage: Otp4evServer <port> <SICA data folder>
using System.Net;
using System.Text;
using RAConnection.Server;

namespace Otp4evServer;

public static class Program
{
    public static async Task Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("Usage: Otp4evServer <port> <SICA data folder>");
            Environment.Exit(2);
        }

        using var listener = Start(int.Parse(args[0]), args[1]);
        Console.WriteLine($"E-mail verification for {Path.GetFullPath(args[1])} on {listener.Prefixes.Single()}");
        await Task.Delay(Timeout.Infinite);
    }

    /// <summary>Serves the SICA folder on 127.0.0.1:port until the listener is closed.</summary>
    public static HttpListener Start(int port, string folder)
    {
        var server = new ServerFolder(Path.GetFullPath(folder));
        var listener = new HttpListener();
        string url = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(url);
        listener.Start();
        server.OtpListening(url);
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                try
                {
                    Answer(context, server);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url?.PathAndQuery} {context.Response.StatusCode}");
                context.Response.Close();
            }
        });
        return listener;
    }

    private static void Answer(HttpListenerContext context, ServerFolder server)
    {
        var request = context.Request;
        if (request.HttpMethod == "POST")
        {
            using var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            Write(context.Response, "application/xml", server.HandleXml(body.ToArray()));
        }
        else if (request.Url!.AbsolutePath == "/confirm" && server.OtpConfirm(request.QueryString["token"]) is { } confirmed)
        {
            Write(context.Response, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(confirmed + "\n"));
        }
        else
        {
            context.Response.StatusCode = 404;
        }
    }

    private static void Write(HttpListenerResponse response, string contentType, byte[] body)
    {
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body);
    }
}
