// Stand-in for the RAConnection CA client: the document storage's work on its data folder.
using System.Security.Cryptography.X509Certificates;
using RAConnection.Exceptions;
using RAConnection.Storage;
using RAConnection.Storage.PutCertificateAgreement;
using RAConnection.Storage.PutCertificateRequest;

namespace RAConnection.Server;

/// <summary>Keeps each request's documents in requests/ID/ as files, with what was sent about them in a JSON file.</summary>
internal sealed partial class ServerFolder
{
    private object? PutCertificateRequest(PutCertificateRequestReq request, X509Certificate2 signer)
    {
        string reqId = request.ReqId ?? throw new RAConnectionException("PutCertificateRequest: no request id.");
        SaveFile(reqId, "protocol", request.Protocol);
        for (int i = 0; i < request.AdditionalDocuments.Count; i++)
        {
            var doc = request.AdditionalDocuments[i];
            SaveFile(reqId, $"document{i + 1}-{doc.Type}", doc);
            if (doc.SignatureData is { } sig)
                File.WriteAllBytes(PathOf("requests", reqId, $"document{i + 1}-{doc.Type}.p7s"), Convert.FromBase64String(sig));
        }

        Write(new { request.ReqId, request.CertType, request.CertProfile, request.PayParent, request.OperatorCertificate, Sender = signer.Subject, Received = DateTime.UtcNow },
            "requests", reqId, "request.json");
        return null;
    }

    private object? PutCertificateAgreement(PutCertAgreementReq request, X509Certificate2 signer)
    {
        string reqId = request.ReqId ?? throw new RAConnectionException("PutCertificateAgreement: no request id.");
        SaveFile(reqId, "agreement", request.Agreement ?? throw new RAConnectionException("PutCertificateAgreement: no agreement."));
        SaveFile(reqId, "consent-of-mpsv", request.ConsentOfMpsv);
        SaveFile(reqId, "replacement-protocol", request.Protocol);
        Write(new { request.ReqId, request.CertType, request.ApplicantCertificate, request.IssuedCertificate, request.OperatorCertificate, Sender = signer.Subject, Received = DateTime.UtcNow },
            "requests", reqId, "agreement.json");
        return null;
    }

    private void SaveFile(string reqId, string name, StorageFileObject? file)
    {
        if (file?.Data is null)
            return;
        Directory.CreateDirectory(PathOf("requests", reqId));
        File.WriteAllBytes(PathOf("requests", reqId, $"{name}.{file.Format.ToString().ToLowerInvariant()}"), Convert.FromBase64String(file.Data));
    }
}
