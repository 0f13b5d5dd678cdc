using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Services.CA;

namespace ZALBERIO.ViewModels.Request.Validation;

public partial class CertificateEmailVerificationViewModel
{
    private const string EMAIL_ADDRESS_OID = "1.2.840.113549.1.9.1";
    private const string RFC822_NAME = "Rfc822Name";

    /// <summary>
    /// Collects the e-mail addresses of the master and slave PKCS#10 (the subject's emailAddress and
    /// the rfc822Name alternative names), each address once whatever its letter case, and pairs each
    /// with the status stored in the request, Unknown when none is stored yet.
    /// </summary>
    private void ExtractEmailsFromProperties()
    {
        var emails = Request!.SlaveRequests
            .Prepend(Request.MasterRequest)
            .Select(_requestService.SplitPkcs10)
            .SelectMany(EmailsOf)
            .Where(x => !x.IsNullOrEmpty())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .Select(x => new EmailVerificationViewModel(x,
                Request.EmailVerifications.TryGetValue(x, out var status) ? status : EmailVerificationStatus.Unknown));

        Emails = new ObservableCollectionEx<EmailVerificationViewModel>(emails);

        static IEnumerable<string> EmailsOf(Pkcs10Properties properties) =>
            properties.SubjectName.Where(x => x.Oid == EMAIL_ADDRESS_OID).Select(x => x.Value)
                .Concat(properties.SubjectAlternativeName.Where(x => x.Name == RFC822_NAME).Select(x => x.Value));
    }
}
