/*
 * Plain mutable classes that make up a TALNEVORequest: a certificate request built around a
 * PKCS#10 string. Nested objects carry applicant, company, CSP, PSD2, renewal, payer and delivery
 * details. None of these classes carry serialization attributes, so any serializer maps them by
 * property name. Applicant and Company both use Location for structured addresses, and
 * ApplicantData nests an IdentityDocument for the primary document. Almost every member is
 * nullable or a bool, so an empty instance is valid and every field has to be checked before use.
 */
using System;
using System.Collections.Generic;

namespace ZALBERIO.Abstractions.Models.Request.TALNEVO
{
    public class TALNEVORequest
    {
        public string? Pkcs10 { get; set; }

        public string? EnrollType { get; set; }

        /// <summary>
        /// Nullable, so an unset validity stays distinct from zero.
        /// </summary>
        public int? Validity { get; set; }

        /// <summary>
        /// The bool flags in this class default to false when not set.
        /// </summary>
        public bool Publish { get; set; }

        public bool SendCRL { get; set; }

        public Applicant? Applicant { get; set; }

        public string? ChallengePassword { get; set; }

        public Company? Company { get; set; }

        public string? SS { get; set; }

        public string? CertType { get; set; }

        public Renewal? Renewal { get; set; }

        public PayParent? PayParent { get; set; }

        public Profile? Profile { get; set; }

        public SendCert? SendCert { get; set; }

        public CSP? Csp { get; set; }

        public string? Twins { get; set; }

        public bool Zip { get; set; }
        public string? UserId { get; set; }

        public string? OliId { get; set; }

        public string? IcidId { get; set; }

        public string? CertPolicy { get; set; }

        public string? CertIssuer { get; set; }

        public Hierarchical Hierarchical { get; set; }

        public bool WithoutDisplayId { get; set; }

        public bool EmailVerified { get; set; }

        public string? TRIX { get; set; }

        public bool CertificateTransparency { get; set; }

        public PSD2? Psd2 { get; set; }

        public string? ReqIdInterconnection { get; set; }

        public bool EmailCopyToCertificate { get; set; }
    }

    public class Applicant
    {
        public string? TitleBefore { get; set; }

        public string? TitleAfter { get; set; }

        public string? Surname { get; set; }

        public string? GivenName { get; set; }

        /// <summary>
        /// Same Location type as Company.Address. OldAddressFormat below is a separate free string
        /// next to this structured address.
        /// </summary>
        public Location? Address { get; set; }

        public ApplicantData? ApplicantData { get; set; }

        public string? OldAddressFormat { get; set; }
    }

    public class Location
    {
        public string? Street { get; set; }

        public string? StreetNumber { get; set; }

        public string? City { get; set; }

        public string? ZipCode { get; set; }

        public string? Country { get; set; }
    }

    public class ApplicantData
    {
        public string? BirthNumber { get; set; }

        public string? Language { get; set; }

        public string? PhoneNumber { get; set; }

        public IdentityDocument? PrimaryDocument { get; set; }

        /// <summary>
        /// Only the primary document is structured, with value, type and issuer; the secondary
        /// document is a bare string.
        /// </summary>
        public string? SecondaryDocument { get; set; }
    }

    public class IdentityDocument
    {
        public string? Value { get; set; }

        /// <summary>
        /// Nullable, so a document can leave its type unset.
        /// </summary>
        public DocumentType? Type { get; set; }

        public string? Issuer { get; set; }
    }

    public class BillingData
    {
        public PayParent? PayParent { get; set; }

        public string? BillingType { get; set; }

        public bool Invoice { get; set; }
    }

    public class PayParent
    {
        public string? PayParentID { get; set; }

        public bool VatPreffered { get; set; }
    }

    public class Company
    {
        public string? Name { get; set; }

        public string? ICO { get; set; }

        public Location? Address { get; set; }

        /// <summary>
        /// A free-text address that sits alongside the structured Address above.
        /// </summary>
        public string? CompanyAddress { get; set; }
    }

    public class CSP
    {
        public string? Name { get; set; }

        public bool SSCD { get; set; }

        public string? CardNumber { get; set; }

        public string? IKMPSV { get; set; }

        /// <summary>
        /// Nullable, unlike SSCD, so this flag has three states: true, false or unset.
        /// </summary>
        public bool? MPSVIK { get; set; }
    }

    public class PSD2
    {
        public string? RegistrarName { get; set; }

        public string? NCAName { get; set; }

        public string? NCAId { get; set; }

        /// <summary>
        /// Starts as an empty list, but the setter accepts null, so readers still need a null
        /// check.
        /// </summary>
        public List<RoleOfPSP>? RolesOfPSP { get; set; } = new List<RoleOfPSP>();
    }

    public class Renewal
    {
        public bool Value { get; set; }

        public string? RenewalSN { get; set; }
    }

    public class SendCert
    {
        /// <summary>
        /// Nullable here, so a SendCert can exist without a chosen delivery value.
        /// </summary>
        public SendCertType? Value { get; set; }

        public string? Email { get; set; }
    }

   
}
