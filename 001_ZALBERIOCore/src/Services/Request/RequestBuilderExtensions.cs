using System.Globalization;
using RAConnection.BICA.Builders;
using ZALBERIO.Abstractions.Models.Helpers;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Core.Services.Request.Parsers;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Security;
using System.Collections.Generic;
using System.Linq;
using ZALBERIO.Abstractions.Models;
using System;
using System.Security.Cryptography.X509Certificates;
using ValleTra.Abstractions.Localization;
using ZALBERIO.Guard;
using TalnevoCertificate = ZALBERIO.Abstractions.Models.Security.TalnevoCertificate;

namespace ZALBERIO.Core.Services.Request;

/// <summary>
/// Provides extension methods for <see cref="GetProtocolBodyDataBuilder"/> to simplify the construction of protocol body data for TALNEVO requests.
/// </summary>
internal static class RequestBuilderExtensions
{
    /// <summary>
    /// Configures applicant-related information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing applicant information.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetApplicantInfo(this GetProtocolBodyDataBuilder builder, RequestModel request)
    {
        static string GetAddress(Address address)
            => AddressStringBuilder.BuildAddressWithoutCountry(address);

        // Trim drops the joining space when one title is missing. For example, "Ing." with no
        // title after gives "Ing.", and two missing titles give an empty string.
        static string GetTitle(Applicant applicant) => (applicant.TitleBefore + " " + applicant.TitleAfter).Trim();

        // The text is made of three parts separated by spaces: the text found under the key built
        // from the document type, then the issuing country, then the document number.
        static string GetPrimaryDocument(PersonalIdentificationDocument doc)
            => $"{SR.Get($"PersonalIdentificationDocumentType_{doc.Type}")} {doc.IssuingCountry} {doc.Value}";

        // ApplicantInfo, its address and its primary document must all be present. The secondary
        // and other documents are passed through unchanged.
        return builder
            .SetAddress(GetAddress(request.ApplicantInfo!.Address!))
            .SetName(request.ApplicantInfo.FirstName)
            .SetSurname(request.ApplicantInfo.LastName)
            .SetTitle(GetTitle(request.ApplicantInfo))
            .SetIdentification(request.ApplicantInfo.BirthNumber)
            .SetOtherDocument(request.ApplicantInfo.OtherDocuments)
            .SetPrimaryDocument(GetPrimaryDocument(request.ApplicantInfo!.PrimaryIdentificationDocument.OrThrow()))
            .SetSecondaryDocument(request.ApplicantInfo.SecondaryIdentificationDocument);
    }


