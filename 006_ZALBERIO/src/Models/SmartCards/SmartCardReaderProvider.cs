/*
 * Lists the smart card reader names the system reports, through one WinSCard instance created with
 * the provider.
 */
using System;
using System.Threading.Tasks;
using ICASCardCryptoNet.WinSmartCard;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.Models.SmartCards;

public class SmartCardReaderProvider : ISmartCardReaderProvider
{
    private readonly WinSCard _winSCard;
    private readonly ILogger<SmartCardReaderProvider> _logger;

    public SmartCardReaderProvider(ILogger<SmartCardReaderProvider> logger)
    {
        _winSCard = new WinSCard();
        _logger = logger;
    }

    public async Task<string[]> GetReadersAsync()
    {
        _logger.LogInformation("Getting smart card readers");
        _winSCard.EstablishContext();

        // A context is established on each call before the listing runs on a thread-pool thread; a
        // null list becomes an empty array, so callers never get null.
        var readers = await Task.Run(_winSCard.ListReaders) ?? Array.Empty<string>();

        _logger.LogDebug("Found {ReadersCount} smart card readers", readers.Length);
        _logger.LogTrace("Readers: {Readers}", readers);

        return readers;
    }
}
