// Stand-in for the RAConnection CA client: builders of the BICA requests.
using RAConnection.BICA.GetCertHolderData;
using RAConnection.BICA.GetPayParents;
using RAConnection.BICA.GetProtocol;

namespace RAConnection.BICA.Builders;

/// <summary>Collects the protocol's fields by name; the document lists them in the order they were set.</summary>
public class GetProtocolBodyDataBuilder
{
    private readonly GetProtocolBodyData _data = new();

    private GetProtocolBodyDataBuilder Set(string name, object? value)
    {
        _data.Fields[name] = value;
        return this;
    }

    public GetProtocolBodyDataBuilder SetAddress(string value) => Set("Address", value);
    public GetProtocolBodyDataBuilder SetName(string value) => Set("Name", value);
    public GetProtocolBodyDataBuilder SetSurname(string value) => Set("Surname", value);
    public GetProtocolBodyDataBuilder SetTitle(string value) => Set("Title", value);
    public GetProtocolBodyDataBuilder SetIdentification(string value) => Set("Identification", value);
    public GetProtocolBodyDataBuilder SetOtherDocument(string value) => Set("OtherDocument", value);
    public GetProtocolBodyDataBuilder SetPrimaryDocument(string value) => Set("PrimaryDocument", value);
    public GetProtocolBodyDataBuilder SetSecondaryDocument(string value) => Set("SecondaryDocument", value);
    public GetProtocolBodyDataBuilder SetFirmName(string value) => Set("FirmName", value);
    public GetProtocolBodyDataBuilder SetReqId(string value) => Set("ReqId", value);
    public GetProtocolBodyDataBuilder SetAlgorithm(string value) => Set("Algorithm", value);
    public GetProtocolBodyDataBuilder SetCertPolicy(string value) => Set("CertPolicy", value);
    public GetProtocolBodyDataBuilder SetCertPolicyRenewal(string value) => Set("CertPolicyRenewal", value);
    public GetProtocolBodyDataBuilder SetReqId2(string value) => Set("ReqId2", value);
    public GetProtocolBodyDataBuilder SetCertType2(string value) => Set("CertType2", value);
    public GetProtocolBodyDataBuilder SetAlgorithm2(string value) => Set("Algorithm2", value);
    public GetProtocolBodyDataBuilder SetCertPolicy2(string value) => Set("CertPolicy2", value);
    public GetProtocolBodyDataBuilder SetCertPolicy2Renewal(string value) => Set("CertPolicy2Renewal", value);
    public GetProtocolBodyDataBuilder SetDate(string value) => Set("Date", value);
    public GetProtocolBodyDataBuilder SetDateAndTime(string value) => Set("DateAndTime", value);
    public GetProtocolBodyDataBuilder SetLocality(string value) => Set("Locality", value);
    public GetProtocolBodyDataBuilder SetRaCode(string value) => Set("RaCode", value);
    public GetProtocolBodyDataBuilder SetRaOperator(string value) => Set("RaOperator", value);
    public GetProtocolBodyDataBuilder SetOperatorSignatureName(string value) => Set("OperatorSignatureName", value);
    public GetProtocolBodyDataBuilder SetSigner(string value) => Set("Signer", value);
    public GetProtocolBodyDataBuilder SetClientSignatureName(string value) => Set("ClientSignatureName", value);
    public GetProtocolBodyDataBuilder SetChallengePwd(string value) => Set("ChallengePwd", value);
    public GetProtocolBodyDataBuilder SetMpsv(string value) => Set("Mpsv", value);
    public GetProtocolBodyDataBuilder SetCardNumber(string value) => Set("CardNumber", value);
    public GetProtocolBodyDataBuilder SetPublishCertificate(string value) => Set("PublishCertificate", value);
    public GetProtocolBodyDataBuilder SetCertificateTransparency(string value) => Set("CertificateTransparency", value);
    public GetProtocolBodyDataBuilder SetCertDateTimeFrom(string value) => Set("CertDateTimeFrom", value);
    public GetProtocolBodyDataBuilder SetCertDateTimeTo(string value) => Set("CertDateTimeTo", value);
    public GetProtocolBodyDataBuilder SetSerialNumber(string value) => Set("SerialNumber", value);
    public GetProtocolBodyDataBuilder SetSnDortelor(string value) => Set("SnDortelor", value);
    public GetProtocolBodyDataBuilder SetCertDateTimeFrom2(string value) => Set("CertDateTimeFrom2", value);
    public GetProtocolBodyDataBuilder SetCertDateTimeTo2(string value) => Set("CertDateTimeTo2", value);
    public GetProtocolBodyDataBuilder SetSerialNumber2(string value) => Set("SerialNumber2", value);
    public GetProtocolBodyDataBuilder SetRevokeReason(string value) => Set("RevokeReason", value);
    public GetProtocolBodyDataBuilder SetSerialNumberRenewal(string value) => Set("SerialNumberRenewal", value);
    public GetProtocolBodyDataBuilder SetCertTypeRenewal(string value) => Set("CertTypeRenewal", value);
    public GetProtocolBodyDataBuilder SetOldCertCN(string value) => Set("OldCertCN", value);
    public GetProtocolBodyDataBuilder SetOldCertSN(string value) => Set("OldCertSN", value);
    public GetProtocolBodyDataBuilder SetOldCertNotAfter(string value) => Set("OldCertNotAfter", value);
    public GetProtocolBodyDataBuilder SetNewCertPubKey(string value) => Set("NewCertPubKey", value);
    public GetProtocolBodyDataBuilder SetCertType2Renewal(string value) => Set("CertType2Renewal", value);
    public GetProtocolBodyDataBuilder SetPSD2RegId(string value) => Set("PSD2RegId", value);
    public GetProtocolBodyDataBuilder SetPSD2RegName(string value) => Set("PSD2RegName", value);
    public GetProtocolBodyDataBuilder SetPSD2Role(string value) => Set("PSD2Role", value);
    public GetProtocolBodyDataBuilder SetDn(Dictionary<string, List<string>> value) => Set("Dn", value);
    public GetProtocolBodyDataBuilder SetSan(Dictionary<string, List<string>> value) => Set("San", value);
    public GetProtocolBodyDataBuilder SetEku(Dictionary<string, List<string>> value) => Set("Eku", value);
    public GetProtocolBodyDataBuilder SetDn2(Dictionary<string, List<string>> value) => Set("Dn2", value);
    public GetProtocolBodyDataBuilder SetSan2(Dictionary<string, List<string>> value) => Set("San2", value);
    public GetProtocolBodyDataBuilder SetEku2(Dictionary<string, List<string>> value) => Set("Eku2", value);
    public GetProtocolBodyDataBuilder SetDnIssuer(Dictionary<string, List<string>> value) => Set("DnIssuer", value);
    public GetProtocolBodyDataBuilder SetDnIssuer2(Dictionary<string, List<string>> value) => Set("DnIssuer2", value);

