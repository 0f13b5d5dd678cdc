// Stand-in for the RAConnection CA client: builders of the CA requests.
using System.Text;
using System.Text.Json;
using RAConnection.CA.GetCert;
using RAConnection.CA.PutRenReq;
using RAConnection.CA.PutReq;
using RAConnection.CA.RevokeCert;
using RAConnection.CA.TestCon;

namespace RAConnection.CA.Builders;

public class PutReqReqBuilder
{
    private readonly PutReqReq _req = new();

    public PutReqReqBuilder SetBillingData(PutReqBillingData billingData) { _req.BillingData = billingData; return this; }
    public PutReqReqBuilder SetCertProps(PutReqCertProps certProps) { _req.CertProps = certProps; return this; }
    public PutReqReqBuilder SetKeyAndRequestData(KeyAndRequestDataObject data) { _req.KeyAndRequestData = data; return this; }
    public PutReqReqBuilder SetUserData(PutReqUserData userData) { _req.UserData = userData; return this; }
    public PutReqReq Build() => _req;
}

/// <summary>The data for billing travel to BICA as Base64 of their JSON.</summary>
public class DataForBillingObjectBuilder
{
    private readonly DataForBillingObject _data = new();

    public DataForBillingObjectBuilder SetDocProcessing(DocProcessingTypes docProcessing) { _data.DocProcessing = docProcessing; return this; }
    public DataForBillingObject Build() => _data;
    public string BuildAsBase64String() => Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(_data)));
}

public class BillingDataBuilder
{
    private readonly PutReqBillingData _data = new();

    public BillingDataBuilder SetPayParentId(string payParentId) { _data.PayParentId = payParentId; return this; }
    public BillingDataBuilder SetPaymentType(BillingDataPaymentType paymentType) { _data.PaymentType = paymentType; return this; }
    public BillingDataBuilder SetData4Bica(string data4Bica) { _data.Data4Bica = data4Bica; return this; }
    public PutReqBillingData Build() => _data;
}

public class PutReqCertPropsBuilder
{
    private readonly PutReqCertProps _props = new();

    public PutReqCertPropsBuilder SetCertChallengePassword(string password) { _props.CertChallengePassword = password; return this; }
    public PutReqCertPropsBuilder SetCertSend(PutReqCertPropsSendCert sendCert) { _props.CertSend = sendCert; return this; }
    public PutReqCertPropsBuilder SetCertTransparency(bool certTransparency) { _props.CertTransparency = certTransparency; return this; }
    public PutReqCertPropsBuilder SetSetCertPublication(bool publish) { _props.CertPublication = publish; return this; }
    public PutReqCertPropsBuilder SetCertType(string certType) { _props.CertType = certType; return this; }
    public PutReqCertPropsBuilder SetMpsvik(bool mpsvik) { _props.Mpsvik = mpsvik; return this; }

    public PutReqCertPropsBuilder SetPsd2(string ncaName, string ncaId, List<string> roles)
    {
        _props.Psd2 = new Psd2Object { NcaName = ncaName, NcaId = ncaId, Roles = roles };
        return this;
    }

    public PutReqCertProps Build() => _props;
}

public class KeyAndRequestDataBuilder
{
    private readonly KeyAndRequestDataObject _data = new();

    public KeyAndRequestDataBuilder SetCardNumber(string cardNumber) { _data.CardNumber = cardNumber; return this; }
    public KeyAndRequestDataBuilder SetProfile(string profile) { _data.Profile = profile; return this; }
    public KeyAndRequestDataBuilder SetReqID(string reqId) { _data.ReqID = reqId; return this; }
    public KeyAndRequestDataBuilder SetRequest(string pkcs10) { _data.Request = new PutReqRequestObject { RequestData = pkcs10 }; return this; }
    public KeyAndRequestDataBuilder SetQscd(QscdValue value, string? id) { _data.QSCD = new QscdObject { Value = value, Id = id }; return this; }

    public KeyAndRequestDataBuilder SetReqIDInterconnection(string pairReqId, string role, string certType)
    {
        (_data.ReqIDInterconnections ??= new()).Add(new ReqIdInterconnectionObject { PairReqId = pairReqId, Role = role, CertType = certType });
        return this;
    }

    public KeyAndRequestDataObject Build() => _data;
}

public class AddressBuilder
{
    private readonly AddressObject _address = new();

