/*
 * Declares the contract for parsing request text into a RequestModel and for rebuilding a renewal
 * request as plain request text from the previous certificates, a card number and a revocation
 * password.
 */
using System.Diagnostics.CodeAnalysis;
using ZALBERIO.Abstractions.Models.Ca;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Request.RequestRenewal;

namespace ZALBERIO.Core.Services.Request
{
	public interface IRequestParsingService
	{
		string ConvertNewcert3RenewalRequestToPlainRequest(Newcert3RenewalRequest req,
			IEnumerable<CertificateDetails> previousCertificates,
			string                          cardNumber,
			string                          revocationPassword);

		RequestModel Parse(string data);

		/// <summary>
		/// As a default interface method, it gives implementers billing-type parsing without their
		/// own code.
		/// </summary>
		public CertificateBillingType? ParseBillingType(string raw) => CertificateBillingTypeExtensions.ParseBillingType(raw);
	}
}
