/*
 * Exposes two lists of certificate issuers, one built from the certificate service's SicaIssuers
 * and one from its QicaIssuers, with each entry wrapped in a DortelorIssuerViewModel for binding.
 * The runtime constructor only stores its services, so both lists stay null until Init is called.
 * Init replaces both collections through their property setters, which notifies bound views. A
 * separate parameterless constructor fills the lists with sample issuers built from two embedded
 * PEM certificates for design-time display.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Security;
using ValleTra.Abstractions.Localization;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels.Settings.UsedCertificates;

public class UsedCertificatesViewModel : ObservableObject
{
    private readonly ILogger<UsedCertificatesViewModel> _logger;
    private readonly IStringLocalizer _stringLocalizer;
    private readonly ICertificateService _certificateService;
    /// <summary>
    /// Null after the runtime constructor until Init assigns it, so a view bound before Init sees
    /// no collection at all.
    /// </summary>
    private ObservableCollection<DortelorIssuerViewModel> _commCertificates;
    private ObservableCollection<DortelorIssuerViewModel> _qualCertificates;

    /// <summary>
    /// Design-time constructor: it calls ThrowHelper.EnsureDesignTime first and leaves the logger,
    /// localizer and certificate service unassigned. Calling Init on an instance built this way
    /// throws NullReferenceException, because _certificateService is null.
    /// </summary>
    public UsedCertificatesViewModel() //DesignTime
    {
        ThrowHelper.EnsureDesignTime();

        // The same serial array and empty policy list instances are passed to all four sample
        // issuers built below.
        var serial = new byte[2];
        var policies = new List<DortelorCertificatePolicy>();

        // Parses an embedded PEM text with TalnevoCertificate.CreateFromPem; the \r\n sequences in
        // the literal supply the line breaks that PEM needs between the header, the base64 body
        // lines and the footer.
        var certComm = TalnevoCertificate.CreateFromPem("-----BEGIN CERTIFICATE-----\r\nMIIGTDCCBDSgAwIBAgIJAQX2sDQtPuOvMA0GCSqGSIb3DQEBCwUAMIGGMS8wLQY\r\nDVQQDDCZJLkNBIERldmVsb3BtZW50IFB1YmxpYyBDQS9SU0EgMDUvMjAyMjEtMC\r\nsGA1UECgwkUHJ2bsOtIGNlcnRpZmlrYcSNbsOtIGF1dG9yaXRhLCBhLnMuMRcwF\r\nQYDVQRhDA5OVFJDWi0yNjQzOTM5NTELMAkGA1UEBhMCQ1owHhcNMjQxMDAzMTIw\r\nOTEyWhcNMjUxMDAzMTIwOTEyWjBdMRYwFAYDVQQDDA1KYWt1YiBBbmRlcmxlMQs\r\nwCQYDVQQGEwJDWjEOMAwGA1UEKgwFSmFrdWIxEDAOBgNVBAQMB0FuZGVybGUxFD\r\nASBgNVBAUTC0lDQSAtIDIyMjk0MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBC\r\ngKCAQEA04qmuM/yZV6bwPgMM4T7ZM4Jthv5L6+ChtCzER8M+cxhbetQpr4Z8sSS\r\nmK22oyW75xZpq+ZA7twSHwvKKIi7RF7e6SYEmB+NLUSQoLho6hy/u/206rPK6cq\r\nHLjJnj+Pva00W2vgOLak0d9bg0dZntFBGln+kX0pgWV3jYEYy8FPPD8lgYprzhH\r\nr3OurlNWBWIXiDcsv8sqvzyVDYplpkFQBuhq9JmAiZ2w5SEonKylhVj8no+1WA1\r\nCGKqTfqiYSRtmz3OEWXjDQFEUw9bEyzN8LV0tchSqV7IJz5yPQrR5o+5mwNWoN0\r\nuTsi7pvYAKqoFpyXC8rA8WzfgUlCvepOWQIDAQABo4IB4zCCAd8wJgYKKwYBBAG\r\nBuEgEBwQYMBYMDjQ4NDg0ODEwMDAwNjA0AgECAQEAMB4GCisGAQQBgbhIBAMEEB\r\noONDg0ODQ4MTAwMDA2MDQwMAYDVR0RBCkwJ4EOYW5kZXJsZUBpY2EuY3qgFQYKK\r\nwYBBAGBuEgEBqAHDAUyMjI5NDAOBgNVHQ8BAf8EBAMCBaAwRQYDVR0gBD4wPDAw\r\nBg0rBgEEAYG4SAoCRgEBMB8wHQYIKwYBBQUHAgEWEWh0dHA6Ly93d3cuaWNhLmN\r\n6MAgGBgQAj3oBATAzBgNVHR8ELDAqMCigJqAkhiJodHRwOi8vcy5kZXYuaWNhLm\r\nN6L3ZwY2EyMl9yc2EuY3JsMG0GCCsGAQUFBwEBBGEwXzAuBggrBgEFBQcwAoYia\r\nHR0cDovL3MuZGV2LmljYS5jei92cGNhMjJfcnNhLmNlcjAtBggrBgEFBQcwAYYh\r\naHR0cDovL29jc3AuZGV2LmljYS5jei92cGNhMjJfcnNhMAkGA1UdEwQCMAAwHwY\r\nDVR0jBBgwFoAUfnxyK6Qt6nINHhwzFXEnkUlOwE8wHQYDVR0OBBYEFNU4AzoaXQ\r\nkGnM6mL5mKdF8k/+i2MB0GA1UdJQQWMBQGCCsGAQUFBwMEBggrBgEFBQcDAjANB\r\ngkqhkiG9w0BAQsFAAOCAgEAACCvkv2qySYWbNeZHXUH1zcCphI1RKzhhLSH8wj0\r\nHd2Pa4/XN8brC9OA3MI7iqIyz9wRKJH7yOi8g8Ue0ilXcinWivPG4CyWFvBn2kC\r\nzMh/y064U3LXoSvyuymZV0msu0ZTYtEUcFxggLWQ9jE9DCbzwXr41iXHfCG9hHO\r\nBUQG+kXp+DrYi8btuPui25Rw3gFr8tTOypCIWLhmLoB5dr+jNg4EdzDR8vDDDT8\r\nLCIqSvITgZIa3UBdwEiLgbdt0AgDDQh+2BJTUImhrmZKMYk6MkgLwVhLEHgclWG\r\n8OrboTbsDPHMNy5yuHD7V5chkXfQgdoMF7DrByl02PmBL7fXgXVFdYydF+RVMeZ\r\njG75Xx4+er7AWuO4X6gWtDBVTdy9Hx3ohOTS5bXcK0uCgk8q3M7n3GR3XUCBxQn\r\nE0HjuoDmo7HZ7H5CDZh+fZU6CKpDPlH6b9UsAkuWL8xwyHBNqmuE8vzlCWGelwK\r\nArvhO+SB9qgyLpCs7R23fZyzcXolEq9qVL7Biw+eWtU1tQKkjrvx9CYApybZixc\r\nOoo2fPENcOxfMQUU0iGR6pHXwNFINwYnggAwbUlnYh8IOEm1RMT81zA45Kvuk4l\r\nr1jWwiiEmd9CHCV2+3U63x6Om54bWU40cyhWgsNsyWa/q2FusqUfda1psgoLfOF\r\noPKIuFS7EyduE=\r\n-----END CERTIFICATE-----");
        // Second embedded certificate, parsed the same way; the two sample lists below each use
        // both certificates.
        var certQual = TalnevoCertificate.CreateFromPem("-----BEGIN CERTIFICATE-----\r\nMIIHxTCCBa2gAwIBAgIJAj/tlL6+yDUDMA0GCSqGSIb3DQEBCwUAMIGMMTUwMwY\r\nDVQQDDCxJLkNBIERldmVsb3BtZW50IEVVIFF1YWxpZmllZCBDQS9SU0EgMDUvMj\r\nAyMjEtMCsGA1UECgwkUHJ2bsOtIGNlcnRpZmlrYcSNbsOtIGF1dG9yaXRhLCBhL\r\nnMuMRcwFQYDVQRhDA5OVFJDWi0yNjQzOTM5NTELMAkGA1UEBhMCQ1owHhcNMjQx\r\nMDAzMTIwODM5WhcNMjUxMDAzMTIwODM5WjBgMRYwFAYDVQQDDA1KYWt1YiBBbmR\r\nlcmxlMQswCQYDVQQGEwJDWjEOMAwGA1UEKgwFSmFrdWIxEDAOBgNVBAQMB0FuZG\r\nVybGUxFzAVBgNVBAUTDklDQSAtIDEwMDEwNzE2MIIBIjANBgkqhkiG9w0BAQEFA\r\nAOCAQ8AMIIBCgKCAQEAq9Fc2jelA2zO4eiuFNtw9jJXdZwRHRvhCvK0ALS5DADF\r\nIKCTc0GHy1fWGV56p7Y6qYr8PHPXpxLcQbderna/wGwUCZXbmH8fHLFBQDbOvzS\r\n5DndqLnbBX6fZdrGNXMcSJi+HqjLrRjA0qgVdF9TXfQfHAMkqMPcFSrEZwGxEql\r\nkLI+1eSH6YVduvwR9AxTcK4EZrsDGpI7Akl8bTBjaIeI4t9Zxw1bdsmJPNZ4OYA\r\nQ+mUZhX271KnQ2EDIgV+Io+Vc50/u1r76zKdmDajInp4mJRyTfvmh15V3N3BViK\r\nnormFfcLEkME9X6/rN28Q21dw2ObYdEQiB93PV/2l0B4EQIDAQABo4IDUzCCA08\r\nwJgYKKwYBBAGBuEgEBwQYMBYMDjQ4NDg0ODEwMDAwNjA0AgECAQH/MB4GCisGAQ\r\nQBgbhIBAMEEBoONDg0ODQ4MTAwMDA2MDQwMwYDVR0RBCwwKoEOYW5kZXJsZUBpY\r\n2EuY3qgGAYKKwYBBAGBuEgEBqAKDAgxMDAxMDcxNjAOBgNVHQ8BAf8EBAMCBsAw\r\nCQYDVR0TBAIwADCCATIGA1UdIASCASkwggElMIIBFgYNKwYBBAGBuEgKAh4BATC\r\nCAQMwHQYIKwYBBQUHAgEWEWh0dHA6Ly93d3cuaWNhLmN6MIHhBggrBgEFBQcCAj\r\nCB1AyB0VRlbnRvIFbDnVZPSk9Ww50ga3ZhbGlmaWtvdmFuw70gY2VydGlmaWvDo\r\nXQgcHJvIGVwb2RwaXMgYnlsIHZ5ZMOhbiB2IHNvdWxhZHUgcyBuYcWZw616ZW7D\r\nrW0gRVUgxI0uIFhYWC9SUlJSLiBUaGlzIGlzIGEgREVWRUxPUE1FTlQgcXVhbGl\r\nmaWVkIGNlcnRpZmljYXRlIGZvciBlc2lnbmF0dXJlIGFjY29yZGluZyB0byBSZW\r\nd1bGF0aW9uIChFVSkgTm8geHh4L1JSUlIuMAkGBwQAi+xAAQAwMwYDVR0fBCwwK\r\njAooCagJIYiaHR0cDovL3EuZGV2LmljYS5jei92cWNhMjJfcnNhLmNybDCBhQYI\r\nKwYBBQUHAQMEeTB3MAgGBgQAjkYBATBWBgYEAI5GAQUwTDAkFh5odHRwOi8vcS5\r\nkZXYuaWNhLmN6L3Bkc19jcy5wZGYTAmNzMCQWHmh0dHA6Ly9xLmRldi5pY2EuY3\r\novcGRzX2VuLnBkZhMCZW4wEwYGBACORgEGMAkGBwQAjkYBBgEwbQYIKwYBBQUHA\r\nQEEYTBfMC4GCCsGAQUFBzAChiJodHRwOi8vcS5kZXYuaWNhLmN6L3ZxY2EyMl9y\r\nc2EuY2VyMC0GCCsGAQUFBzABhiFodHRwOi8vb2NzcC5kZXYuaWNhLmN6L3ZxY2E\r\nyMl9yc2EwHwYDVR0jBBgwFoAUmv0Ki9iSHHLGeh+G77d+H4Lz/nswHQYDVR0OBB\r\nYEFLE6IhPollat4a2nGY9RwhLdnsYoMBMGA1UdJQQMMAoGCCsGAQUFBwMEMA0GC\r\nSqGSIb3DQEBCwUAA4ICAQCQ264P4EhYUYKZXEK90e//xCOkWbFskxYvNRlCOhkT\r\nsb2s21L6fLYlWqpJRXI/HHSQtwY/9H6W5L0lTxyIz97hgeSbE9wnAWXd05jqkle\r\nYCcQUzvmuY54tap2G8LPFWMSHfXrJ9NIA0ULVwYIOYrqq8226c0cJKbcBsVz5zE\r\nTCVKcTzQqgbRkCZ9E/gekJmhpgNqnMANB3FDtIxkHZUwyVSN3YZ76yL90hy4y80\r\nqL/B4IzANAzdQ2pwNHQ2+nSgHcw3GT1qoL0D9Gw+TM/hSmqYuRu2tXPKuk/HSbX\r\nS/anoVhb4+Jz+7TSgpWQwF+RXmnKDxPMUtm3pLtbh5cRbkKb2gPiIalnRiNLHws\r\nFTO3xGIGezWrIkUkS4q3GNb52W5jK7cC8UYNG42i0CC8rffKG2Lg1ONQywOM7XZ\r\nVbxbw/Bywoe4eYozUts59pbKLAFZ/fDhDUo/0ashEhPK5gekDza/WrDD2CJyZ6E\r\nmvA7sjviQ4o1TaDU8Mq08+IR3VYozk2fXiqLKhZUnfxcGatRMOnWc699AutwhMm\r\nf7tOUQ9BS92aJ7h2F461B4cBduUx38PUv5qvdjzsr5IVChLyRmTS7zVfP2/HzRM\r\nUv/21cKbfk/Kg/+h+U/bF0DBJ8oZILoiJal+8Xg9xrDkuzuvfHQ971/F/S/LP/r\r\nlw5IwJZcaG2g==\r\n-----END CERTIFICATE-----");

        // Each entry gets its own new DortelorIssuer and view model, even where the same
        // certificate appears in both lists, so the design surface shows two independent rows per
        // list.
        _commCertificates =
        [
            new DortelorIssuerViewModel(new DortelorIssuer("shortNameComm",  certComm,  serial, policies)),
            new DortelorIssuerViewModel(new DortelorIssuer("shortNameQual", certQual, serial,  policies)),
        ];

        // Same two certificates as _commCertificates but in the opposite order, so this list
        // starts with the shortNameQual issuer and the other with shortNameComm.
        _qualCertificates =
        [
            new DortelorIssuerViewModel(new DortelorIssuer("shortNameQual", certQual, serial,  policies)),
            new DortelorIssuerViewModel(new DortelorIssuer("shortNameComm",  certComm,  serial, policies)), 
        ];
    }

    /// <summary>
    /// Runtime constructor: stores the services and builds no collections; Init fills them later.
    /// </summary>
    public UsedCertificatesViewModel(
        ILogger<UsedCertificatesViewModel> logger,
        IStringLocalizer stringLocalizer,
        ICertificateService certificateService)
    {
        _logger = logger;
        _stringLocalizer = stringLocalizer;
        _certificateService = certificateService;
    }

    public ObservableCollection<DortelorIssuerViewModel> CommCertificates
    {
        get => _commCertificates;
        // Raises PropertyChanged only when a different collection instance is assigned, which is
        // how the collection that Init assigns reaches the view.
        set => SetProperty(ref _commCertificates, value);
    }

    public ObservableCollection<DortelorIssuerViewModel> QualCertificates
    {
        get => _qualCertificates;
        // Same notification rule as CommCertificates; the two properties are assigned and notified
        // independently.
        set => SetProperty(ref _qualCertificates, value);
    }

    /// <summary>
    /// Rebuilds both lists from scratch on every call. Calling it again picks up the service's
    /// current issuers and discards the old view models rather than merging into them.
    /// </summary>
    public void Init()
    {
        // Only each entry's Value is wrapped; entries keep the enumeration order of SicaIssuers,
        // and an empty source yields an empty, non-null collection.
        CommCertificates = new ObservableCollection<DortelorIssuerViewModel>(_certificateService.SicaIssuers.Select(x => new DortelorIssuerViewModel(x.Value)));
        // Same projection for QicaIssuers. The two lists are built separately, so an issuer
        // present in both sources gets two distinct view models.
        QualCertificates = new ObservableCollection<DortelorIssuerViewModel>(_certificateService.QicaIssuers.Select(x => new DortelorIssuerViewModel(x.Value)));
    }
}
