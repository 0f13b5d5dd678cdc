/*
 * Turns a certificate pair into bindable display text and flags for a renewal-selection list. The
 * constructor prefers c.qc over c.kc, then derives the name, spaced serial number, kind flags and
 * remaining days from that one certificate.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Guard;
using System;
using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.Views.Dialogs.SelectCertificateForRenewal;

public class CertificateViewModel : ObservableObject
{
    private TalnevoCertificate _certificate = null!;
    private string _commonName = null!;
    private string _serialNumber = null!;
    private bool _isQualified;
    private bool _isTwins;
    private bool _isCommercial;
    private string _daysLeft = null!;

    public CertificateViewModel() => ThrowHelper.EnsureDesignTime();

    public CertificateViewModel((TalnevoCertificate? qc, TalnevoCertificate? kc) c, DateTime now)
    {
        _certificate = (c.qc ?? c.kc).OrThrow();
        _commonName = Certificate.CommonName;
        _serialNumber = Certificate.SerialNumberDec.SpaceOut();
        // Exactly one flag ends up true: IsTwins when both are present, otherwise IsQualified or
        // IsCommercial, depending on which one is set.
        _isTwins = c.kc is not null && c.qc is not null;
        _isQualified = c.qc is not null && !_isTwins;
        _isCommercial = c.kc is not null && !_isTwins;
        // TimeSpan.Days truncates toward zero, so 12.9 days left shows 12, and half a day past
        // expiry shows 0.
        _daysLeft = $"{(((X509Certificate2)Certificate).NotAfter - now).Days} {GlobalExtensions.Days(((X509Certificate2)Certificate).NotAfter - now)}";
    }

    /// <summary>
    /// Reassigning this does not refresh CommonName, SerialNumber, the flags or DaysLeft.
    /// </summary>
    public TalnevoCertificate Certificate
    {
        get => _certificate;
        set => SetProperty(ref _certificate, value);
    }

    public string CommonName
    {
        get => _commonName;
        set => SetProperty(ref _commonName, value);
    }

    public string SerialNumber
    {
        get => _serialNumber;
        set => SetProperty(ref _serialNumber, value);
    }

    public bool IsQualified
    {
        get => _isQualified;
        set => SetProperty(ref _isQualified, value);
    }

    public bool IsTwins
    {
        get => _isTwins;
        set => SetProperty(ref _isTwins, value);
    }

    public bool IsCommercial
    {
        get => _isCommercial;
        set => SetProperty(ref _isCommercial, value);
    }

    public string DaysLeft
    {
        get => _daysLeft;
        set => SetProperty(ref _daysLeft, value);
    }
}
