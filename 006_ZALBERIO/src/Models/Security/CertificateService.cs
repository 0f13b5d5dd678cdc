/*
 * Supplies the key provider name for a certificate on top of the shared Core certificate service.
 * On Windows it reads the certificate context property in two calls: the first gets its size, and
 * the second fills an unmanaged buffer. HGlobalMemory allocates that buffer and frees it when the
 * method leaves.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Core.Services.Security;
using ZALBERIO.Infrastructure.Repositories.Certificates;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Windows.Win32;
using Windows.Win32.Security.Cryptography;

namespace ZALBERIO.Models.Security;

public class CertificateService : Core.Services.Security.CertificateService
{
    private readonly IOptionsMonitor<SecurityAndCertificatesOptions> _securityOptions;

    public CertificateService(
        ILogger<Core.Services.Security.CertificateService> logger,
        DorteLorService ca,
        ICertificateRepository certificateRepository,
        ICertificateProvider certificateProvider,
        Abstractions.Services.SmartCards.ISmartCardProvider cardProvider,
        TimeProvider timeProvider,
        IOptionsMonitor<SecurityAndCertificatesOptions> securityOptions)
        : base(logger, ca, certificateRepository, certificateProvider, cardProvider, timeProvider, securityOptions)
    {
        _securityOptions = securityOptions;
    }

    /// <summary>
    /// Reads the key provider name from the certificate's CERT_KEY_PROV_INFO property. Where the Windows
    /// certificate API isn't there, a card certificate's key provider is the card provider the settings name.
    /// </summary>
    protected override unsafe string GetCertificateProvider(X509Certificate2 certificate)
    {
        if (!OperatingSystem.IsWindows())
            return _securityOptions.CurrentValue.Icapki2CardProviderName;

        const uint CERT_KEY_PROV_INFO_PROP_ID = 2;

        var ctx = (CERT_CONTEXT*)certificate.Handle;

        // The first call passes a null buffer only to learn the byte size; a missing property or a
        // zero size yields an empty string.
        var dataSize = 0u;
        if (!PInvoke.CertGetCertificateContextProperty(
            ctx,
            CERT_KEY_PROV_INFO_PROP_ID,
            null,
            &dataSize) || dataSize == 0)
        {
            return string.Empty;
        }

        using var memory = new HGlobalMemory((int)dataSize);
        if (!PInvoke.CertGetCertificateContextProperty(
            ctx,
            CERT_KEY_PROV_INFO_PROP_ID,
            memory,
            &dataSize))
        {
            return string.Empty;
        }

        var keyProvInfo = (CRYPT_KEY_PROV_INFO*)memory.Value;
        // The name pointer points inside the buffer, so it is copied into a managed string here,
        // before the using frees the buffer on return.
        return keyProvInfo->pwszProvName.ToString();
    }
}

/// <summary>
/// Being a ref struct, it can't leave the stack frame. Dispose frees the block at most once per
/// instance, and the implicit conversions let it be passed straight where nint or void* is
/// expected.
/// </summary>
internal ref struct HGlobalMemory(int size)
{
    private bool _disposed = false;
    private readonly nint _ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

    public readonly nint Value => _ptr;

    public void Dispose()
    {
        if (!_disposed)
        {
            if (_ptr != 0) System.Runtime.InteropServices.Marshal.FreeHGlobal(_ptr);
            _disposed = true;
        }
    }

    public static implicit operator nint(HGlobalMemory memory) => memory.Value;
    public static unsafe implicit operator void*(HGlobalMemory memory) => (void*)memory.Value;
}
