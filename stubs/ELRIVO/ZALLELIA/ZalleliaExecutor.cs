// Stand-in for ELRIVO.ZALLELIA (outside base library): the executor of PKI operations on card
// providers, here on the software card store (DalneVo.CardStore).
using System.Security.Cryptography.X509Certificates;
using DalneVo;
using ELRIVO.ZALLELIA.Enums;
using ELRIVO.ZALLELIA.Models;
using ELRIVO.ZALLELIA.Operations;
using Microsoft.Extensions.Logging;

namespace ELRIVO.ZALLELIA;

public class ZalleliaExecutor
{
    public const string NoCardMessage = "No present card providers found! Most likely no card is inserted.";
    public const string SoftCardProviderName = "Software Card Store Provider";

    private readonly ILogger _logger;

    public ZalleliaExecutor(ELRIVO.ICAPKI2.ICAPKI2 icapki)
    {
        _logger = icapki.Logger;
    }

    /// <summary>The store keeps no state between operations, so there is nothing to reset.</summary>
    public Task ResetAsync()
    {
        _logger.LogDebug("Executor reset");
        return Task.CompletedTask;
    }

    /// <summary>Every card in the store is a smart card; throws when no card of the asked types is present.</summary>
    public Task<List<CardProvider>> GetPresentCardProvidersAsync(GetPresentCardProvidersData data)
    {
        var providers = data.ProviderTypes.Contains(ProviderType.SmartCard)
            ? CardStore.ListReaders().Select(CardStore.GetCard).OfType<SoftCard>().Select(ToProvider).ToList()
            : [];
        _logger.LogDebug("Found {Count} card providers", providers.Count);
        if (providers.Count == 0)
            throw new Exception(NoCardMessage);
        return Task.FromResult(providers);
    }

    public Task<CardProvider> GetPresentCardAsync(GetPresentCardData data)
    {
        var card = CardStore.GetCard(data.ReaderName) ?? throw new Exception(NoCardMessage);
        return Task.FromResult(ToProvider(card));
    }

    /// <summary>One entry per key of the container: its public key hash and the PEM of its certificate there, or null.</summary>
    public Task<List<PubKeyHashContainerModel>> GetPubKeyHashContainerAsync(GetPubKeyHashContainerData data)
    {
        var card = CardStore.GetCard(data.ReaderName)
                   ?? throw new InvalidOperationException($"No card is present in reader \"{data.ReaderName}\".");
        var certificates = card.GetContainerCertificates(data.ContainerName);
        var result = card.GetKeys(data.ContainerName)
            .Select(k => new PubKeyHashContainerModel
            {
                Hash = SoftCard.PublicKeyHash(PublicKey.CreateFromSubjectPublicKeyInfo(k.Key.ExportSubjectPublicKeyInfo(), out _)),
                X509Pem = certificates.FirstOrDefault(c => SoftCard.Matches(k.Key, c))?.ExportCertificatePem()
            })
            .ToList();
        return Task.FromResult(result);
    }

    private static CardProvider ToProvider(SoftCard card)
        => new()
        {
            ProviderName = SoftCardProviderName,
            ProviderType = ProviderType.SmartCard,
            ReaderName = card.ReaderName,
            CardName = card.Name,
            CardNumber = card.Number,
            ContainerCount = card.GetContainers().Count
        };
}
