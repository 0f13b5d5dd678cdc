/*
 * Converts certificate holder data returned by the RA connection into Applicant models. Mapperly
 * generates the bodies of the partial methods from the attributes. These rename members, for
 * example Name to FirstName and Document to PrimaryIdentificationDocument, and skip birth place,
 * the third document and keys. The hand-written ToApplicant wraps the generated mapping and fills
 * BirthNumber itself. ToPid, ToAddress and ToStringDocument convert nested document and address
 * objects.
 */
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;
using Riok.Mapperly.Abstractions;
using RAConnection.BICA.GetCertHolderData;
using RAConnection.CA.PutReq;

namespace ZALBERIO.Core.Mappers.CertHolder;

[Mapper]
public static partial class CertHolderMapper
{
    public static Applicant ToApplicant(this CertHolderObject certHolder)
    {
        ThrowHelper.ThrowIfNull(certHolder);

        var applicant = ToApplicantInternal(certHolder);
        // BirthDate is ignored by the generated mapping and used here only as a fallback when
        // BirthNumber is null.
        applicant.BirthNumber = certHolder.BirthNumber ?? certHolder.BirthDate;
        return applicant;
    }
    
    public static partial List<Applicant> ToApplicants(this List<CertHolderObject> certHolders);
    
    [MapperIgnoreSource(nameof(CertHolderObject.BirthDate))]
    [MapProperty(nameof(CertHolderObject.TitleBehind), nameof(Applicant.TitleAfter))]
    [MapProperty(nameof(CertHolderObject.Name), nameof(Applicant.FirstName))]
    [MapProperty(nameof(CertHolderObject.Surname), nameof(Applicant.LastName))]
    [MapProperty(nameof(CertHolderObject.Document), nameof(Applicant.PrimaryIdentificationDocument))]
    [MapProperty(nameof(CertHolderObject.Document2), nameof(Applicant.SecondaryIdentificationDocument))]
    [MapProperty(nameof(CertHolderObject.DocumentOther), nameof(Applicant.OtherDocuments))]
    [MapperIgnoreSource(nameof(CertHolderObject.BirthCountry))]
    [MapperIgnoreSource(nameof(CertHolderObject.BirthTown))]
    [MapperIgnoreSource(nameof(CertHolderObject.Document3))]
    [MapperIgnoreSource(nameof(CertHolderObject.Keys))]
    private static partial Applicant ToApplicantInternal(this CertHolderObject certHolder);

    private static PersonalIdentificationDocument ToPid(this GetCertHolderDocument doc)
    {
        return new PersonalIdentificationDocument()
        {
            IssuingCountry = doc.Country,
            Value = doc.Number,
            Type = doc.Type == "IDC" 
                ? PersonalIdentificationDocumentType.Idc 
                : PersonalIdentificationDocumentType.Pas,
        };
    }

    public static string ToStringDocument(this GetCertHolderDocument doc)
    {
        // A null document gives an empty string. Otherwise type and number are joined by a comma,
        // so type "IDC" with number "123" gives "IDC, 123".
        if (doc is null)
        {
            return "";
        }

        return $"{doc.Type}, {doc.Number}";
    }

    private static Address ToAddress(this AddressObject address)
    {
        if (address is null)
        {
            return null;
        }

        return new Address
        {
            City = address.City,
            Country = address.Country,
            Street = address.Street,
            HouseNumber = address.StreetNumber,
            PostalCode = address.ZipCode,
        };
    }
}
