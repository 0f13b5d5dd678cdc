/*
 * Turns a CertificatePair into display strings and flags, all computed once in the constructor
 * from the commercial certificate and, when present, the qualified one. Only IsLoggedIn raises
 * change notifications; the other values have no change events after construction.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Models.Security;
using System.Security.Cryptography.X509Certificates;

namespace ZALBERIO.ViewModels.Settings.CertificateManagement;

public class CertificateViewModel : ObservableObject
{
	private bool _isLoggedIn;

	public CertificateViewModel(
		CertificatePair cp,
		DateTime localNow,
		int daysLeftCriticalThreshold)
	{
		Certificate = cp;
		CommonName = cp.CommercialCertificate.CommonName;
		Organization = cp.CommercialCertificate.Organization;

		var caertSerial = cp.CommercialCertificate.SerialNumberDec;
		var qcertSerial = cp.QualifiedCertificate?.SerialNumberDec;

		CommercialSerialNumber = caertSerial.SpaceOut();

		// The null-conditional skips Let when there is no qualified certificate, which leaves
		// QualifiedSerialNumber null.
		QualifiedSerialNumber = qcertSerial?.Let(s => s.SpaceOut());

		NotBefore = cp.CommercialCertificate.NotBefore.ToShortDateString();
		NotAfter = cp.CommercialCertificate.NotAfter.ToShortDateString();

		// TimeSpan.Days drops the fractional day, so 2 days 20 hours gives 2, and an expired
		// certificate gives zero or a negative count. Any count at or below the threshold, expired
		// included, is marked critical.
		var daysLeft = (cp.CommercialCertificate.NotAfter.ToLocalTime() - localNow).Days;
		DaysLeft = daysLeft.ToString();
		DaysLeftIsCritical = daysLeft <= daysLeftCriticalThreshold;

		SmartCardNumber = cp.CommercialCertificate.CardNumber?.Let(s => s.SpaceOut());

		IsTwins = cp.QualifiedCertificate is not null;
	}

	public CertificatePair Certificate { get; private set; }

	public string            CommonName              { get; private set; }
	public string            Organization            { get; private set; }
	public string            CommercialSerialNumber  { get; private set; }
	public string?           QualifiedSerialNumber   { get; private set; }
	public string            NotBefore               { get; private set; }
	public string            NotAfter                { get; private set; }
	public string            DaysLeft                { get; private set; }
	public bool              DaysLeftIsCritical      { get; private set; }
	public string?           SmartCardNumber         { get; private set; }

	public bool IsTwins { get; set; }

	public bool IsLoggedIn
	{
		get => _isLoggedIn;
		set => SetProperty(ref _isLoggedIn, value);
	}
}
