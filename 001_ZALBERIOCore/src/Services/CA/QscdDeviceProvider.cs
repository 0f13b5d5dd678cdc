/*
 * Fetches QSCD device data from BICA once and keeps the mapped QscdDeviceModel list in memory, and
 * two getters filter it for e-signature and e-seal use. LoadQscdDevicesAsync must run before the
 * getters, and ClearQscdDevices resets the list to null, which the getters' null guard checks.
 * QscdMapper converts BICA objects into models and turns optional date strings into nullable
 * DateTime values.
 */
using ZALBERIO.Abstractions.Models.Qscd;
using ZALBERIO.Abstractions.Services.CA;
using Microsoft.Extensions.Logging;
using RAConnection.BICA.GetQSCD;
using ZALBERIO.Guard;
namespace ZALBERIO.Core.Services.CA;

public class QscdDeviceProvider : IQscdDeviceProvider
{
    private readonly ILogger<QscdDeviceProvider> _logger;
    private readonly IBicaConnector _bica;
    private List<QscdDeviceModel>? _qscdDevices;

    public QscdDeviceProvider(
        ILogger<QscdDeviceProvider> logger,
        IBicaConnector bica
    )
    {
        _logger = logger;
        _bica = bica;
    }

    public async Task LoadQscdDevicesAsync()
    {
        // The list is replaced by an empty one before BICA is called, so if the call throws, the
        // getters see an empty list instead of null or old devices.
        _qscdDevices = [];
        _logger.LogInformation("Loading QSCD devices from BICA...");
        GetQscdResp? result = await _bica.GetQscdAsync();
        _logger.LogInformation("Bica returned {QscdDeviceCount} devices", result?.QscdCollection?.Count ?? 0);

        _qscdDevices.Clear();
        // A null response or an empty collection leaves the list empty.
        if (result?.QscdCollection is null || result.QscdCollection.Count == 0)
        {
            return;
        }

        _logger.LogDebug("Parsing returned QSCD devices...");
        foreach (QscdObject qscd in result.QscdCollection)
        {
            _qscdDevices.Add(qscd.ToQscdDeviceModel());
        }

        _logger.LogInformation("QSCD devices successfully loaded.");
    }

    public void ClearQscdDevices()
    {
        _qscdDevices = null;
    }

    public IReadOnlyList<QscdDeviceModel> GetEsignQscdDevices()
    {
        ThrowHelper.ThrowIfNull(_qscdDevices);
        // Returns a new list on each call, so callers cannot change the cached one. Devices that
        // support key proof are excluded.
        return _qscdDevices.Where(x => x.HasEsignCertification && !x.SupportKeyProof).ToList();
    }

    public IReadOnlyList<QscdDeviceModel> GetEsealQscdDevices()
    {
        ThrowHelper.ThrowIfNull(_qscdDevices);
        return _qscdDevices.Where(x => x.HasEsealCertification && !x.SupportKeyProof).ToList();
    }
}

internal static class QscdMapper
{
    public static QscdDeviceModel ToQscdDeviceModel(this RAConnection.BICA.GetQSCD.QscdObject qscdObject)
    {
        return new QscdDeviceModel
        {
            Id = qscdObject.Id,
            SupportKeyProof = qscdObject.HaveProofKeyBool,
            EsealCertificationInfo = ToQscdCertificationInfoModel(qscdObject.QSealCD),
            EsignCertificationInfo = ToQscdCertificationInfoModel(qscdObject.QSigCD),
        };
    }

    public static QscdCertificationInfoModel? ToQscdCertificationInfoModel(this QscdPropsObject qscdDetails)
    {
        if (qscdDetails is null)
        {
            return null;
        }

        return new QscdCertificationInfoModel
        {
            CertificationIsValid = qscdDetails.IsCertified,
            ValidFrom = ParseOptionalDateTime(qscdDetails.From),
            ValidTo = qscdDetails.IsCertified && qscdDetails.To.IsNullOrEmpty() ? DateTime.MaxValue : ParseOptionalDateTime(qscdDetails.To)
        };
    }

    internal static DateTime? ParseOptionalDateTime(string? value)
    {
        if (value.IsNullOrEmpty())
        {
            return null;
        }

        // Parsing uses the current culture. Text it cannot read, such as "abc", becomes null
        // instead of an error.
        if (DateTime.TryParse(value, out var parsed))
        {
            return parsed;
        }

        return null;
    }
}
