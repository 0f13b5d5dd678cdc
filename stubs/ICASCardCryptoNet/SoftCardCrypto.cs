// Stand-in for ICASCardCryptoNet (outside smart-card library): the card operations done on the
// files of the software card store (DalneVo.CardStore).
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DalneVo;

namespace ICASCardCryptoNet;

internal sealed class SoftCardCrypto : ISCardCrypto
{
    private readonly string? _readerName;

    public SoftCardCrypto(string? readerName)
    {
        _readerName = readerName;
    }

    /// <summary>The card is looked up on every call, so a card put in or taken out is seen at once.</summary>
    private SoftCard Card
        => (_readerName is null
               ? CardStore.ListReaders().Select(CardStore.GetCard).FirstOrDefault(x => x is not null)
               : CardStore.GetCard(_readerName))
           ?? throw new InvalidOperationException($"No card is present in reader \"{_readerName}\".");

    public Task<string> GetCardNumberAsync()
        => Task.FromResult(Card.Number);

    public Task<List<string>> GetKeyContainersAsync()
        => Task.FromResult(Card.GetContainers());

    public Task<List<X509Certificate2>> GetKeyContainersCertificatesAsync(string containerName)
        => Task.FromResult(Card.GetContainerCertificates(containerName));

    public Task<List<X509Certificate2>> GetCertificatesAsync()
    {
        var card = Card;
        var result = new List<X509Certificate2>();
        foreach (var container in card.GetContainers())
        {
            var keys = card.GetKeys(container);
            foreach (var certificate in card.GetContainerCertificates(container))
            {
                var key = keys.FirstOrDefault(x => SoftCard.Matches(x.Key, certificate)).Key;
                if (key is not null)
                    result.Add(SoftCard.WithPrivateKey(certificate, key));
            }
        }
        return Task.FromResult(result);
    }

    public Task<X509Certificate2Collection> GetCardRootCertificatesAsync()
        => Task.FromResult(Card.GetRootCertificates());

    public async Task<byte[]> GetCardInfoQSCDAsync(bool encoded, string containerName, KeySpec keySpec)
    {
        var der = await File.ReadAllBytesAsync(Card.ContainerPath(containerName, $"{keySpec}.qscd"));
        return encoded ? der : System.Text.Encoding.ASCII.GetBytes(PemEncoding.WriteString("CERTIFICATE", der));
    }

    public async Task<bool> FindContainerAndImportCertAsync(byte[] certificate, byte[]? issuerIcf)
    {
        var card = Card;
        using var cert = X509CertificateLoader.LoadCertificate(certificate);
        var container = card.GetContainers()
            .FirstOrDefault(c => card.GetKeys(c).Any(k => SoftCard.Matches(k.Key, cert)));
        if (container is null)
            return false;

        await File.WriteAllTextAsync(card.ContainerPath(container, cert.Thumbprint + ".crt"), cert.ExportCertificatePem());
        if (issuerIcf is { Length: > 0 })
        {
            using var issuer = X509CertificateLoader.LoadCertificate(issuerIcf);
            await File.WriteAllTextAsync(Path.Combine(card.Directory, issuer.Thumbprint + ".crt"), issuer.ExportCertificatePem());
        }
        return true;
    }

    public byte[] ExportRequest(string containerName, KeySpec keySpec)
        => File.ReadAllBytes(Card.ContainerPath(containerName, $"{keySpec}.req"));
}
