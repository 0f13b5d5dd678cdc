/*
 * Translates the application's request models and enums into the sections and string codes of a CA
 * request builder (PutReqReqBuilder), and maps a few CA and BICA responses back into application
 * objects. Each Set* method builds one section (billing, certificate properties, key and request
 * data, user data) with its own nested builder, attaches it to the given builder and returns that
 * builder, so calls can be chained. Required values go through OrThrow, while optional text falls
 * back to an empty string. Most enum conversions throw InvalidDataException on unmapped values;
 * the language and QSCD mappings fall back to a default instead.
 */
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;
using RAConnection.BICA.GetCertHolderData;
using RAConnection.CA.Builders;
using RAConnection.CA.GetCert;
using RAConnection.CA.PutReq;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.IO;

namespace ZALBERIO.Core.Services.CA;

internal static class RequestMappingExtensions
{
    /// <summary>
    /// Two nulls count as equal and exactly one null as unequal; otherwise the holders match only
    /// when the document, names, birth data, titles and all five address parts are equal by ==.
    /// </summary>
    public static bool ValueEquals(this CertHolderObject? left, CertHolderObject? right)
    {
        if (left == null && right == null)
        {
            return true;
        }
        else if (left == null || right == null)
        {
            return false;
        }
        else
        {
            return left.Document == right.Document &&
                left.Name == right.Name &&
                left.Surname == right.Surname &&
                left.BirthDate == right.BirthDate &&
                left.BirthNumber == right.BirthNumber &&
                left.Address.Street == right.Address.Street &&
                left.Address.StreetNumber == right.Address.StreetNumber &&
                left.Address.City == right.Address.City &&
                left.Address.ZipCode == right.Address.ZipCode &&
                left.Address.Country == right.Address.Country &&
                left.TitleBefore == right.TitleBefore &&
                left.TitleBehind == right.TitleBehind;
        }
    }

    /// <summary>
    /// The mapping is many-to-one: RequestConfirmation and ContractSpecificTemplate both become
    /// "AGREEMENT", and OptionalDocument and Other both become "OPTIONAL_DOCUMENT"; any other value
    /// throws.
    /// </summary>
    public static string ToStorageTypeString(this AttachmentType attachmentType)
    {
        return attachmentType switch
        {
            AttachmentType.W9 => "ACADEMIC_TITLE_PROOF",
            AttachmentType.RequestConfirmation or AttachmentType.ContractSpecificTemplate => "AGREEMENT",
            AttachmentType.ConfirmationOfEmployment => "CONFIRMATION_OF_EMPLOYMENT",
            AttachmentType.BusinessRegister => "BUSINESS_REGISTER_EXTRACT",
            AttachmentType.OptionalDocument or AttachmentType.Other => "OPTIONAL_DOCUMENT",
            AttachmentType.Protocol => "PROTOCOL",
            _ => throw new InvalidDataException($"Invalid value {attachmentType} of enum AttachmentType!"),
        };
    }

    /// <summary>
    /// This is not the exact inverse of ToStorageTypeString: "AGREEMENT" always parses to
    /// RequestConfirmation and "OPTIONAL_DOCUMENT" to Other, so ContractSpecificTemplate
    /// round-trips to RequestConfirmation. "CERTIFICATE_ISSUANCE_AGREEMENT" is accepted here but
    /// never produced there. Matching is exact and case-sensitive, and unknown strings throw.
    /// </summary>
    public static AttachmentType ParseToAttachmentType(this string attachmentType)
    {
        AttachmentType requestDocumentType = attachmentType switch
        {
            "CONFIRMATION_OF_EMPLOYMENT" => AttachmentType.ConfirmationOfEmployment,
            "ACADEMIC_TITLE_PROOF" => AttachmentType.W9,
            "CERTIFICATE_ISSUANCE_AGREEMENT" => AttachmentType.ContractSpecificTemplate,
            "BUSINESS_REGISTER_EXTRACT" => AttachmentType.BusinessRegister,
            "OPTIONAL_DOCUMENT" => AttachmentType.Other,
            "PROTOCOL" => AttachmentType.Protocol,
            "AGREEMENT" => AttachmentType.RequestConfirmation,
            _ => throw new InvalidDataException("Invalid value " + attachmentType + " of enum AttachmentType!"),
        };
        return requestDocumentType;
    }

