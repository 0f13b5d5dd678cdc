// Stand-in for the RAConnection CA client: HTTP for the connectors, with file: URLs answered by the in-process servers.
using System.Net;

namespace RAConnection.Server;

internal sealed class LocalServerHandler : HttpMessageHandler
{
    private readonly HttpClient _network;

    public LocalServerHandler(HttpClient network)
    {
        _network = network;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (request.RequestUri is not { IsFile: true } uri)
        {
            // The caller's client sends other URLs; a message is sent once, so it goes as a copy.
            var copy = new HttpRequestMessage(request.Method, request.RequestUri) { Content = request.Content, Version = request.Version };
            foreach (var header in request.Headers)
                copy.Headers.TryAddWithoutValidation(header.Key, header.Value);
            return await _network.SendAsync(copy, cancellationToken);
        }

        byte[] body = request.Content is null ? [] : await request.Content.ReadAsByteArrayAsync(cancellationToken);
        byte[] answer = await Task.Run(() => LocalServer.Handle(uri.LocalPath, body), cancellationToken);
        return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(answer), RequestMessage = request };
    }
}
