/*
 * Front for CA-side operations across a request's life: issuers and policies, payers, applicant
 * data, protocols, sending the request and agreement, state checks, invoices, email verification,
 * QSCD, mandates, and certificate lookup and revocation. Many methods take a RequestModel and
 * return only a Task, so any outcome lands outside the return value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Ca;
using ZALBERIO.Abstractions.Models.EmailVerification;
using ZALBERIO.Abstractions.Models.Idp;
using ZALBERIO.Abstractions.Models.Invoices;
using ZALBERIO.Abstractions.Models.Mandates;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;
using ZALBERIO.Abstractions.Models.UserSettings;
using ZALBERIO.Abstractions.Services.Security;

namespace ZALBERIO.Abstractions.Services.CA;

public interface DorteLorService
{
    /// <summary>
    /// Verifies operator cert from BICA and SI.
    /// </summary>
    /// <param name="cert">cert to be verified.</param>
    /// <param name="raCode">Code RA.</param>
    /// <returns>true if verification was successful.</returns>
    Task<bool> VerifyOperatorCertAsync(TalnevoCertificate cert, CodeRA raCode);
    /// <summary>
    /// Sica and Qica issuers are fetched separately; these names alias Commercial and Qualified in
    /// CertificateType.
    /// </summary>
    Task<IReadOnlyList<DortelorIssuer>> GetSicaIssuersAsync();
    Task<IReadOnlyList<DortelorIssuer>> GetQicaIssuersAsync();
    Task<CertForCardReadOnlyCollection> GetCert4CardAsync(SmartCard card, X509Container container);
    Task<String> GetRequestFileFromCA(string fileReqID);
    Task FindCertificationPolicy(RequestModel request);
    Task<PayParentCollection> GetPayParentsAsync(RequestModel request);
    Task ObtainRequestIdAsync(RequestModel request);
    Task<IReadOnlyList<Applicant>> GetApplicantInfoFromCaAsync(PersonalIdentificationDocument document);
    /// <summary>
    /// includeSensitiveData defaults to true, so callers that want the reduced variant must pass
    /// false; the protocol kind comes from BicaProtocolType, whose aliases collapse to two values.
    /// </summary>
    Task<Attachment> GetOnlineProtocolFromBicaAsync(RequestModel request, BicaProtocolType protocolType, bool includeSensitiveData = true);
    /// <summary>
    /// Sends to storage and to the CA are separate calls.
    /// </summary>
    Task SendRequestOnStorageAsync(RequestModel request);
    Task SendRequestOnCaAsync(RequestModel request);
    Task SendAgreementOnStorageAsync(RequestModel request);
    /// <summary>
    /// Takes and returns a CertificateRequestModel, unlike the RequestModel methods around it.
    /// </summary>
    Task<CertificateRequestModel> CheckRequestStateAsync(CertificateRequestModel request);
    /// <summary>
    /// The result is nullable, so a call may return no invoice.
    /// </summary>
    Task<Invoice?> GetInvoiceForRequestAsync(RequestModel request);
    /// <summary>
    /// Pairs a CachedDataType with its key, for example PayParents with a certificate serial
    /// number.
    /// </summary>
    void ClearCache(CachedDataType type, string cacheKey);
    Task CancelRequestAsync(RequestModel request);
    /// <summary>
    /// Both calls take an email plus a common name; the status comes back as an
    /// EmailVerificationStatus.
    /// </summary>
    Task CreateEmailVerificationRequestAsync(string email, string commonName);
    Task<EmailVerificationStatus> CheckEmailVerificationStatusAsync(string email, string commonName);
    Task<OperatorInfo?> GetOperatorDataAsync(TalnevoCertificate opraCertificate);
    Task TryAutoSpecifyQscdAsync(RequestModel request);
    Task<RaRestrictions?> GetDataForRaAsync();

    /// <summary>
    /// Pro daný typ efektivne určí, které žádosti načítané k vystavení certifikátu má potřeba doplnit o potvrzení o užívání QSCD
    /// </summary>
    /// <param name="request">Žádost</param>
    Task InitMandatoryAttachmentsAsync(RequestModel request);

    /// <summary>
    /// Zavolá identifikaci zadaných osobních dokladů proti id providerovi
    /// </summary>
    Task<IdentificationResult> IdentifyApplicantAgainstIdentityProviderAsync(RequestModel request);
    /// <summary>
    /// Lookups and revocation take a serial number and a CertificateType; revocation also needs a
    /// reason and a challenge password.
    /// </summary>
    Task<TalnevoCertificate> GetCertificateAsync(string serialNumber, CertificateType certificateType);
    Task<CertificateDetails> GetCertificateDetailsAsync(string serialNumber, CertificateType certificateType);
    Task RevokeCertificateAsync(string serialNumber, Services.CA.CertificateType certificateType, CertificateRevocationReason reason, string challengePassword);
    Task<IReadOnlyList<MandateConfiguration>> GetMandateConfigurationsAsync();
}
