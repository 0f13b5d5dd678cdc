// Stand-in for the RAConnection CA client: what every connector shares (server URL, operator, RA, sending).
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using RAConnection.Abstraction;
using RAConnection.Abstraction.Models;
using RAConnection.Exceptions;
using RAConnection.Server;

namespace RAConnection;

/// <summary>
/// Sends the calls to the server at ServerUrl. The servers run in process on the data folder the
/// URL names (a file: URL or an absolute path); calls are signed by the OperatorSigner and carry
/// the RA code.
/// </summary>
public abstract class ConnectorBase : IConnector
{
    /// <summary>HTTP for the connector: file: URLs are answered by the in-process servers.</summary>
    protected readonly HttpClient _httpClient;

    protected ConnectorBase(ILoggerFactory? loggerFactory, string clientName, HttpClient httpClient)
    {
        Logger = (loggerFactory ?? NullLoggerFactory.Instance).CreateLogger(GetType());
        ClientName = clientName;
        _httpClient = new HttpClient(new LocalServerHandler(httpClient));
    }

    protected ILogger Logger { get; }

    public string ClientName { get; }

    public string? ServerUrl { get; set; }

    public IOperatorSigner? OperatorSigner { get; set; }

    public int? RaCode { get; set; }

    public virtual AnswerFormatLanguages AnswerLanguage { get; set; } = AnswerFormatLanguages.AnswerFormatLanguage_EN;

    protected void CheckServerUrl()
    {
        if (string.IsNullOrEmpty(ServerUrl))
            throw new RAConnectionException($"{GetType().Name}: the server URL is not set.", "CONNECTION");
    }

    protected void CheckOperatorSignerAndRaCode()
    {
        if (OperatorSigner is null)
            throw new RAConnectionException($"{GetType().Name}: no operator is signed in.", "SIGNATURE");
        if (RaCode is null)
            throw new RAConnectionException($"{GetType().Name}: the RA code is not set.", "RA");
    }

    /// <summary>The call's message: operation, RA code and data as JSON, signed by the operator when asked.</summary>
    internal byte[] Message(string operation, object? body, bool signed)
    {
        byte[] message = JsonSerializer.SerializeToUtf8Bytes(new Envelope
        {
            Op = operation,
            RaCode = RaCode,
            Body = body is null ? null : JsonSerializer.SerializeToElement(body, Json.Options)
        }, Json.Options);
        if (!signed)
            return message;
        if (OperatorSigner is null)
            throw new RAConnectionException($"{operation}: no operator is signed in.", "SIGNATURE");
        return OperatorSigner.Sign(message);
    }

    internal Task<T> SendAsync<T>(byte[] message, string? url = null)
    {
        string? server = url ?? ServerUrl;
        if (string.IsNullOrEmpty(server))
            throw new RAConnectionException($"{GetType().Name}: the server URL is not set.", "CONNECTION");
        Logger.LogDebug("Sending a request to {ServerUrl}", server);
        return Task.Run(() => JsonSerializer.Deserialize<T>(LocalServer.Handle(server, message), Json.Options)!);
    }

    internal Task<T> CallAsync<T>(string operation, object? body, bool signed = true) => SendAsync<T>(Message(operation, body, signed));

    internal Task CallAsync(string operation, object? body, bool signed = true) => SendAsync<object?>(Message(operation, body, signed));

    /// <summary>
    /// Sends an XML request: the signed message comes from getDataCallback when it has one (else it is
    /// made, signed if asked), and goes to putDataCallback when new or when overwrite is set.
    /// Returns the server's answer.
    /// </summary>
    protected async Task<byte[]> SendWithCacheCallbacks<T>(T request, bool sign, Func<Task<byte[]?>> getDataCallback, Func<byte[], Task> putDataCallback, bool overwrite)
    {
        CheckServerUrl();
        byte[]? message = await getDataCallback();
        bool cached = message is not null;
        if (message is null)
        {
            message = Encoding.UTF8.GetBytes(ToXml(request));
            if (sign)
                message = (OperatorSigner ?? throw new RAConnectionException("No operator is signed in.", "SIGNATURE")).Sign(message);
        }

        if (!cached || overwrite)
            await putDataCallback(message);
        string server = ServerUrl!;
        return await Task.Run(() => LocalServer.Handle(server, message));
    }

    private static string ToXml<T>(T request)
    {
        var serializer = new XmlSerializer(typeof(RequestRoot<T>));
        using var writer = new StringWriter();
        serializer.Serialize(writer, new RequestRoot<T> { Request = request }, new XmlSerializerNamespaces([System.Xml.XmlQualifiedName.Empty]));
        return writer.ToString();
    }

    /// <summary>Throws the server's error answer (&lt;Error&gt; with Code and Message).</summary>
    protected void ParseResponse(string response)
    {
        var root = XDocument.Parse(response).Root;
        if (root?.Name == "Error")
            throw new RAConnectionException(root.Element("Message")?.Value ?? "Error", root.Element("Code")?.Value);
    }

    protected T ParseResponse<T>(string response)
    {
        ParseResponse(response);
        return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(response))!;
    }
}