    /// <summary>
    /// Configures organization-related information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing organization information.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetOrganizationInfo(
        this GetProtocolBodyDataBuilder builder,
        RequestModel request)
    {
        // A request without an organization prints an empty firm name.
        return builder
            .SetFirmName(request.OrganizationInfo?.Name ?? "");
    }

    /// <summary>
    /// Configures master certificate request information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing master request information.</param>
    /// <param name="pKCS10Parser">The PKCS#10 parser used to extract request properties.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetMasterRequestInfo(
        this GetProtocolBodyDataBuilder builder,
        RequestModel request,
        IPKCS10Parser pKCS10Parser)
    {
        // The master request and its PKCS#10 text must be present. If the parser returns null,
        // empty properties are used, so DN, SAN and EKU come out empty.
        var reqProps = pKCS10Parser.GetPropertiesPEM(request.MasterRequest!.Pkcs10!);

        // The same policy OID fills both the issuance and the renewal policy field.
        return builder
            .SetReqId(RequestIdHelper.TransformFromNumericRaCode(request.MasterRequest.RequestInfo.CaRequestId.OrThrow()))
            .SetAlgorithm(request.MasterRequest.KeyInfo?.Type.ToString() ?? "")
            .SetRequestDnSanEku(reqProps ?? new(), false)
            .SetCertPolicy(request.MasterRequest?.CertificationPolicyOid ?? "")
            .SetCertPolicyRenewal(request.MasterRequest?.CertificationPolicyOid ?? "");
    }

    /// <summary>
    /// Configures slave certificate request information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing slave request information.</param>
    /// <param name="pKCS10Parser">The PKCS#10 parser used to extract request properties.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetSlaveRequestInfo(
        this GetProtocolBodyDataBuilder builder,
        RequestModel request,
        IPKCS10Parser pKCS10Parser)
    {
        // With no secondary requests, all secondary fields stay as they are and the parser is not
        // called.
        if (request.SlaveRequests is null || request.SlaveRequests.Count == 0) return builder;

        // 1 slave
        var slaveReq = request.SlaveRequests.First();

        // Only the first secondary request feeds the protocol, and any further ones are ignored.
        var reqProps = pKCS10Parser.GetPropertiesPEM(slaveReq.Pkcs10);


        // A billing type with no string form is written as empty text.
        return builder
            .SetReqId2(RequestIdHelper.TransformFromNumericRaCode(slaveReq.RequestInfo.CaRequestId.OrThrow()))
            .SetCertType2(GlobalExtensions.ToBillingTypeString(slaveReq.BillingType) ?? "")
            .SetAlgorithm2(slaveReq.KeyInfo?.Type.ToString() ?? "")
            .SetRequestDnSanEku(reqProps ?? new(), true)
            .SetCertPolicy2(slaveReq.CertificationPolicyOid ?? "")
            .SetCertPolicy2Renewal(slaveReq.CertificationPolicyOid ?? "");
    }

    /// <summary>
    /// Configures distinguished name, subject alternative name, and extended key usage information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="reqProps">The PKCS#10 request properties containing subject, SAN, and EKU information.</param>
    /// <param name="isSlave">If <c>true</c>, configures the slave certificate; otherwise, configures the master certificate.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetRequestDnSanEku(
        this GetProtocolBodyDataBuilder builder,
        Pkcs10Properties reqProps,
        bool isSlave = false)
    {
        var dnBuilder = new GetProtocolDictionaryBuilder();
        foreach (var item in reqProps.SubjectName)
        {
            dnBuilder.AddItem(
                item.Oid,
                item.Value,
                false
            );
        }

        var sanBuilder = new GetProtocolDictionaryBuilder();
        foreach (var sanItem in reqProps.SubjectAlternativeName)
        {
            // The SAN value must be a string or null, because the cast throws for any other type.
            // A null value is written as an empty string.
            sanBuilder.AddItem(
                sanItem.Name,
                (string)sanItem.Value ?? "",
                false
            );
        }

        var ekuBuilder = new GetProtocolDictionaryBuilder();
        foreach (var ekuItem in reqProps.ExtendedKeyUsage)
        {
            // For an extended key usage the OID itself is the key and there is no value. It is the
            // only kind of item added with the flag set to true.
            ekuBuilder.AddItem(
                ekuItem.Value,
                string.Empty,
                true
            );
        }

        // The "2" setters hold the secondary certificate's fields, so master and secondary
        // requests share this method without overwriting each other.
        if (isSlave)
        {
            return builder
                .SetDn2(dnBuilder.Build())
                .SetSan2(sanBuilder.Build())
                .SetEku2(ekuBuilder.Build());
        }

        return builder
                .SetDn(dnBuilder.Build())
                .SetSan(sanBuilder.Build())
                .SetEku(ekuBuilder.Build());


    }

    /// <summary>
    /// Configures general protocol information such as date, time, locality, and registration authority details.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing applicant and organization information.</param>
    /// <param name="authState">The authentication state containing certificate pair information.</param>
    /// <param name="raOptions">The registration authority options containing location and code information.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetGeneralInfo(
        this GetProtocolBodyDataBuilder builder,
        RequestModel request,
        AuthenticationState authState,
        RaOptions raOptions)
    {
        // Trim drops the joining space when one part is missing, so a missing applicant gives an
        // empty name. The same name fills both the signer and the client signature fields.
        var applicantName = (request.ApplicantInfo?.FirstName + " " + request.ApplicantInfo?.LastName).Trim();
        // The operator is taken from the common name of the commercial certificate of the
        // signed-in user. It is empty when no certificate pair is loaded, and it fills both
        // operator fields.
        var operatorName = authState.CertificatePair?.CommercialCertificate?.CommonName ?? "";

        // Date and time use the server's local clock, in day.month.year order.
        return builder
            .SetDate(DateTime.Now.ToString("dd.MM.yyyy"))
            .SetDateAndTime(DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"))
            .SetLocality(raOptions.Location)
            .SetRaCode(raOptions.CodeRa)
            .SetRaOperator(operatorName)
            .SetOperatorSignatureName(operatorName)
            .SetSigner(applicantName)
            .SetClientSignatureName(applicantName);
    }

    /// <summary>
    /// Configures certificate request properties such as documentation language and special options.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing certificate additional information.</param>
    /// <param name="stringLocalizer">The string localizer used for localizing boolean values.</param>
    /// <param name="includeSensitiveData">If <c>true</c>, includes sensitive data such as revocation password; otherwise, masks it.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetReqCertProperties(
        this GetProtocolBodyDataBuilder builder,
        RequestModel request,
        IStringLocalizer stringLocalizer,
        bool includeSensitiveData)
    {
        var lang = request.DocumentantionLanguage.OrThrow();
        // Only the language part of the requested culture matters. Slovak maps to sk-SK, English
        // to en-US, and every other language falls back to cs-CZ. So en-GB gives en-US and de-DE
        // gives cs-CZ.
        lang = lang.TwoLetterISOLanguageName.ToLower() switch
               {
                   "sk" => new CultureInfo("sk-SK"),
                   "en" => new CultureInfo("en-US"),
                   _ => new CultureInfo("cs-CZ"),
            };
        // Without sensitive data the password is replaced by a fixed mask, and
        // AdditionalCertificateInfo is not read for it. With sensitive data, both
        // AdditionalCertificateInfo and the revocation password must be present.
        return builder
            .SetChallengePwd(includeSensitiveData ? request.AdditionalCertificateInfo.OrThrow().RevocationPassword.OrThrow() : "****")
            .SetMpsv(BoolToLocalizedYesNo(request.AdditionalCertificateInfo?.ActualRequestMpsv, stringLocalizer, lang))
            .SetCardNumber(request.DortelorCardNumber ?? "")
            .SetPublishCertificate(BoolToLocalizedYesNo(request.AdditionalCertificateInfo?.PublishCertificate, stringLocalizer, lang))
            .SetCertificateTransparency(BoolToLocalizedYesNo(request.WebCertificateTransparency, stringLocalizer, lang));
    }

    /// <summary>
    /// Configures issued master certificate information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing issued master certificate information.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetMasterCertificateInfo(
        this GetProtocolBodyDataBuilder builder,
        RequestModel request)
    {
        // A master request not yet issued adds nothing. The certificate fields keep whatever the
        // builder already held.
        if (request.MasterRequest.RequestInfo is not IssuedCaRequest issuedCaReq) return builder;


        var cert = new TalnevoCertificate(issuedCaReq.IssuedCertificate);
        return builder
            .SetCertDateTimeFrom(cert.NotBefore.ToString("dd.MM.yyyy HH:mm:ss 'GMT'"))
            .SetCertDateTimeTo(cert.NotAfter.ToString("dd.MM.yyyy HH:mm:ss 'GMT'"))
            .SetDnIssuer(new Dictionary<string, List<string>>(cert.IssuerNameParsed.ToProtocolDictionary()))
            .SetSerialNumber(cert.SerialNumberDec)
            .SetSnDortelor(cert.SubjectDortelorSerialNumber ?? "");
    }


    /// <summary>
    /// Converts a list of subject items to a protocol dictionary format.
    /// </summary>
    /// <param name="subject">The list of subject items to convert.</param>
    /// <returns>A dictionary where keys are OIDs and values are lists of string values, formatted for protocol data.</returns>
    public static Dictionary<string, List<string>> ToProtocolDictionary(this List<SubjectItem> subject)
    {
        var builder = new GetProtocolDictionaryBuilder();
        foreach (var item in subject)
        {
            builder.AddItem(
                item.Oid,
                item.Value,
                false
            );
        }

        return builder.Build();
    }

    /// <summary>
    /// Configures issued slave certificate information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing issued slave certificate information.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetSlaveCertificateInfo(
        this GetProtocolBodyDataBuilder builder,
        RequestModel request)
    {
        // The secondary list must not be null here. An empty list leaves the secondary certificate
        // fields unset.
        if (request.SlaveRequests!.Count == 0) return builder;
        // Only a request that already has an issued certificate has dates and a serial number to
        // show. A pending request leaves these fields unset.
        if (request.SlaveRequests.First().RequestInfo is not IssuedCaRequest issuedCaReq) return builder;

        var cert = new TalnevoCertificate(issuedCaReq.IssuedCertificate);
        return builder
            .SetCertDateTimeFrom2(cert.NotBefore.ToString("dd.MM.yyyy HH:mm:ss 'GMT'"))
            .SetCertDateTimeTo2(cert.NotAfter.ToString("dd.MM.yyyy HH:mm:ss 'GMT'"))
            .SetDnIssuer2(new Dictionary<string, List<string>>(cert.IssuerNameParsed.ToProtocolDictionary()))
            .SetSerialNumber2(cert.SerialNumberDec);
    }

    /// <summary>
    /// Configures certificate revocation information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing certificate revocation information.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetCertRevokeInfo(this GetProtocolBodyDataBuilder builder, RequestModel request)
    {
        return builder
            .SetRevokeReason("");
    }

    /// <summary>
    /// Configures certificate renewal information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="request">The request model containing certificate renewal information.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetCertRenewalInfo(this GetProtocolBodyDataBuilder builder, RequestModel request)
    {
        // With no secondary request, the secondary type and policy come out as empty strings.
        var slaveReq = request.SlaveRequests.FirstOrDefault();
        // SetMasterRequestInfo and SetSlaveRequestInfo also set the renewal policies, from the
        // same OIDs, so the order of the calls does not change these values.
        return builder
            .SetSerialNumberRenewal("")
            .SetCertTypeRenewal(request.MasterRequest?.BillingType?.ToBillingTypeString() ?? "")
            .SetOldCertCN("")
            .SetOldCertSN("")
            .SetOldCertNotAfter("")
            .SetNewCertPubKey("")
            .SetCertType2Renewal(slaveReq?.BillingType?.ToBillingTypeString() ?? "")
            .SetCertPolicyRenewal(request.MasterRequest?.CertificationPolicyOid ?? "")
            .SetCertPolicy2Renewal(slaveReq?.CertificationPolicyOid ?? ""); 
    }

    /// <summary>
    /// Configures entity information in the protocol body data.
    /// </summary>
    /// <param name="builder">The protocol body data builder to configure.</param>
    /// <param name="psd2Info">The PSD2 information containing entity details.</param>
    /// <returns>The configured <see cref="GetProtocolBodyDataBuilder"/> instance.</returns>
    public static GetProtocolBodyDataBuilder SetPsd2Info(this GetProtocolBodyDataBuilder builder, Psd2? psd2Info)
    {
        return builder
            .SetPSD2RegId(psd2Info?.NcaCode ?? "")
            .SetPSD2RegName(psd2Info?.NcaName ?? "")
            .SetPSD2Role(psd2Info?.OrganizationType?.ToString() ?? "");
    }

    private static string BoolToLocalizedYesNo(bool? value, IStringLocalizer stringLocalizer, CultureInfo lang)
    {
        // Only an explicit true prints "Yes". Both false and a missing (null) answer print "No".
        // The text comes from the document language passed in, not the current UI culture.
        return value == true ? stringLocalizer["Dialog_Yes", lang] : stringLocalizer["Dialog_No", lang];
    }
}
