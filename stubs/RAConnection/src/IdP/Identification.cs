// Stand-in for the RAConnection CA client: the identity provider's identification of an applicant.
namespace RAConnection.IdP.Identification;

public enum IdentificationDocumentType
{
    IdCard,
    Passport,
    DriversLicense,
    Mdcr,
    PermitInterimResidence,
    PermitStayExpatriatesForScientific,
    ResidencePermit,
    ResidentCard
}

public class IdentificationDocument
{
    public IdentificationDocument() { }

    public IdentificationDocument(IdentificationDocumentType type, string number, string country)
    {
        Type = type;
        Number = number;
        Country = country;
    }

    public IdentificationDocumentType Type { get; set; }
    public string? Number { get; set; }
    public string? Country { get; set; }
}

public class IdentificationAddress
{
    public string? Street { get; set; }
    public string? HouseNumber { get; set; }
    public string? City { get; set; }
    public string? ZipCode { get; set; }
    public string? Country { get; set; }
}

public class IdentificationUserData
{
    public string? Name { get; set; }
    public string? Surname { get; set; }
    public string? BirthNumber { get; set; }
    public string? BirthDate { get; set; }
    public IdentificationDocument? Document { get; set; }
    public IdentificationDocument? Document2 { get; set; }
    public IdentificationAddress? Address { get; set; }
}

public class IdentificationReq
{
    public IdentificationUserData UserData { get; set; } = new();
}

public class IdentificationReqBuilder
{
    private readonly IdentificationReq _req = new();

    public IdentificationReqBuilder SetUserData(Action<IdentificationUserDataBuilder> build)
    {
        build(new IdentificationUserDataBuilder(_req.UserData));
        return this;
    }

    public IdentificationReq Build() => _req;
}

public class IdentificationUserDataBuilder
{
    private readonly IdentificationUserData _user;

    public IdentificationUserDataBuilder(IdentificationUserData user)
    {
        _user = user;
    }

    public IdentificationUserDataBuilder SetName(string name) { _user.Name = name; return this; }
    public IdentificationUserDataBuilder SetSurname(string surname) { _user.Surname = surname; return this; }
    public IdentificationUserDataBuilder SetBirthNumber(string birthNumber) { _user.BirthNumber = birthNumber; return this; }
    /// <summary>dd.MM.yyyy</summary>
    public IdentificationUserDataBuilder SetBirthDate(string birthDate) { _user.BirthDate = birthDate; return this; }
    public IdentificationUserDataBuilder SetDocument(IdentificationDocument document) { _user.Document = document; return this; }
    public IdentificationUserDataBuilder SetDocument2(IdentificationDocument document) { _user.Document2 = document; return this; }

    public IdentificationUserDataBuilder SetAddress(Action<IdentificationAddressBuilder> build)
    {
        build(new IdentificationAddressBuilder(_user.Address ??= new IdentificationAddress()));
        return this;
    }
}

public class IdentificationAddressBuilder
{
    private readonly IdentificationAddress _address;

    public IdentificationAddressBuilder(IdentificationAddress address)
    {
        _address = address;
    }

    public IdentificationAddressBuilder SetStreet(string street) { _address.Street = street; return this; }
    public IdentificationAddressBuilder SetHouseNumber(string houseNumber) { _address.HouseNumber = houseNumber; return this; }
    public IdentificationAddressBuilder SetCity(string city) { _address.City = city; return this; }
    public IdentificationAddressBuilder SetZipCode(string zipCode) { _address.ZipCode = zipCode; return this; }
    public IdentificationAddressBuilder SetCountry(string country) { _address.Country = country; return this; }
}
