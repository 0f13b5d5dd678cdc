/*
 * XmlSerializer models for an XML certificate request. An abstract Request base holds the common
 * elements. RequestQualified and RequestCommercial both serialize under the root element Request,
 * and the qualified one adds PSD2 and MpsvIk elements. Nested classes map the SendCert, Renewal,
 * PSD2, user name, organization, location, user data, document, company and CSP sections.
 * Per-member attributes choose whether a value becomes a child element, an XML attribute or the
 * element's text. XmlSerializer leaves out reference-type members that are null instead of writing
 * empty elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZALBERIO.Abstractions.Models.Request.V12
{

    /// <summary>
    /// Being abstract, this class cannot be serialized by itself; a serializer must target one of
    /// the derived classes, which inherit these elements in declaration order.
    /// </summary>
    public abstract class Request
    {
        [XmlElement("Pkcs10")]
        public string? Pkcs10 { get; set; }

        [XmlElement("Profile")]
        public string? Profile { get; set; }

        [XmlElement("CertType")]
        public string? CertType { get; set; }

        [XmlElement("RevocationPassword")]
        public string? RevocationPassword { get; set; }

        [XmlElement("Validity")]
        public int? Validity { get; set; }

        [XmlElement("SendCert")]
        public SendCert? SendCert { get; set; }

        [XmlElement("Renewal")]
        public Renewal? Renewal { get; set; }

        [XmlElement("Hierarchical")]
        public string? Hierarchical { get; set; }

        [XmlElement("CertIssuer")]
        public string? CertIssuer { get; set; }

        [XmlElement("CertPolicy")]
        public string? CertPolicy { get; set; }

        [XmlElement("WithoutDisplayId")]
        public string? WithoutDisplayId { get; set; }

        [XmlElement("CertTransparency")]
        public CertTransparencyType? CertTransparency { get; set; }
    }

    /// <summary>
    /// Shares its root name with RequestCommercial, so the XML alone does not say which type it is.
    /// The caller must build the XmlSerializer for the intended concrete class.
    /// </summary>
    [XmlRoot("Request")]
    public class RequestQualified : Request
    {
        [XmlElement("PSD2")]
        public PSD2? Psd2 { get; set; }

        [XmlElement("MpsvIk")]
        public string? MpsvIk { get; set; }
    }

    /// <summary>
    /// Adds no members, so its XML holds only the base elements under the Request root.
    /// </summary>
    [XmlRoot("Request")]
    public class RequestCommercial : Request
    {
    }

    [XmlRoot("SendCert")]
    public class SendCert
    {
        /// <summary>
        /// Written as a value attribute on the SendCert element. Because the enum is not nullable,
        /// the attribute is always emitted, even when it was never set.
        /// </summary>
        [XmlAttribute("value")]
        public SendCertType Value { get; set; }

        [XmlElement("Email")]
        public string? Email { get; set; }
    }

    [XmlRoot("Renewal")]
    public class Renewal
    {
        /// <summary>
        /// The property is named Type, but it is read from and written to the value attribute, the
        /// same way as SendCert.
        /// </summary>
        [XmlAttribute("value")]
        public RenewalType Type { get; set; }

        [XmlElement("RenewalSN")]
        public string? RenewalSn { get; set; }
    }

    [XmlRoot("PSD2")]
    public class PSD2
    {
        [XmlElement("RegistrarName")]
        public string? RegistrarName { get; set; }

        [XmlElement("RegistrarID")]
        public string? RegistrarId { get; set; }

        /// <summary>
        /// Because XmlElement is on a list, each item is written as its own RoleOfPSP element
        /// directly under PSD2, with no wrapping element. An empty list writes nothing.
        /// </summary>
        [XmlElement("RoleOfPSP")]
        public List<RoleOfPSP> RoleOfPsp { get; set; } = new List<RoleOfPSP>();
    }

    [XmlRoot("User")]
    public class User
    {
        [XmlElement("Name")]
        public Name? Name { get; set; }

        [XmlElement("Organization")]
        public Organization? Organization { get; set; }
        
        [XmlElement("Location")]
        public Location? Location { get; set; }
        
        [XmlElement("UserData")]
        public UserData? UserData { get; set; }
        
        [XmlElement("ApplicationIdentity")]
        public ApplicationIdentity? ApplicationIdentity { get; set; }
    }

    [XmlRoot("Name")]
    public class Name
    {
        [XmlElement("Firstname")]
        public string? FirstName { get; set; }

        [XmlElement("Surname")]
        public string? Surname { get; set; }

        [XmlElement("TitleBefore")]
        public string? TitleBefore { get; set; }

        [XmlElement("TitleAfter")]
        public string? TitleAfter { get; set; }

        [XmlElement("SerialNumber")]
        public SerialNumber? SerialNumber { get; set; }
    }

    [XmlRoot("SerialNumber")]
    public class SerialNumber
    {
        [XmlElement("Country")]
        public string? Country { get; set; }

        [XmlElement("Type")]
        public SNType? Type { get; set; }


        [XmlElement("Value")]
        public string? Value { get; set; }
    }

    [XmlRoot("Organization")]
    public class Organization
    {
        [XmlElement("Name")]
        public string? Name { get; set; }

        [XmlElement("Unit")]
        public string? Unit { get; set; }
    }


    /// <summary>
    /// Has no XmlRoot, so it is only used nested, as the Location element of User.
    /// </summary>
    public class Location
    {
        [XmlElement("Street")]
        public string? Street { get; set; }

        /// <summary>
        /// XmlIgnore keeps this public field out of the XML itself. XmlSerializer reads it through
        /// the XmlChoiceIdentifier below to decide the street-number element name.
        /// </summary>
        [XmlIgnore]
        public StreetNameVoiceType ChoiceIdentifierForStreetNumber;

        /// <summary>
        /// When writing, the field's value picks StreetNo or StreetNumber as the element name. When
        /// reading, the field is set to match whichever name appeared. XmlSerializer requires the
        /// enum to have members for both names. If the field is never set, it holds the enum's
        /// default value, and that value decides the name.
        /// </summary>
        [XmlChoiceIdentifier("ChoiceIdentifierForStreetNumber")]
        [XmlElement("StreetNo")]
        [XmlElement("StreetNumber")]
            public string? StreetNumber { get; set; }

        [XmlElement("City")]
        public string? City { get; set; }

        [XmlElement("ZipCode")]
        public string? ZipCode { get; set; }

        [XmlElement("Country")]
        public string? Country { get; set; }
    }

    [XmlRoot("UserData")]
    public class UserData
    {
        [XmlElement("BirthNumber")]
        public string? BirthNumber { get; set; }

        [XmlElement("PhoneNumber")]
        public string? PhoneNumber { get; set; }

        [XmlElement("Language")]
        public string? Language { get; set; }

        /// <summary>
        /// Document and Document2 use the same Document shape but different element names, so two
        /// documents can be sent side by side.
        /// </summary>
        [XmlElement("Document")]
        public Document? Document { get; set; }

        [XmlElement("Document2")]
        public Document? Document2 { get; set; }

        [XmlElement("DocumentSecondary")]
        public string? DocumentSecondary { get; set; }

        [XmlElement("DocumentOther")]
        public string? DocumentOther { get; set; }
    }

    [XmlRoot("Document")]
    public class Document
    {
        /// <summary>
        /// type and country become attributes, and Text becomes the element's inner text, for
        /// example a Document element whose content is the Text value with both attributes on it.
        /// The type attribute is always written because it is not nullable.
        /// </summary>
        [XmlAttribute("type")]
        public DocumentType Type { get; set; }

        [XmlAttribute("country")]
        public string? Country { get; set; }

        [XmlText]
        public string? Text { get; set; }
    }

    [XmlRoot("Company")]
    public class Company
    {
        [XmlElement("Name")]
        public string? Name { get; set; }

        [XmlElement("IC")]
        public string? IC { get; set; }

        [XmlElement("DIC")]
        public string? DIC { get; set; }
    }

    [XmlRoot("CSP")]
    public class CSP
    {
        [XmlElement("Name")]
        public string? Name { get; set; }

        /// <summary>
        /// Nullable, so the SSCD element is optional.
        /// </summary>
        [XmlElement("SSCD")]
        public SSCDType? SSCD { get; set; }

        [XmlElement("CardNumberDORTELOR")]
        public string? CardNumberDORTELOR { get; set; }
    }

    [XmlRoot("PluginData")]
    public class PluginData
    {
        /// <summary>
        /// XmlIgnore keeps Data out of the XML in both directions. PluginData therefore serializes
        /// as an empty element, and deserializing never fills Data.
        /// </summary>
        [XmlIgnore]
        public string? Data { get; set; }
    }


}
