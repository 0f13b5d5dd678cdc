/*
 * Turns raw certificate-request text into a RequestModel, and writes renewal data back out as
 * plain request text. Parse tries to load the input as XML and otherwise treats it as the plain
 * format, then hands the matching injected parser's output to ConvertXmlRequest or
 * ConvertPlainRequest. Both converters build a master CertificateRequestModel plus slave requests,
 * take the common name and business category from the master PKCS#10, and copy applicant,
 * organization, payment, PSD2 and extra settings, using a LocationToAddress overload for each
 * location type. ConvertNewcert3RenewalRequestToPlainRequest goes the other way, emitting
 * Key=Value lines through the file-local AppendKeyLine extension. The only state is the four
 * injected collaborators.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Request.TALNEVO;
using ZALBERIO.Abstractions.Models.Request.Pkcs10;
using ZALBERIO.Abstractions.Models.Request.V12;
using ZALBERIO.Core.Services.Request.Parsers;

namespace ZALBERIO.Core.Services.Request;

public partial class RequestParsingService : IRequestParsingService
{
    private readonly IXmlRequestParser _xmlRequestParser;
    private readonly IPlainRequestParser _plainRequestParser;
    private readonly IPKCS10Parser _pkcs10Parser;
    /// <summary>
    /// Supplies the KeyInfo for every PKCS#10 string that becomes a CertificateRequestModel, both
    /// master and slave.
    /// </summary>
    private readonly ZALBERIO.Abstractions.Services.CA.DorteLorForRaService _caForRa;

    public RequestParsingService(IXmlRequestParser xmlRequestParser, IPlainRequestParser plainRequestParser, IPKCS10Parser pkcs10Parser, ZALBERIO.Abstractions.Services.CA.DorteLorForRaService caForRa)
    {
        _xmlRequestParser = xmlRequestParser;
        _plainRequestParser = plainRequestParser;
        _pkcs10Parser = pkcs10Parser;
        _caForRa = caForRa;
    }

    /// <summary>
    /// Converts the text according to its detected format. Afterwards it fills CertificateProfile
    /// from the request only when the master request has a billing type and the input supplied no
    /// profile, so a profile read from the XML Profile element or the plain Profile field is kept.
    /// </summary>
    public RequestModel Parse(string data)
    {
        var model = GetRequestType(data) switch
        {
            RequestType.XML => ConvertXmlRequest(_xmlRequestParser.Parse(data)),
            RequestType.PLAIN => ConvertPlainRequest(_plainRequestParser.Parse(data)),
            _ => throw new ArgumentException("Provided data is not valid DORTELOR request!", nameof(data))
        };

        // Parse Profile from request if not already set
        if (model.MasterRequest.BillingType.HasValue && model.CertificateProfile == null)
        {
            model.CertificateProfile = ProfileParser.FromRequest(model);
        }

        return model;
    }

    /// <summary>
    /// Any text that loads as a well-formed XML document counts as XML. Every XmlException, such as
    /// one for empty text or key-value lines, yields PLAIN, so this step never rejects input. A
    /// null string throws from GetBytes, and exceptions of any other type propagate.
    /// </summary>
    private static RequestType GetRequestType(string data)
    {
        try
        {
            using var ms = new MemoryStream(Encoding.UTF8.GetBytes(data));
            var document = new XmlDocument();
            document.Load(ms);
            return RequestType.XML;
        }
        catch (XmlException)
        {
            return RequestType.PLAIN;
        }
    }

    /// <summary>
    /// Maps the XML body. When a Qualified section exists, it supplies the master request and the
    /// user, billing and CSP data, and a Commercial section contributes only its request, as the
    /// single slave. Without Qualified, Commercial becomes the master and there is no slave.
    /// </summary>
    private RequestModel ConvertXmlRequest(SolveTo certRequest)
    {
        ZALBERIO.Guard.ThrowHelper.ThrowIfNull(certRequest.RootRequest, "certRequest.RootRequest");
        ZALBERIO.Guard.ThrowHelper.ThrowIfNull(certRequest.RootRequest.Body, "certRequest.RootRequest.Body");

        var body = certRequest.RootRequest.Body;
        CertificateRequestBase data;
        Commercial? comRequest = null;
        Abstractions.Models.Request.V12.Request masterRequest;
        if (body.Qualified != null)
        {
            data = body.Qualified;
            comRequest = body.Commercial;
            masterRequest = ZALBERIO.Guard.ThrowHelper.OrThrow(body.Qualified.Request, null, "body.Qualified.Request");
        }
        else
        {
            data = ZALBERIO.Guard.ThrowHelper.OrThrow(body.Commercial, null, "body.Commercial");
            masterRequest = ZALBERIO.Guard.ThrowHelper.OrThrow(body.Commercial.Request, null, "body.Commercial.Request");
        }

        // Each request model starts with a fresh UnsentCaRequest, the billing type parsed from
        // CertType, and the validity taken as given.
        var result = new RequestModel
        {
            MasterRequest = new CertificateRequestModel(
                ZALBERIO.Guard.ThrowHelper.OrThrow(masterRequest.Pkcs10, null, "request.Pkcs10"),
                masterRequest.CertType.ParseBillingType())
            {
                KeyInfo = _caForRa.GetPrivateKeyInfoFromRequest(masterRequest.Pkcs10),
                RequestInfo = new UnsentCaRequest(),
                Validity = masterRequest.Validity
            }
        };

        // Only the master PKCS#10 is parsed, so the common name and PSD2 business category below
        // never come from a slave request.
        var pkcs10Model = _pkcs10Parser.ParsePEM(masterRequest.Pkcs10);

        // if there is slave request add it
        if (comRequest?.Request != null)
        {
            var slaveReq = new CertificateRequestModel(
                ZALBERIO.Guard.ThrowHelper.OrThrow(comRequest.Request.Pkcs10, null, "slaveReq.Request.Pkcs10"),
                comRequest.Request.CertType.ParseBillingType())
            {
                KeyInfo = _caForRa.GetPrivateKeyInfoFromRequest(comRequest.Request.Pkcs10),
                RequestInfo = new UnsentCaRequest(),
                Validity = comRequest.Request.Validity
            };
            result.SlaveRequests.Add(slaveReq);
        }

        result.CommonName = pkcs10Model.CommonName;
        // True only for the on value; any other value gives false.
        result.WebCertificateTransparency = masterRequest.CertTransparency == CertTransparencyType.on;
        // Setting the profile here means the fallback in Parse does not replace it.
        if (masterRequest.Profile != null)
        {
            result.CertificateProfile = ProfileParser.Parse(masterRequest.Profile);
        }

        var user = data.User;
        // The applicant e-mail comes from SendCert, not from the user element, so it stays null
        // when SendCert is absent even if user data exists.
        var sendCert = masterRequest.SendCert;
        var userData = user?.UserData;

        if (user != null)
        {
            var name = user.Name;
            result.ApplicantInfo = new Abstractions.Models.Request.Applicant
            { 
                Email = sendCert?.Email,
                FirstName = name?.FirstName, 
                LastName = name?.Surname, 
                TitleBefore = name?.TitleBefore, 
                TitleAfter = name?.TitleAfter,
                Address = LocationToAddress(user?.Location),
                BirthNumber = userData?.BirthNumber,
                Phone = userData?.PhoneNumber,
                SecondaryIdentificationDocument = userData?.DocumentSecondary,
                OtherDocuments = userData?.DocumentOther
            };
            // The document type is converted by name, ignoring case. Enum.Parse throws if the name
            // has no member in PersonalIdentificationDocumentType.
            if (userData != null && userData.Document != null)
            {
                var document = userData.Document;
                result.ApplicantInfo.PrimaryIdentificationDocument = new PersonalIdentificationDocument
                {
                    Type = Enum.Parse<PersonalIdentificationDocumentType>(document.Type.ToString(), true),
                    Value = document.Text,
                    IssuingCountry = document.Country
                };
            }
        }

        var billingData = data.BillingData;
        if (billingData != null)
        {
            var orgInfo = new LegalEntity();
            orgInfo.Address = LocationToAddress(billingData.Address);
            // The organization country follows the billing address and is null when no address is
            // given.
            orgInfo.Country = orgInfo.Address?.Country;
            var billingCompany = billingData.Company;
            if (billingCompany != null)
            {
                orgInfo.Name = billingCompany.Name;
                orgInfo.CinNumber = billingCompany.IC;
                orgInfo.VatNumber = billingCompany.DIC;
            }
            result.OrganizationInfo = orgInfo;
            result.PayParentIdFromRequest = billingData.PayParentId;

            if (billingData.PaymentType != null)
            {
                // Mapped by enum name, ignoring case; a name with no matching member makes
                // Enum.Parse throw.
                result.Payment = Enum.Parse<ZALBERIO.Abstractions.Models.Request.PaymentType>(billingData.PaymentType.Value.ToString(), true);
            }
        }

        // CertSendType is null when SendCert is missing; otherwise it is the numeric cast of its
        // value.
        result.AdditionalCertificateInfo = new AdditionalCertificateInfo
        {
            CertSendType = (CertSend?)sendCert?.Value,
            RevocationPassword = masterRequest.RevocationPassword,

            Language = userData?.Language,
        };

        // Only a RequestQualified master carries the MPSV and PSD2 fields, so a commercial-only
        // request leaves them unset.
        if (masterRequest is RequestQualified qualifiedReq)
        {
            var additionalCertInfo = result.AdditionalCertificateInfo;
            // "yes" gives true, "no" gives false, and any other text or null gives null. Both the
            // value from the request and the actual value start out equal.
            additionalCertInfo.ActualRequestMpsv = additionalCertInfo.RequestMpsvFromRequest = qualifiedReq.MpsvIk switch
            {
                "yes" => true,
                "no" => false,
                _ => null
            };

            if (qualifiedReq.Psd2 != null)
            {
                result.Psd2Attributes = new Psd2
                {
                    NcaName = qualifiedReq.Psd2.RegistrarName,
                    NcaCode = qualifiedReq.Psd2.RegistrarId
                };
                // Case-sensitive parse of the subject's business category. If it is null or not a
                // member name, OrganizationType stays unset. Enum.TryParse also accepts numeric
                // strings, so "1" would parse.
                if (Enum.TryParse(pkcs10Model.BusinessCategory, ignoreCase: false, out Psd2OrganizationType orgType))
                {
                    result.Psd2Attributes.OrganizationType = orgType;
                }
            }
        }

        result.DortelorCardNumber = data.CSP?.CardNumberDORTELOR;

        return result;
    }

    /// <summary>
    /// The first list entry is the master and the rest become slaves in list order. A null or empty
    /// list is rejected by the guard. Applicant, company and settings are read from the master
    /// entry only.
    /// </summary>
    private RequestModel ConvertPlainRequest(List<TALNEVORequest> requestList)
    {
        ZALBERIO.Guard.ThrowHelper.ThrowIfNullOrEmpty(requestList, nameof(requestList));

        var masterTALNEVORequest = requestList[0];
        var result = new RequestModel
        {
            MasterRequest = new CertificateRequestModel(
                ZALBERIO.Guard.ThrowHelper.OrThrow(masterTALNEVORequest.Pkcs10, null, "masterReq.Pkcs10"),
                masterTALNEVORequest.CertType.ParseBillingType())
            {
                KeyInfo = _caForRa.GetPrivateKeyInfoFromRequest(masterTALNEVORequest.Pkcs10),
                RequestInfo = new UnsentCaRequest(),
                Validity = masterTALNEVORequest.Validity
            }
        };

        var pkcs10Model = _pkcs10Parser.ParsePEM(masterTALNEVORequest.Pkcs10);

        // if there are slave requests add them
        for (var i = 1; i < requestList.Count; i++)
        {
            var slaveTALNEVORequest = requestList[i];
            result.SlaveRequests.Add(
                new CertificateRequestModel(
                    ZALBERIO.Guard.ThrowHelper.OrThrow(slaveTALNEVORequest.Pkcs10, null, "slaveReq.Pkcs10"),
                    slaveTALNEVORequest.CertType.ParseBillingType())
                {
                    KeyInfo = _caForRa.GetPrivateKeyInfoFromRequest(slaveTALNEVORequest.Pkcs10),
                    RequestInfo = new UnsentCaRequest(),
                    Validity = slaveTALNEVORequest.Validity
                }
            );
        }

        result.CommonName = pkcs10Model.CommonName;
        result.WebCertificateTransparency = masterTALNEVORequest.CertificateTransparency;
        result.CopyEmailToCertificate = masterTALNEVORequest.EmailCopyToCertificate;
        // Copied even when null, in which case Parse may derive the profile from the billing type.
        result.CertificateProfile = masterTALNEVORequest.Profile;
        result.PayParentIdFromRequest = masterTALNEVORequest.PayParent?.PayParentID;

        Abstractions.Models.Request.TALNEVO.Applicant? applicant = masterTALNEVORequest.Applicant;
        ApplicantData? applicantData = null;
        if (applicant != null)
        {
            result.ApplicantInfo = new Abstractions.Models.Request.Applicant
            {
                FirstName = applicant.GivenName,
                LastName = applicant.Surname,
                TitleBefore = applicant.TitleBefore,
                TitleAfter = applicant.TitleAfter,
                Address = LocationToAddress(applicant.Address),
                Email = masterTALNEVORequest.SendCert?.Email
            };
            applicantData = applicant.ApplicantData;
            if (applicantData != null)
            {
                result.ApplicantInfo.BirthNumber = applicantData.BirthNumber;
                result.ApplicantInfo.Phone = applicantData.PhoneNumber;
                result.ApplicantInfo.SecondaryIdentificationDocument = applicantData.SecondaryDocument;
                var document = applicantData.PrimaryDocument;
                if (document != null)
                {
                    var primaryDocument = new PersonalIdentificationDocument();
                    primaryDocument.Value = document.Value;
                    primaryDocument.IssuingCountry = document.Issuer;
                    // Type is optional here; without it the document keeps its default Type. A
                    // type name is matched ignoring case.
                    if (document.Type != null) primaryDocument.Type = Enum.Parse<PersonalIdentificationDocumentType>(document.Type.Value.ToString(), true);
                    result.ApplicantInfo.PrimaryIdentificationDocument = primaryDocument;
                }
            }
        }

        var company = masterTALNEVORequest.Company;
        if (company != null)
        {
            result.OrganizationInfo = new LegalEntity
            {
                Name = company.Name,
                CinNumber = company.ICO,
                Address = LocationToAddress(company.Address)
            };
            // Country is derived from the company address and is null without one.
            result.OrganizationInfo.Country = result.OrganizationInfo.Address?.Country;
        }

        result.AdditionalCertificateInfo = new AdditionalCertificateInfo
        {
            PublishCertificate = masterTALNEVORequest.Publish,
            RevocationPassword = masterTALNEVORequest.ChallengePassword,
            CertSendType = (CertSend?)masterTALNEVORequest.SendCert?.Value,
        };
        AdditionalCertificateInfo additionalCertInfo = result.AdditionalCertificateInfo;
        var csp = masterTALNEVORequest.Csp;
        if (csp != null)
        {
            // Unlike the XML path, the MPSV flag is taken as already typed, with no yes/no text
            // mapping.
            additionalCertInfo.ActualRequestMpsv = additionalCertInfo.RequestMpsvFromRequest = csp.MPSVIK;
            result.DortelorCardNumber = csp.CardNumber;
        }

        // Null when the request has no applicant or no applicant data.
        additionalCertInfo.Language = applicantData?.Language;

        if (masterTALNEVORequest.Psd2 != null)
        {
            var psd2Attributes = new Psd2
            {
                NcaName = masterTALNEVORequest.Psd2.NCAName,
                NcaCode = masterTALNEVORequest.Psd2.NCAId
            };
            if (Enum.TryParse(pkcs10Model.BusinessCategory, ignoreCase: false, out Psd2OrganizationType orgType))
            {
                psd2Attributes.OrganizationType = orgType;
            }
            result.Psd2Attributes = psd2Attributes;
        }

        var renewal = masterTALNEVORequest.Renewal;
        if (renewal != null)
        {
            // Both serial numbers come from the master's RENEWALSN.
            result.CertificateRenewal = new Abstractions.Models.Request.Renewal
            {
                RenewingCertificateSerialNumber = renewal.RenewalSN,
                SigningCertificateSerialNumber = renewal.RenewalSN
            };

            // The second serial is read only when exactly two entries exist. For example, a master
            // with two slaves (count 3) or a lone master leaves it unset.
            if (requestList.Count == 2)
            {
                result.CertificateRenewal.RenewingCertificateSerialNumber2 = requestList[1].Renewal?.RenewalSN;
            }
        }

        return result;
    }

    /// <summary>
    /// Writes one block per certificate, the master first and then each slave in order. Each block
    /// starts with ENROLLTYPE and the PKCS#10 text, and a blank line ends it. The challenge
    /// password, card number and pay parent appear only in the master block.
    /// </summary>
    public string ConvertNewcert3RenewalRequestToPlainRequest(
        Abstractions.Models.Request.RequestRenewal.Newcert3RenewalRequest req,
        IEnumerable<Abstractions.Models.Ca.CertificateDetails> previousCertificates,
        string cardNumber,
        string revocationPassword)
    {
        // Matches numerically: PreviousCertSn is read as hex and the stored serial as decimal, so
        // "1A" matches "26". First throws InvalidOperationException when nothing matches.
        // ulong.Parse throws on a "0x" prefix, invalid digits or values over 64 bits.
        var previllingMasterReq = previousCertificates.First(x => ulong.Parse(x.Certificate.SerialNumberDec) == ulong.Parse(req.Master.PreviousCertSn, System.Globalization.NumberStyles.HexNumber));

        // The PKCS#10 goes in through Append with no added newline, so the PEM text must end with
        // its own line break for RENEWAL to start a new line. RENEWALSN is written in decimal
        // form, and IDPAYPARENT falls back to "0".
        var sb = new StringBuilder()
            .AppendKeyLine("ENROLLTYPE", "DORTELOREnroll")
            .Append(req.Master.Pkcs10)
            .AppendKeyLine("RENEWAL", "yes")
            .AppendKeyLine("RENEWALSN", previllingMasterReq.Certificate.SerialNumberDec)
            .AppendKeyLine("TYPE", previllingMasterReq.BillingType)
            .AppendKeyLine("CHALLENGEPASSWORD", revocationPassword)
            .AppendKeyLine("CISLOKARTY", cardNumber)
            .AppendKeyLine("IDPAYPARENT", previllingMasterReq.PayParentId ?? "0")
            .AppendLine();

        foreach (var item in req.Slaves)
        {
            // The same hex-to-decimal lookup as for the master, with the same exceptions.
            var prevSlaveReq = previousCertificates.First(x => ulong.Parse(x.Certificate.SerialNumberDec) == ulong.Parse(item.PreviousCertSn, System.Globalization.NumberStyles.HexNumber));

            sb
                .AppendKeyLine("ENROLLTYPE", "DORTELOREnroll")
                .Append(item.Pkcs10)
                .AppendKeyLine("RENEWAL", "yes")
                .AppendKeyLine("RENEWALSN", prevSlaveReq.Certificate.SerialNumberDec)
                .AppendKeyLine("TYPE", prevSlaveReq.BillingType)
                .AppendLine();
        }

        return sb.ToString();
    }

    /// <summary>
    /// Null location gives null; otherwise fields are copied one to one, with StreetNumber becoming
    /// HouseNumber and ZipCode becoming PostalCode.
    /// </summary>
    private static Address? LocationToAddress(Abstractions.Models.Request.V12.Location? location)
    {
        if (location == null)
        {
            return null;
        }
        return new Address
        {
            Street = location.Street,
            HouseNumber = location.StreetNumber,
            City = location.City,
            PostalCode = location.ZipCode,
            Country = location.Country
        };
    }

    /// <summary>
    /// Same mapping as the other overload, for the plain-format location type.
    /// </summary>
    private static Address? LocationToAddress(Abstractions.Models.Request.TALNEVO.Location? location)
    {
        if (location == null)
        {
            return null;
        }
        return new Address
        {
            Street = location.Street,
            HouseNumber = location.StreetNumber,
            City = location.City,
            PostalCode = location.ZipCode,
            Country = location.Country
        };
    }

    /// <summary>
    /// Source-generated, case-insensitive regex matching a "$Id" key with this fixed identifier
    /// value, allowing whitespace around the quotes and the colon.
    /// </summary>
    [GeneratedRegex(@"\s*""\$Id""\s*:\s*""4D39CB00-8CD8-4E7A-8534-6C5FF52B2C6E""", RegexOptions.IgnoreCase)]
    private static partial Regex RenewalRequestTypeRegex();
}

#region Extension methods

/// <summary>
/// The file modifier limits this extension to this file, so it cannot clash with other
/// AppendKeyLine methods.
/// </summary>
file static class StringBuilderExtensions
{
    /// <summary>
    /// Method <see cref="AppendKeyLine"/> appends the string representation of following line (with new line character at the end): Key=Value
    /// </summary>
    /// <param name="sb">The string builder</param>
    /// <param name="key">A key name</param>
    /// <param name="value">A value</param>
    /// <returns>The string builder</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining | System.Runtime.CompilerServices.MethodImplOptions.AggressiveOptimization)]
    [System.Diagnostics.DebuggerStepThrough]
    public static StringBuilder AppendKeyLine(this StringBuilder sb, string key, string value)
    {
        // For key TYPE and value X this appends "TYPE=X" and a line break. AppendLine uses
        // Environment.NewLine, so lines end in "\r\n" on Windows and "\n" elsewhere. A null value
        // leaves just "TYPE=".
        return sb.Append(key).Append('=').AppendLine(value);
    }
}

#endregion
