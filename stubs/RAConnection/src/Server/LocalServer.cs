// Stand-in for the RAConnection CA client: the CA's servers, run in process on a data folder.
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Serialization;
using RAConnection.Exceptions;

namespace RAConnection.Server;

/// <summary>A call to a server: the operation, the caller's RA and the operation's data.</summary>
internal sealed class Envelope
{
    public string Op { get; set; } = "";
    public int? RaCode { get; set; }
    public JsonElement? Body { get; set; }
}

internal static class Json
{
    public static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = true,
        Converters = { new JsonStringEnumConverter() }
    };
}

/// <summary>
/// Receives a message for the server at a URL (a file: URL or a path of a folder on this machine),
/// takes it out of its signature (the signer is the operator) and lets that folder's server answer.
/// JSON messages are the connectors' calls, XML messages the e-mail verification requests.
/// </summary>
internal static class LocalServer
{
    public static byte[] Handle(string url, byte[] message)
    {
        var server = new ServerFolder(FolderOf(url));
        X509Certificate2? signer = null;
        byte[] content = message;
        if (message.Length > 0 && message[0] == 0x30)
        {
            var cms = new SignedCms();
            cms.Decode(message);
            foreach (var signerInfo in cms.SignerInfos)
            {
                if (signerInfo.SignerIdentifier.Type == SubjectIdentifierType.NoSignature)
                    signerInfo.CheckHash();
                else
                    signerInfo.CheckSignature(true);
            }

            signer = cms.SignerInfos.Count > 0 && cms.SignerInfos[0].Certificate is { } c ? c : cms.Certificates.Count > 0 ? cms.Certificates[0] : null;
            content = cms.ContentInfo.Content;
        }

        if (content.AsSpan().StartsWith("\uFEFF"u8))
            content = content[3..];
        if (content.Length > 0 && content[0] == (byte)'<')
            return server.HandleXml(content);

        var envelope = JsonSerializer.Deserialize<Envelope>(content, Json.Options)!;
        object? answer = server.Handle(envelope, signer);
        return JsonSerializer.SerializeToUtf8Bytes(answer, Json.Options);
    }

    /// <summary>The folder a server URL names: file: URLs and absolute paths; other schemes have no server here.</summary>
    public static string FolderOf(string url)
    {
        if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
        {
            if (!uri.IsFile)
                throw new RAConnectionException($"No server can be reached at {url}: the servers are kept in folders (file: URLs).", "CONNECTION");
            return uri.LocalPath;
        }

        return Path.GetFullPath(url);
    }
}

/// <summary>One server's data folder: its records, its seeded look-up files and (for a CA) its test CA.</summary>
internal sealed partial class ServerFolder
{
    public ServerFolder(string root)
    {
        Root = root;
        Directory.CreateDirectory(root);
    }

    public string Root { get; }

    public string PathOf(params string[] parts) => Path.Combine([Root, .. parts]);

    public T? Read<T>(params string[] parts)
    {
        string path = PathOf(parts);
        return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), Json.Options) : default;
    }

    public void Write(object value, params string[] parts)
    {
        string path = PathOf(parts);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, JsonSerializer.Serialize(value, Json.Options));
    }

    /// <summary>A look-up file of this server; the first use copies it from the seed data.</summary>
    public T Seeded<T>(string name)
    {
        string path = PathOf(name);
        if (!File.Exists(path))
        {
            using var seed = typeof(ServerFolder).Assembly.GetManifestResourceStream("RAConnection.data." + name)
                             ?? throw new RAConnectionException($"No seed data {name} for the server in {Root}.");
            using var file = File.Create(path);
            seed.CopyTo(file);
        }

        return JsonSerializer.Deserialize<T>(File.ReadAllText(path), Json.Options)!;
    }

    private static T Body<T>(Envelope envelope) => envelope.Body is { } body ? body.Deserialize<T>(Json.Options)! : throw new RAConnectionException($"{envelope.Op}: no data.");

    private static X509Certificate2 Operator(Envelope envelope, X509Certificate2? signer)
        => signer ?? throw new RAConnectionException($"{envelope.Op}: the request is not signed by an operator.", "SIGNATURE");

    private static int Ra(Envelope envelope) => envelope.RaCode ?? throw new RAConnectionException($"{envelope.Op}: no RA code.", "RA");

    public object? Handle(Envelope e, X509Certificate2? signer) => e.Op switch
    {
        "TestCon" => TestCon(Body<CA.TestCon.TestConReq>(e)),
        "GetReqId" => GetReqId(Ra(e)),
        "PutReq" => PutReq(Body<CA.PutReq.PutReqReq>(e), Ra(e), Operator(e, signer)),
        "PutRenReq" => PutRenReq(Body<CA.PutRenReq.PutRenReqReq>(e), Ra(e), Operator(e, signer)),
        "GetCert" => GetCert(Body<CA.GetCert.GetCertReqBody>(e)),
        "GetProvCert" => GetProvCert(),
        "GetCert4Card" => GetCert4Card(Body<CA.GetCert4Card.GetCert4CardReq>(e)),
        "RevokeCert" => RevokeCert(Body<CA.RevokeCert.RevokeCertReq>(e), Operator(e, signer)),
        "CancelReq" => CancelReq(Body<string>(e), Operator(e, signer)),
        "GetSaveReq" => GetSaveReq(Body<string>(e)),
        "GetQscd" => GetQscd(),
        "GetQscdId" => GetQscdId(Body<string>(e)),
        "ControlOperator" => ControlOperator(Operator(e, signer), Ra(e)),
        "GetRaOperatorInfo" => GetRaOperatorInfo(Operator(e, signer)),
        "GetDataForRa" => GetDataForRa(Ra(e)),
        "GetPayParents" => GetPayParents(Body<BICA.GetPayParents.GetPayParentsReq>(e)),
        "GetCertHolder" => GetCertHolder(Body<BICA.GetCertHolderData.GetCertHolderReq>(e)),
        "GetDocument" => GetDocument(Body<string[]>(e)),
        "GetMandateConfiguration" => GetMandateConfiguration(),
        "GetProtocol" => GetProtocol(Body<BICA.GetProtocol.GetProtocolReq>(e)),
        "GetProofOfPayment" => GetProofOfPayment(Body<string[]>(e)),
        "IdentifyApplicant" => IdentifyApplicant(Body<IdP.Identification.IdentificationReq>(e)),
        "PutCertificateRequest" => PutCertificateRequest(Body<Storage.PutCertificateRequest.PutCertificateRequestReq>(e), Operator(e, signer)),
        "PutCertificateAgreement" => PutCertificateAgreement(Body<Storage.PutCertificateAgreement.PutCertAgreementReq>(e), Operator(e, signer)),
        _ => throw new RAConnectionException($"Unknown operation {e.Op}.")
    };

    /// <summary>The folder can be reached when a file can be written to it and removed again.</summary>
    private object? TestCon(CA.TestCon.TestConReq request)
    {
        string probe = PathOf(".testcon");
        File.WriteAllText(probe, string.Join(",", request.TestedSystems));
        File.Delete(probe);
        return null;
    }
}
