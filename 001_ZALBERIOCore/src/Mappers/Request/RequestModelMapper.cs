/*
 * Converts certificate request data between the domain models used by the core and the persistence
 * entities, in both directions. The hand-written ToEntity and ToModel methods for the whole
 * request call the smaller per-part mappers below for master and slave certificate requests,
 * attachments, hardware, applicant, organization and acting-on-behalf person. Mapperly supplies
 * the bodies of the partial methods, including the list conversions. Enums are stored as ints, and
 * nested data such as the pay parent, additional data, validation errors and email verifications
 * are stored as JSON strings. A renewal is stored as four flat columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Guard;
using ZALBERIO.Infrastructure.Entities.Request;
using Riok.Mapperly.Abstractions;

namespace ZALBERIO.Core.Mappers.Request;
// See https://mapperly.riok.app/docs/configuration for more info
[Mapper]
public static partial class RequestModelMapper
{
    /// <summary>
    /// Builds the entity for the whole request. A missing AdditionalCertificateInfo yields false
    /// for the three Mpsv flags and null for its other columns. A missing CertificateRenewal leaves
    /// all four renewal columns null, which ToModel reads as no renewal.
    /// </summary>
    public static TalnevoRequestEntity ToEntity(this RequestModel r)
    {
        // The pay parent is serialized, parsed into a JsonObject and re-serialized with
        // availableHardware replaced by an empty array, so its hardware list is not kept in
        // PayParentJson. The documentation language is reduced to its two-letter ISO name, so
        // cs-CZ is stored as cs and comes back from ToModel as the neutral culture cs. Hardware
        // and attachments are added to the entity's collections after construction, and only when
        // the model's lists are non-null.
        return new TalnevoRequestEntity(r.CommonName ?? "", (int?)r.CertificateProfile, r.MasterRequest.ToMasterRequestEntity())
            {
                Id = r.Id,
                State = (int)r.State,
                ActualState = (int)r.ActualState,
                PayParentId = r.SelectedPayParent?.PayParentId,
                PayParentName = r.SelectedPayParent?.Name,
                PayParentJson = r.SelectedPayParent?.Let(pp => JsonSerializer.Deserialize<JsonObject>(pp.ToJson())!.Apply(x => x["availableHardware"] = new JsonArray()).ToJsonString()),
                PayParentIdFromRequest = r.PayParentIdFromRequest,
                PaymentType = (int)r.Payment,
                CopyEmailToCertificate = r.CopyEmailToCertificate,
                DortelorCardNumber = r.DortelorCardNumber,
                ActingOnBehalfPerson = r.ActingOnBehalf?.ToEntity(),
                ActualRequestMpsv = r.AdditionalCertificateInfo?.ActualRequestMpsv ?? false,
                OverrideIkMpsv = r.AdditionalCertificateInfo?.OverrideIkMpsv ?? false,
                RequestMpsv = r.AdditionalCertificateInfo?.RequestMpsvFromRequest ?? false,
                AdditionalData = r.AdditionalData.ToJson(),
                CommonName = r.CommonName ?? "",
                CertificateProfile = (int?)r.CertificateProfile,
                MasterRequest = r.MasterRequest.ToMasterRequestEntity(),
                SlaveRequests = r.SlaveRequests.ToSlaveRequests(),
                Applicant = r.ApplicantInfo?.ToEntity(),
                CertSendType = (int?)r.AdditionalCertificateInfo?.CertSendType,
                OrganizationBillingData = r.OrganizationInfo?.ToEntity(),
                Language = r.AdditionalCertificateInfo?.Language,
                PublishCertificate = r.AdditionalCertificateInfo?.PublishCertificate,
                RenewalSigningCertificateSerialNumber = r.CertificateRenewal?.SigningCertificateSerialNumber,
                RenewingCertificateSerialNumber = r.CertificateRenewal?.RenewingCertificateSerialNumber,
                RenewingCertificateSerialNumber2 = r.CertificateRenewal?.RenewingCertificateSerialNumber2,
                RenewalRequestAcceptanceTime = r.CertificateRenewal?.RequestAcceptanceTime,
                RevocationPassword = r.AdditionalCertificateInfo?.RevocationPassword,
                WebCertificateTransparency = r.WebCertificateTransparency,
                ErrorsJson = r.ValidationErrors.ToJson(),
                MandateId = r.MandateId,
                DocumentationLanguageIsoTwoLetterCode = r.DocumentantionLanguage?.TwoLetterISOLanguageName,
                ProformaInvoicePrice = r.ProformaInvoicePrice,
                ProformaInvoiceRequestCounter = r.ProformaInvoiceRequestCounter,
                ShouldHaveProformaInvoice = r.ShouldHaveProformaInvoice,
                EmailVerifications = r.EmailVerifications.ToJson(),
            }
            .Apply(a => r.HardwareSoldWithCertificate?.ToEntities().Apply(a.AdditionalHardware.AddRange))
            .Apply(a => r.Attachments?.ToEntities().Apply(a.Attachments.AddRange));
    }

    /// <summary>
    /// Rebuilds the request model from an entity. An ActualState of 0 falls back to State, so State
    /// 3 with ActualState 0 yields ActualState (RequestStep)3. AdditionalCertificateInfo is always
    /// created, even when all its columns are empty. Null JSON columns for additional data and
    /// validation errors become empty collections, and a null or empty PayParentJson gives no
    /// selected pay parent.
    /// </summary>
    public static RequestModel ToModel(this TalnevoRequestEntity entity)
    {
        // A null PaymentType becomes 0 cast to PaymentType, and a null certificate profile or send
        // type stays null.
        var r = new RequestModel
        {
            Id = entity.Id,
            CommonName = entity.CommonName,
            CertificateProfile = entity.CertificateProfile is { } profile ? (Profile)profile : null,
            MasterRequest = entity.MasterRequest.ToModel(),
            State = (RequestStep)entity.State,
            ActualState = entity.ActualState is 0 ? (RequestStep)entity.State : (RequestStep)entity.ActualState,
            SelectedPayParent = entity.PayParentJson.IsNullOrEmpty() ? null : entity.PayParentJson.FromJson<AvailablePayParent>(),
            PayParentIdFromRequest = entity.PayParentIdFromRequest,
            Payment = (PaymentType)entity.PaymentType.GetValueOrDefault(),
            CopyEmailToCertificate = entity.CopyEmailToCertificate,
            DortelorCardNumber = entity.DortelorCardNumber,
            ActingOnBehalf = entity.ActingOnBehalfPerson?.ToModel(),
            AdditionalCertificateInfo = new()
            {
                ActualRequestMpsv = entity.ActualRequestMpsv,
                OverrideIkMpsv = entity.OverrideIkMpsv,
                RequestMpsvFromRequest = entity.RequestMpsv,
                CertSendType = entity.CertSendType is { } sendType ? (CertSend)sendType : null,
                PublishCertificate = entity.PublishCertificate,
                RevocationPassword = entity.RevocationPassword,
                Language = entity.Language
            },
            AdditionalData = entity.AdditionalData?.FromJson<Dictionary<string, string>>() ?? [],
            SlaveRequests = entity.SlaveRequests.ToModels(),
            Attachments = entity.Attachments.ToModels(),
            ApplicantInfo = entity.Applicant?.ToModel(),
            OrganizationInfo = entity.OrganizationBillingData?.ToModel(),
            Psd2Attributes = entity.Psd2Data?.ToModel(),
            WebCertificateTransparency = entity.WebCertificateTransparency,
            HardwareSoldWithCertificate = entity.AdditionalHardware.ToModels(),
            ValidationErrors = entity.ErrorsJson?.FromJson<List<RequestValidationError>>() ?? [],
            MandateId = entity.MandateId,
            DocumentantionLanguage = entity.DocumentationLanguageIsoTwoLetterCode is null ? null: new CultureInfo(entity.DocumentationLanguageIsoTwoLetterCode),
            ProformaInvoicePrice = entity.ProformaInvoicePrice,
            ProformaInvoiceRequestCounter = entity.ProformaInvoiceRequestCounter,
            ShouldHaveProformaInvoice = entity.ShouldHaveProformaInvoice,
        };
        // Email verifications and renewal are filled in after the object initializer. A null or
        // empty column is replaced by "{}" so it parses to an empty dictionary, and TryAdd skips
        // any key already present instead of overwriting it or throwing.
        return r.Apply(r =>
        {
            var veri = entity.EmailVerifications.IsNullOrEmpty() ? "{}" : entity.EmailVerifications;
            var verifications = veri.FromJson<Dictionary<string, EmailVerificationStatus>>() ?? [];
            foreach (var verification in verifications)
                r.EmailVerifications.TryAdd(verification.Key, verification.Value);
            
            // A Renewal is created only when at least one of the four renewal columns is non-null;
            // otherwise CertificateRenewal keeps whatever value the new model starts with.
            if (entity.RenewingCertificateSerialNumber2 is not null || entity.RenewingCertificateSerialNumber is not null ||
                entity.RenewalSigningCertificateSerialNumber is not null || entity.RenewalRequestAcceptanceTime is not null)
                r.CertificateRenewal = new Renewal
                {
                    RenewingCertificateSerialNumber = entity.RenewingCertificateSerialNumber,
                    RenewingCertificateSerialNumber2 = entity.RenewingCertificateSerialNumber2,
                    SigningCertificateSerialNumber = entity.RenewalSigningCertificateSerialNumber,
                    RequestAcceptanceTime = entity.RenewalRequestAcceptanceTime
                };
        });
    }

    /// <summary>
    /// Shared mapping for master and slave certificate requests; the new() constraint lets one
    /// method fill either entity type. The key info is flattened into four columns, KeyType and
    /// QscdUsageSpecification are stored as ints, and a missing BillingType stays null.
    /// </summary>
    private static T ToRequestEntity<T>(this CertificateRequestModel c) where T : CertificateRequestBase, new()
    {
        var entity = new T
        {
            CertificationPolicy = c.CertificationPolicyOid,
            KeyLength = c.KeyInfo.Length,
            KeyAlgorithmOid = c.KeyInfo.AlgorithmOid,
            RequestSignatureAlgorithm = c.KeyInfo.RequestSignatureAlgorithm,
            KeyType = (int)c.KeyInfo.Type,
            Pkcs10 = c.Pkcs10,
            CaRequestId = c.RequestInfo.CaRequestId,
            Validity = c.Validity,
            Id = c.Id,
            BillingType = c.BillingType is { } bt ? (int)bt : null,
            QscdSpecification = (int)c.QscdUsageSpecification,
            QscdDeviceId = c.QscdDeviceId,
            QscdAutoSpecified = c.QscdAutoSpecified
        };
        // The concrete type of RequestInfo decides the stored state, and the
        // CertificateRequestBase ToModel reverses the same pairing: unsent to WaitForProcessing,
        // in process to Processing, issued to Processed, rejected to Error. Only the in-process
        // and rejected branches write CaProcessState, which the reverse mapping reads with .Value
        // for exactly those two states.
        switch (c.RequestInfo)
        {
            case UnsentCaRequest:
                entity.State = CertificateRequestStateType.WaitForProcessing;
                entity.CaRequestId = c.RequestInfo.CaRequestId;
                break;
            // An in-process request also keeps its CA process state and the optional CallOpica
            // message, which maps to null when the model has none.
            case InProcessCaRequest latestRequest:
                entity.State = CertificateRequestStateType.Processing;
                entity.CaRequestId = c.RequestInfo.CaRequestId;
                entity.CaProcessState = (int)latestRequest.State;
                entity.CallOpicaRequest = latestRequest.CallOpica.ToEntity();
                break;
            // The issued certificate is stored as its raw certificate bytes; ToModel wraps those
            // bytes in a TalnevoCertificate again.
            case IssuedCaRequest issuedRequest:
                entity.State = CertificateRequestStateType.Processed;
                entity.CaRequestId = c.RequestInfo.CaRequestId;
                entity.IssuedCertificate = issuedRequest.IssuedCertificate.GetRawCertData();
                break;
            case RejectedCaRequest rejectedRequest:
                entity.State = CertificateRequestStateType.Error;
                entity.CaRequestId = c.RequestInfo.CaRequestId;
                entity.CaProcessState = (int)rejectedRequest.State;
                entity.Error = rejectedRequest.Error.ToEntity();
                break;
            // Any RequestInfo subtype not listed above raises UnreachableException, so a new
            // subtype must be handled here and in the reverse switch.
            default:
                throw new UnreachableException($"{nameof(CaRequestInfo)} has type that is not accounted for in the switch case");
        }

        return entity;
    }
    /// <summary>
    /// Thin wrappers that fix the entity type for the generic mapper.
    /// </summary>
    public static MasterCertificateRequestEntity ToMasterRequestEntity(this CertificateRequestModel c) => c.ToRequestEntity<MasterCertificateRequestEntity>();

    public static SlaveCertificateRequestEntity ToSlaveRequestEntity(this CertificateRequestModel c) => c.ToRequestEntity<SlaveCertificateRequestEntity>();

    /// <summary>
    /// List conversion whose body comes from Mapperly; the attribute tells it to leave RequestInfo
    /// out as a source member.
    /// </summary>
    [MapperIgnoreSource(nameof(CertificateRequestModel.RequestInfo))]
    public static partial List<SlaveCertificateRequestEntity> ToSlaveRequests(this List<CertificateRequestModel> c);

    /// <summary>
    /// Converts a stored master or slave request back to a model. Null Pkcs10, key algorithm OID
    /// and signature algorithm become empty strings, and a null QscdSpecification becomes 0. For
    /// Processing the CA request id is passed through OrThrow, and for Processing and Error a null
    /// CaProcessState makes .Value throw. A state outside the four known values throws
    /// NotSupportedException.
    /// </summary>
    public static CertificateRequestModel ToModel(this CertificateRequestBase c)
    {
        var newRequest = new CertificateRequestModel(c.Pkcs10 ?? "", c.BillingType is {} requestType ? (CertificateBillingType)requestType : null)
        {
            CertificationPolicyOid = c.CertificationPolicy,
            Id = c.Id,
            Validity = c.Validity,
            KeyInfo = new PrivateKeyInfo(c.KeyLength, c.KeyAlgorithmOid ?? "", c.RequestSignatureAlgorithm ?? "", (KeyType)c.KeyType),

            RequestInfo = c.State switch
            {
                CertificateRequestStateType.WaitForProcessing => new UnsentCaRequest(c.CaRequestId),
                CertificateRequestStateType.Processing             => new InProcessCaRequest(c.CaRequestId.OrThrow(), (CaRequestState)c.CaProcessState!.Value, c.CallOpicaRequest.ToModel()),
                CertificateRequestStateType.Processed                => new IssuedCaRequest(c.CaRequestId, new TalnevoCertificate(c.IssuedCertificate)),
                CertificateRequestStateType.Error              => new RejectedCaRequest(c.CaRequestId, (CaRequestState)c.CaProcessState!.Value, c.Error.ToModel()),
                _ => throw new NotSupportedException($"{nameof(CertificateRequestStateType)} outside of the enum range is not supported!")
            },

            QscdDeviceId = c.QscdDeviceId,
            QscdUsageSpecification = (QscdSpecification)(c.QscdSpecification ?? 0),
            QscdAutoSpecified = c.QscdAutoSpecified
        };
        return newRequest;
    }
    
    /// <summary>
    /// Null-tolerant pair for the optional CallOpica message: null maps to null in both directions.
    /// </summary>
    public static CallOpicaRequest? ToModel(this CallOpicaRequestEntity? c) => c is null ? null :
        new CallOpicaRequest(c.Message);
    
    public static CallOpicaRequestEntity? ToEntity(this CallOpicaRequest? c) => c is null ? null : new CallOpicaRequestEntity()
    {
        Message = c.Message
    };

    /// <summary>
    /// Error details map field for field: code, message and note.
    /// </summary>
    public static CaRequestError ToModel(this ErrorCertificateRequestEntity c) => new (c.ErrorCode, c.ErrorMessage, c.OpicaNote);
    public static ErrorCertificateRequestEntity ToEntity(this CaRequestError c) => new()
    {
        ErrorCode = c.Code,
        ErrorMessage = c.Message,
        OpicaNote = c.OpicaNote
    };
    /// <summary>
    /// Loops over the slave entities with the result pre-sized to the input count; an empty list
    /// gives an empty list.
    /// </summary>
    public static List<CertificateRequestModel> ToModels(this List<SlaveCertificateRequestEntity> c)
    {
        var models = new List<CertificateRequestModel>(c.Count);
        foreach (var request in c)
            models.Add(request.ToModel());
        return models;
    }
    
    /// <summary>
    /// Copies the file bytes and the signed bytes into new arrays via AsSpan().ToArray(); when
    /// SignedData has no value, its default is used.
    /// </summary>
    public static AttachmentEntity ToEntity(this Attachment a) => new()
    {
        Id = a.Id,
        Name = a.File.Name,
        Extension = a.File.Extension,
        Data = a.File.Data.AsSpan().ToArray(),
        Type = (int)a.Type,
        SignedData = a.SignedData.GetValueOrDefault().AsSpan().ToArray(),
        IsSeen = a.IsSeen,
        IsSigned = a.IsSigned,
        IsRequired = a.IsRequired
    };

    /// <summary>
    /// Rebuilds the attachment with a file made from name, extension and data, and wraps the stored
    /// signed bytes in an ImmutableArray.
    /// </summary>
    public static Attachment ToModel(this AttachmentEntity a) => new(
        File: new AttachmentFile(fileName: a.Name, fileExtension: a.Extension, data: a.Data),
        Type: (AttachmentType)a.Type)
    {
        Id = a.Id,
        File = new AttachmentFile(fileName: a.Name, fileExtension: a.Extension, data: a.Data),
        SignedData = ImmutableArray.Create<byte>(a.SignedData),
        IsSeen = a.IsSeen,
        IsSigned = a.IsSigned,
        IsRequired = a.IsRequired
    };
    

    /// <summary>
    /// List and address conversions whose bodies come from Mapperly.
    /// </summary>
    public static partial List<AttachmentEntity> ToEntities(this List<Attachment> a);
    
    public static partial List<Attachment> ToModels(this List<AttachmentEntity> a);
    
    public static partial AddressEntity ToEntity(this Address a);
    public static partial Address ToModel(this AddressEntity a);
    
    /// <summary>
    /// The identification document is flattened into three entity columns.
    /// </summary>
    [MapperIgnoreSource(nameof(ActingOnBehalfPerson.PrimaryIdentificationDocument))]
    [MapProperty(nameof(@ActingOnBehalfPerson.PrimaryIdentificationDocument.Type), nameof(ActingOnBehalfPersonEntity.PrimaryIdentityDocumentType))]
    [MapProperty(nameof(@ActingOnBehalfPerson.PrimaryIdentificationDocument.Value), nameof(ActingOnBehalfPersonEntity.PrimaryIdentityDocumentNumber))]
    [MapProperty(nameof(@ActingOnBehalfPerson.PrimaryIdentificationDocument.IssuingCountry), nameof(ActingOnBehalfPersonEntity.PrimaryIdentityDocumentIssuingCountry))]
    public static partial ActingOnBehalfPersonEntity ToEntity(this ActingOnBehalfPerson p);

    /// <summary>
    /// Reverse of the flattening above: the three identity document columns are written into the
    /// nested PrimaryIdentificationDocument of the model.
    /// </summary>
    [MapProperty(nameof(ActingOnBehalfPersonEntity.PrimaryIdentityDocumentType), nameof(@ActingOnBehalfPerson.PrimaryIdentificationDocument.Type))]
    [MapProperty(nameof(ActingOnBehalfPersonEntity.PrimaryIdentityDocumentNumber), nameof(@ActingOnBehalfPerson.PrimaryIdentificationDocument.Value))]
    [MapProperty(nameof(ActingOnBehalfPersonEntity.PrimaryIdentityDocumentIssuingCountry), nameof(@ActingOnBehalfPerson.PrimaryIdentificationDocument.IssuingCountry))]
    public static partial ActingOnBehalfPerson ToModel(this ActingOnBehalfPersonEntity p);

    /// <summary>
    /// Hardware is passed positionally; the model's HardwareNumber goes to the entity's HwNumber
    /// and back.
    /// </summary>
    public static HardwareEntity ToEntity(this AdditionalHardware h) =>
        new(h.Name, h.HardwareNumber, h.Id);

    public static AdditionalHardware ToModel(this HardwareEntity h) =>
        new(h.Name, h.HwNumber, h.Id);

    public static partial List<HardwareEntity> ToEntities(this List<AdditionalHardware> h);
    
    public static partial List<AdditionalHardware> ToModels(this List<HardwareEntity> h);
    
    /// <summary>
    /// The organization name is checked with EnsureNotNull before it reaches the entity
    /// constructor. A null address is stored as a new empty AddressEntity, so after ToModel the
    /// organization has an Address built from that empty entity rather than null.
    /// </summary>
    public static OrganizationEntity ToEntity(this LegalEntity o)
    {
        o.Name.EnsureNotNull();
        return new OrganizationEntity(o.Name)
        {
            Id = o.Id,
            Address = o.Address?.ToEntity() ?? new AddressEntity(),
            CinNumber = o.CinNumber,
            VatNumber = o.VatNumber
        };
    }
    public static LegalEntity ToModel(this OrganizationEntity o) => new()
    {
        Id = o.Id,
        Name = o.Name,
        Address = o.Address?.ToModel(),
        CinNumber = o.CinNumber,
        VatNumber = o.VatNumber
    };
    
    /// <summary>
    /// Psd2 mappings; the model side ignores the entity's Request and RequestId, which tie the row
    /// back to its request.
    /// </summary>
    public static partial Psd2Entity ToEntity(this Psd2 m);

    [MapperIgnoreSource(nameof(Psd2Entity.Request))]
    [MapperIgnoreSource(nameof(Psd2Entity.RequestId))]
    public static partial Psd2 ToModel(this Psd2Entity m);
    
    public static partial List<TalnevoRequestEntity> ToEntities(this List<RequestModel> requestModels);
    public static partial List<RequestModel> ToModels(this List<TalnevoRequestEntity> requestEntities);

    /// <summary>
    /// Summary mapping in which the entity's CommonName becomes Name.
    /// </summary>
    [MapProperty(nameof(BasicRequestInfo.CommonName), nameof(RequestInfo.Name))]
    public static partial RequestInfo ToModel(this BasicRequestInfo e);
    public static partial List<RequestInfo> ToModels(this IEnumerable<BasicRequestInfo> requestModels);

    /// <summary>
    /// Builds the IDP document row and ties it to the applicant through the applicant Id that
    /// ToEntity passes in.
    /// </summary>
    private static IdpDocumentEntity MapToIdpDocumentEntity(this IdpDocument source, int applicantId) => new()
    {
        Id = source.Id,
        ApplicantId = applicantId,
        DocumentType = (int)source.DocumentType,
        DocumentIssuer = source.DocumentIssuer,
        DocumentNumber = source.DocumentNumber
    };
    
    /// <summary>
    /// Applicant mapping written out by hand. The primary identification document is spread over
    /// three columns for type, number and issuing country, each null when the model has no
    /// document. Sex is stored as an int Gender, and null stays null. An IDP document, when
    /// present, gets its ApplicantId from the applicant's Id.
    /// </summary>
    public static ApplicantEntity ToEntity(this Applicant a)
    {
        var applicantEntity = new ApplicantEntity();

        if (a.Address is not null)
            applicantEntity.Address = a.Address.ToEntity();

        if (a.PrimaryIdentificationDocument is not null)
            applicantEntity.PrimaryIdentityDocumentType =
                (int)a.PrimaryIdentificationDocument.Type;
        else
            applicantEntity.PrimaryIdentityDocumentType = null;

        if (a.Sex is not null)
            applicantEntity.Gender = (int)a.Sex.Value;
        else
            applicantEntity.Gender = null;
        if (a.IdpDocument != null)
        {
            applicantEntity.IdpDocument = MapToIdpDocumentEntity(a.IdpDocument, a.Id);
        }
        else
        {
            applicantEntity.IdpDocument = null;
        }


        applicantEntity.Id = a.Id;
        applicantEntity.TitleBefore = a.TitleBefore;
        applicantEntity.TitleAfter = a.TitleAfter;
        applicantEntity.FirstName = a.FirstName;
        applicantEntity.LastName = a.LastName;
        applicantEntity.BirthNumber = a.BirthNumber;
        applicantEntity.Email = a.Email;
        applicantEntity.Phone = a.Phone;
        applicantEntity.SecondaryIdentificationDocument = a.SecondaryIdentificationDocument;
        applicantEntity.OtherDocuments = a.OtherDocuments;
        applicantEntity.PrimaryIdentityDocumentNumber = a.PrimaryIdentificationDocument?.Value;
        applicantEntity.PrimaryIdentityDocumentIssuingCountry = a.PrimaryIdentificationDocument?.IssuingCountry;
        applicantEntity.IdpVerified = a.IdpVerified;
        return applicantEntity;
    }

    /// <summary>
    /// Reverse applicant mapping. PrimaryIdentificationDocument is made non-null before any column
    /// is read, so the model always carries one. Its Type is set only when the column has a value,
    /// while Value and IssuingCountry are copied even when null.
    /// </summary>
    public static Applicant ToModel(this ApplicantEntity e)
    {
        var model = new Applicant();

        model.PrimaryIdentificationDocument ??= new PersonalIdentificationDocument();
        if (e.PrimaryIdentityDocumentType.HasValue)
            model.PrimaryIdentificationDocument.Type =
                (PersonalIdentificationDocumentType)e.PrimaryIdentityDocumentType.Value;
        // A missing IDP document type becomes 0 cast to the enum, and a null number or issuer
        // becomes an empty string.
        if (e.IdpDocument is {} d)
            model.IdpDocument = new IdpDocument(d.Id, (NiaPersonalIdentificationDocumentType)d.DocumentType.GetValueOrDefault(), d.DocumentNumber ?? "", d.DocumentIssuer ?? "");
        else
            model.IdpDocument = null;

        if (e.Gender.HasValue)
            model.Sex = (Gender)e.Gender.Value;
        else
            model.Sex = null;
            

        model.Id = e.Id;
        model.TitleBefore = e.TitleBefore;
        model.TitleAfter = e.TitleAfter;
        model.FirstName = e.FirstName;
        model.LastName = e.LastName;
        model.BirthNumber = e.BirthNumber;
        model.Email = e.Email;
        model.Phone = e.Phone;
        model.Address = e.Address.ToModel();
        model.PrimaryIdentificationDocument.Value = e.PrimaryIdentityDocumentNumber;
        model.PrimaryIdentificationDocument.IssuingCountry = e.PrimaryIdentityDocumentIssuingCountry;
        model.IdpVerified = e.IdpVerified;
        model.SecondaryIdentificationDocument = e.SecondaryIdentificationDocument;
        model.OtherDocuments = e.OtherDocuments;
        return model;
    }
}
