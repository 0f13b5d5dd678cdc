/*
 * Wraps a DortelorIssuer for display. The constructor computes whole days until its certificate's
 * NotAfter and builds three rows: serial number in decimal and hex, days to expiry, and expiry
 * date. All values are taken once at construction, so setting Issuer or Duration later leaves
 * Values unchanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Models.Security;
using System.Collections.ObjectModel;

namespace ZALBERIO.ViewModels.Settings.UsedCertificates
{
	public class DortelorIssuerViewModel : ObservableObject
	{
		private DortelorIssuer _issuer;
		private int _duration;
		private ObservableCollection<DortelorIssuerItemViewModel> _values;

		public DortelorIssuerViewModel(DortelorIssuer issuer)
		{
			_issuer = issuer;
			// Subtracts local now from NotAfter and truncates toward zero: 10.7 days left gives
			// 10, half a day past expiry gives 0, and 2.3 days past gives -2.
			_duration = (int)(issuer.Certificate.NotAfter - DateTime.Now).TotalDays;
			// IsValueResxKey keeps its default of false in all three rows, so each Value is
			// already formatted text.
			_values = new ObservableCollection<DortelorIssuerItemViewModel>()
			{
				new DortelorIssuerItemViewModel ("DortelorIssuerViewModel_DortelorIssuerViewModel_SerialNumber",
				$"{issuer.Certificate.SerialNumberDec} ({issuer.Certificate.SerialNumber}) hex"),
				new DortelorIssuerItemViewModel ("DortelorIssuerViewModel_DortelorIssuerViewModel_DaysToExpiration", _duration.ToString()),
				new DortelorIssuerItemViewModel ("DortelorIssuerViewModel_DortelorIssuerViewModel_DateOfExpiration", issuer.Certificate.NotAfter.ToString()),
			};
		}

		public DortelorIssuer Issuer
		{
			get => _issuer;
			set => SetProperty(ref _issuer, value);
		}

		public int Duration
		{
			get => _duration;
			set => SetProperty(ref _duration, value);
		}

		public ObservableCollection<DortelorIssuerItemViewModel> Values
		{
			get => _values;
			set => SetProperty(ref _values, value);
		}
	}

	/// <summary>
	/// A DTO for a set of properties we care about for an dortelor issuer certificate
	/// </summary>
	public record DortelorIssuerItemViewModel(string Name, string Value, bool IsValueResxKey = false);
}