    public static BillingDataPaymentType ToBillingDataPaymentType(this PaymentType paymentType)
    {
        return paymentType switch
        {
            PaymentType.PayParent => BillingDataPaymentType.IssuePayParent,
            PaymentType.Email => BillingDataPaymentType.IssueEmail,
            PaymentType.Postal => BillingDataPaymentType.IssuePost,
            _ => throw new InvalidDataException($"Invalid value {paymentType} of enum PaymentType!")
        };
    }

    /// <summary>
    /// Unlisted CertSend values throw rather than picking a default delivery mode.
    /// </summary>
    public static PutReqCertPropsSendCert ToPutReqSendCert(this CertSend sendCert)
    {
        return sendCert switch
        {
            CertSend.Do => PutReqCertPropsSendCert.To_BICA,
            CertSend.Dont => PutReqCertPropsSendCert.To_user,
            CertSend.Email => PutReqCertPropsSendCert.To_user_By_Email,
            _ => throw new InvalidDataException($"Invalid value {sendCert} of enum CertSend")
        };
    }

    /// <summary>
    /// Only ID cards and passports have a request code; any other document type throws.
    /// </summary>
    public static string ToPutReqString(this PersonalIdentificationDocumentType documentType)
    {
        return documentType switch
        {
            PersonalIdentificationDocumentType.IDCard => "IDC",
            PersonalIdentificationDocumentType.Passport => "PAS",
            _ => throw new InvalidDataException($"Invalid value {documentType} of enum PersonalIdentificationDocumentType")
        };
    }

    /// <summary>
    /// Only "cs", "sk" and "en" pass through; any other language falls back to "en", so a "de-DE"
    /// culture yields "en" and "sk-SK" yields "sk".
    /// </summary>
    public static string ToTwoLetterCode(this CultureInfo cultureInfo)
    {
        var lang = cultureInfo.TwoLetterISOLanguageName.ToLower();
        return lang is "cs" or "sk" or "en" ? lang : "en";
    }


    /// <summary>
    /// Expects SelectedPayParent to be set, since it is dereferenced with the null-forgiving
    /// operator, and Payment to be set via OrThrow. Electronic pay parents get epodp processing and
    /// others papir; that choice is encoded as a Base64 string and embedded as Data4Bica next to
    /// the pay parent ID and payment type.
    /// </summary>
    public static PutReqReqBuilder SetBillingData(this PutReqReqBuilder putReqReqBuilder, RequestModel request)
    {
        var dataForBilling = new DataForBillingObjectBuilder()
            .SetDocProcessing(request.SelectedPayParent!.IsElectronicPayParent() ? DocProcessingTypes.epodp : DocProcessingTypes.papir)
            .BuildAsBase64String();

        var dataForCa = new BillingDataBuilder()
            .SetPayParentId(request.SelectedPayParent!.PayParentId)
            .SetPaymentType(request.Payment.OrThrow().ToBillingDataPaymentType())
            .SetData4Bica(dataForBilling)
            .Build();

        return putReqReqBuilder.SetBillingData(dataForCa);
    }

    /// <summary>
    /// The certificate type comes from the billing type of requestToSend, the request actually
    /// being sent, not from request. A missing revocation password is sent as an empty string and a
    /// missing publication flag as false.
    /// </summary>
    public static PutReqReqBuilder SetCertProps(this PutReqReqBuilder putReqReqBuilder, RequestModel request, CertificateRequestModel requestToSend)
    {
        var certInfo = request.AdditionalCertificateInfo.OrThrow();
        var certProps = new PutReqCertPropsBuilder()
            .SetCertChallengePassword(certInfo.RevocationPassword ?? "")
            .SetCertSend(certInfo.CertSendType.OrThrow().ToPutReqSendCert())
            .SetCertTransparency(request.WebCertificateTransparency)
            .SetSetCertPublication(certInfo.PublishCertificate ?? false)
            .SetCertType(requestToSend.BillingType.ToBillingTypeString());

        // The MPSV flag is sent only when it has a value, so the builder keeps its own default
        // otherwise.
        if (certInfo.ActualRequestMpsv != null)
        {
            certProps.SetMpsvik(certInfo.ActualRequestMpsv.Value);
        }

        if (request.Psd2Attributes != null)
        {
            var psd2 = request.Psd2Attributes;
            // Roles are added in a fixed order, and the capacity of 4 matches the four possible
            // flags; for example, PspAs and PspPi set gives ["PSP_AS", "PSP_PI"].
            var psdRoles = new List<string>(4);

            if (psd2.PspAs)
            {
                psdRoles.Add("PSP_AS");
            }
            if (psd2.PspIc)
            {
                psdRoles.Add("PSP_IC");
            }
            if (psd2.PspAi)
            {
                psdRoles.Add("PSP_AI");
            }
            if (psd2.PspPi)
            {
                psdRoles.Add("PSP_PI");
            }

            certProps.SetPsd2(psd2.NcaName ?? "", psd2.NcaCode ?? "", psdRoles);
        }
        return putReqReqBuilder.SetCertProps(certProps.Build());
    }