    public GetProtocolBodyData Build() => _data;
}

/// <summary>Name to values; a key-only item (e.g. an EKU OID) gets no value.</summary>
public class GetProtocolDictionaryBuilder
{
    private readonly Dictionary<string, List<string>> _items = new();

    public GetProtocolDictionaryBuilder AddItem(string key, string value, bool keyOnly)
    {
        if (!_items.TryGetValue(key, out var values))
            _items[key] = values = new List<string>();
        if (!keyOnly)
            values.Add(value);
        return this;
    }

    public Dictionary<string, List<string>> Build() => _items;
}

public class GetProtocolBodyBuilder
{
    private readonly GetProtocolBody _body = new();

    public GetProtocolBodyBuilder SetPayParentId(string payParentId) { _body.PayParentId = payParentId; return this; }
    public GetProtocolBodyBuilder SetTemplate(TemplateTypes template) { _body.Template = template; return this; }
    public GetProtocolBodyBuilder SetLanguage(string language) { _body.Language = language; return this; }
    public GetProtocolBodyBuilder SetCertType(string certType) { _body.CertType = certType; return this; }
    public GetProtocolBodyBuilder SetBodyData(GetProtocolBodyData bodyData) { _body.BodyData = bodyData; return this; }
    public GetProtocolBody Build() => _body;
}

public class GetProtocolReqBuilder
{
    private readonly GetProtocolReq _req = new();

    public GetProtocolReqBuilder SetProtocolRequest(GetProtocolBody body) { _req.ProtocolRequest = body; return this; }
    public GetProtocolReq Build() => _req;
}

public class GetPayParentsReqBuilder
{
    private readonly GetPayParentsReq _req = new();

    public GetPayParentsReqBuilder AddRequestData(GetPPRequestDataObject data) { _req.RequestData.Add(data); return this; }
    public GetPayParentsReq Build() => _req;
}

public class GetPPReqDataObjectBuilder
{
    private readonly GetPPRequestDataObject _data = new();

    public GetPPReqDataObjectBuilder SetCardId(string cardId) { _data.CardId = cardId; return this; }
    public GetPPReqDataObjectBuilder SetReqId(string reqId) { _data.ReqId = reqId; return this; }
    public GetPPReqDataObjectBuilder SetReqIdMaster(string reqIdMaster) { _data.ReqIdMaster = reqIdMaster; return this; }
    public GetPPReqDataObjectBuilder SetReqDbMaster(ReqDb reqDb) { _data.ReqDbMaster = ToCode(reqDb); return this; }
    public GetPPReqDataObjectBuilder SetRequest(string pkcs10) { _data.Request = pkcs10; return this; }
    public GetPPReqDataObjectBuilder SetCertType(string certType) { _data.CertType = certType; return this; }
    public GetPPReqDataObjectBuilder SetHierarchical(string hierarchical) { _data.Hierarchical = hierarchical; return this; }
    public GetPPReqDataObjectBuilder SetFirstOrNext(bool next) { _data.FirstOrNext = next; return this; }
    public GetPPReqDataObjectBuilder SetPreviousCertSn(string? previousCertSn) { _data.PreviousCertSn = previousCertSn; return this; }
    public GetPPReqDataObjectBuilder SetValidity(string validity) { _data.Validity = validity; return this; }
    public GetPPReqDataObjectBuilder SetReqDb(ReqDb reqDb) { _data.ReqDb = ToCode(reqDb); return this; }
    /// <summary>The database's code: "Q" (QICA) or "S" (SICA).</summary>
    public GetPPReqDataObjectBuilder SetReqDb(string reqDb) { _data.ReqDb = reqDb; return this; }
    public GetPPReqDataObjectBuilder SetMandate(string mandate) { _data.Mandate = mandate; return this; }
    public GetPPRequestDataObject Build() => _data;

    private static string ToCode(ReqDb reqDb) => reqDb == ReqDb.QICA ? "Q" : "S";
}

public class GetCertHolderReqBuilder
{
    private readonly GetCertHolderReq _req = new();

    public GetCertHolderReqBuilder SetDocument(string type, string country, string number)
    {
        _req.Document = new GetCertHolderDocument { Type = type, Country = country, Number = number };
        return this;
    }

    public GetCertHolderReq Build() => _req;
}