    public AddressBuilder SetStret(string street) { _address.Street = street; return this; }
    public AddressBuilder SetStreetNumber(string streetNumber) { _address.StreetNumber = streetNumber; return this; }
    public AddressBuilder SetCity(string city) { _address.City = city; return this; }
    public AddressBuilder SetZipCode(string zipCode) { _address.ZipCode = zipCode; return this; }
    public AddressBuilder SetCountry(string country) { _address.Country = country; return this; }
    public AddressObject Build() => _address;
}

public class CompanyBuilder
{
    private readonly CompanyObject _company = new();

    public CompanyBuilder SetName(string name) { _company.Name = name; return this; }
    public CompanyBuilder SetIC(string ic) { _company.IC = ic; return this; }
    public CompanyBuilder SetDic(string dic) { _company.Dic = dic; return this; }
    public CompanyBuilder SetAddress(AddressObject address) { _company.Address = address; return this; }
    public CompanyObject Build() => _company;
}

public class PutReqUserDataBuilder
{
    private readonly PutReqUserData _user = new();

    public PutReqUserDataBuilder SetAddress(AddressObject address) { _user.Address = address; return this; }
    public PutReqUserDataBuilder SetDocument(string type, string number, string country)
    {
        _user.Document = new UserDocumentObject { Type = type, Number = number, Country = country };
        return this;
    }
    public PutReqUserDataBuilder SetDocumentOther(string documentOther) { _user.DocumentOther = documentOther; return this; }
    public PutReqUserDataBuilder SetEmail(string email) { _user.Email = email; return this; }
    public PutReqUserDataBuilder SetLanguage(string language) { _user.Language = language; return this; }
    public PutReqUserDataBuilder SetName(string name) { _user.Name = name; return this; }
    public PutReqUserDataBuilder SetSurname(string surname) { _user.Surname = surname; return this; }
    public PutReqUserDataBuilder SetPhoneNumber(string phoneNumber) { _user.PhoneNumber = phoneNumber; return this; }
    public PutReqUserDataBuilder SetSex(string sex) { _user.Sex = sex; return this; }
    public PutReqUserDataBuilder SetTitleAfter(string titleAfter) { _user.TitleAfter = titleAfter; return this; }
    public PutReqUserDataBuilder SetTitleBefore(string titleBefore) { _user.TitleBefore = titleBefore; return this; }
    public PutReqUserDataBuilder SetBirthNumber(string birthNumber) { _user.BirthNumber = birthNumber; return this; }
    public PutReqUserDataBuilder SetBirthDate(string birthDate) { _user.BirthDate = birthDate; return this; }
    public PutReqUserDataBuilder SetCompany(CompanyObject company) { _user.Company = company; return this; }
    public PutReqUserData Build() => _user;
}

public class PutRenReqBuilder
{
    private readonly PutRenReqReq _req = new();

    public PutRenReqBuilder SetKeyAndReqData(KeyAndRequestDataObject data) { _req.KeyAndReqData = data; return this; }
    public PutRenReqBuilder SetCertProps(PutRenReqCertProps certProps) { _req.CertProps = certProps; return this; }
    public PutRenReqBuilder SetUserData(PutRenReqUserData userData) { _req.UserData = userData; return this; }
    public PutRenReqReq Build() => _req;
}

public class GetCertReqBodyBuilder
{
    private readonly GetCertReqBody _body = new();

    public GetCertReqBodyBuilder SetReqID(string reqId) { _body.ReqID = reqId; return this; }
    public GetCertReqBodyBuilder SetCertSN(string certSn) { _body.CertSN = certSn; return this; }
    public GetCertReqBody Build() => _body;
}

public class RevokeCertReqBuilder
{
    private readonly RevokeCertReq _req = new();

    public RevokeCertReqBuilder SetCertSN(string certSn) { _req.CertSN = certSn; return this; }
    public RevokeCertReqBuilder SetCertChallengePassword(string password) { _req.CertChallengePassword = password; return this; }
    /// <summary>Takes the caller's reason enum and keeps its name.</summary>
    public RevokeCertReqBuilder SetCRLReason(Enum reason) { _req.CRLReason = reason.ToString(); return this; }
    public RevokeCertReq Build() => _req;
}

public class TestConReqBuilder
{
    private readonly TestConReq _req = new();

    public TestConReqBuilder AddTestedSystem(string system) { _req.TestedSystems.Add(system); return this; }
    public TestConReq Build() => _req;
}