    /// <summary>
    /// The CA request ID of the request being sent is required, and the PKCS#10 data is passed
    /// through unchanged.
    /// </summary>
    public static PutReqReqBuilder SetKeyAndRequestData(this PutReqReqBuilder putReqReqBuilder, RequestModel request, CertificateRequestModel requestToSend)
    {
        var requestId = requestToSend.RequestInfo.CaRequestId.OrThrow();
        KeyAndRequestDataBuilder keyAndRequestDataBuilder = new KeyAndRequestDataBuilder()
            .SetCardNumber(request.DortelorCardNumber ?? "")
            .SetProfile(request.CertificateProfile.ToString().OrThrow())
            .SetReqID(requestId)
            .SetRequest(requestToSend.Pkcs10);

        // A null SlaveRequests makes the lifted comparison false, so a request without slaves
        // sends no interconnection entries. When slaves exist, the master entry is added first and
        // then one "slave" entry per slave in list order, each tagged with its billing type.
        if (request.SlaveRequests?.Count > 0)
        {
            keyAndRequestDataBuilder.SetReqIDInterconnection(request.MasterRequest.RequestInfo.CaRequestId.OrThrow(), "master", request.MasterRequest.BillingType.ToBillingTypeString());

            foreach (var slave in request.SlaveRequests)
            {
                keyAndRequestDataBuilder
                    .SetReqIDInterconnection(slave.RequestInfo.CaRequestId.OrThrow(), "slave", slave.BillingType.ToBillingTypeString());
            }
        }

        // QSCD data is sent only when a QSCD use is specified, and an empty device ID is passed as
        // null rather than as an empty string.
        if (requestToSend.QscdUsageSpecification != QscdSpecification.NotUsed)
        {
            keyAndRequestDataBuilder.SetQscd(requestToSend.QscdUsageSpecification.ToPutReqValue(), requestToSend.QscdDeviceId.IsNullOrEmpty() ? null : requestToSend.QscdDeviceId);
        }

        return putReqReqBuilder
            .SetKeyAndRequestData(keyAndRequestDataBuilder.Build());
    }

    /// <summary>
    /// All applicant address parts, name, sex, email and primary document fields are required;
    /// phone, titles and other documents default to empty strings. The communication language is
    /// reduced to cs, sk or en via ToTwoLetterCode.
    /// </summary>
    public static PutReqReqBuilder SetUserData(this PutReqReqBuilder putReqReqBuilder, RequestModel request, CultureInfo commLang)
    {
        var applicantInfo = request.ApplicantInfo.OrThrow();
        var address = applicantInfo.Address.OrThrow();
        var caAddress = new AddressBuilder()
            .SetCity(address.City.OrThrow())
            .SetCountry(address.Country.OrThrow())
            .SetStreetNumber(address.HouseNumber.OrThrow())
            .SetStret(address.Street.OrThrow())
            .SetZipCode(address.PostalCode.OrThrow())
            .Build();

        var userData = new PutReqUserDataBuilder()
            .SetAddress(caAddress)
            .SetDocument(applicantInfo.PrimaryIdentificationDocument.OrThrow().Type.ToPutReqString(),
                applicantInfo.PrimaryIdentificationDocument.Value.OrThrow(),
                applicantInfo.PrimaryIdentificationDocument.IssuingCountry.OrThrow())
            .SetDocumentOther(applicantInfo.OtherDocuments ?? "")
            .SetEmail(applicantInfo.Email.OrThrow())
            .SetLanguage(commLang.ToTwoLetterCode())
            .SetName(applicantInfo.FirstName.OrThrow())
            .SetPhoneNumber(applicantInfo.Phone ?? "");

        userData.SetSex(applicantInfo.Sex.OrThrow().ToString())
                .SetSurname(applicantInfo.LastName.OrThrow())
                .SetTitleAfter(applicantInfo.TitleAfter ?? "")
                .SetTitleBefore(applicantInfo.TitleBefore ?? "");

        // The BirthNumber field can hold either a birth number or a birth date. A value matching
        // OnlyDigitsReg with length 9 or 10 goes to SetBirthNumber, and anything else, for example
        // any 8-character value, is sent unchanged through SetBirthDate.
        var birthNumber = applicantInfo.BirthNumber.OrThrow();
        if (ValidationRegexes.OnlyDigitsReg().IsMatch(birthNumber) && birthNumber.Length is 9 or 10)
        {
            userData.SetBirthNumber(birthNumber);
        }
        else
        {
            userData.SetBirthDate(birthNumber);
        }

        // The organization section is optional; only its name is required, the IC and DIC numbers
        // default to empty strings, and a company address is attached only when one is present.
        if (request.OrganizationInfo != null)
        {
            var orgInfo = request.OrganizationInfo;

            var companyBuilder = new CompanyBuilder()
                .SetName(orgInfo.Name.OrThrow())
                .SetIC(orgInfo.CinNumber ?? "")
                .SetDic(orgInfo.VatNumber ?? "");

            if (orgInfo.Address != null)
            {
                var orgAddress = orgInfo.Address;
                var companyAddress = new AddressBuilder()
                    .SetStret(orgAddress.Street ?? "")
                    .SetStreetNumber(orgAddress.HouseNumber ?? "")
                    .SetCity(orgAddress.City ?? "")
                    .SetZipCode(orgAddress.PostalCode ?? "")
                    .SetCountry(orgAddress.Country ?? "")
                    .Build();

                companyBuilder.SetAddress(companyAddress);
            }
            userData.SetCompany(companyBuilder.Build());
        }

        return putReqReqBuilder
            .SetUserData(userData.Build());
    }


    /// <summary>
    /// Passes a null message through as null so callers can map optional responses directly.
    /// </summary>
    public static CallOpicaRequest? ToCallOpicaRequest(this ReqMessageObject? obj)
    {
        if (obj == null)
            return null;

        return new CallOpicaRequest(obj.Message);
    }

    public static CaRequestError ToRequestError(this ReqRejectReasonObject obj)
    {
        // The code may be null when CaRejectInfo is missing, while the message treats a missing CA
        // message as empty. BICA info, when present, is appended after a newline, so messages "A"
        // and "B" give "A" + NewLine + "B".
        return new CaRequestError(obj.CaRejectInfo?.Code!, obj.CaRejectInfo?.Message + (obj.BicaRejectInfo.IsNullOrEmpty() ? "" : Environment.NewLine + obj.BicaRejectInfo), obj.CaOpraRejectInfo);
    }

    public static string GetPrice(this RAConnection.BICA.GetProofOfPayment.GetProofOfPaymentResp i)
    {
        // Returns "0" when no proof of payment is expected; otherwise it returns the price with or
        // without VAT, as the WithVat flag selects, followed by a space and the currency sign, for
        // example "100 EUR".
        return !i.ShouldHaveProof ? "0" : (i.Price.WithVat ? i.Price.WithVatPrice : i.Price.WithoutVatPrice) + " " + i.Price.CurrencySign;
    }

    /// <summary>
    /// Any value not listed, NotUsed included, falls back to with_qscd; SetKeyAndRequestData calls
    /// this only when a QSCD use is specified.
    /// </summary>
    public static QscdValue ToPutReqValue(this QscdSpecification qscdSpecification)
    {
        return qscdSpecification switch
        {
            QscdSpecification.WithoutQscd => QscdValue.without_qscd,
            QscdSpecification.WithSscd => QscdValue.with_sscd,
            QscdSpecification.WithQscd => QscdValue.with_qscd,
            _ => QscdValue.with_qscd,
        };
    }
}
