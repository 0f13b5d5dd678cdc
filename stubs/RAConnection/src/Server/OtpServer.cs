// Stand-in for the RAConnection CA client: the e-mail verification (OTP) requests to SICA, in XML.
using System.Text;
using System.Xml;
using System.Xml.Linq;
using RAConnection.Exceptions;

namespace RAConnection.Server;

/// <summary>
/// An e-mail verification (otp.json). A request sets Status "not_checked"; when the applicant has
/// confirmed the e-mail, Status is "checked" and CheckTimeTo the end of that confirmation.
/// </summary>
internal sealed class OtpRecord
{
    public string Email { get; set; } = "";
    public string CommonName { get; set; } = "";
    public string Status { get; set; } = "";
    public DateTime? CheckTimeTo { get; set; }
    public DateTime Sent { get; set; }
}

internal sealed partial class ServerFolder
{
    /// <summary>Answers &lt;OK&gt; with the result, or &lt;Error&gt; with Code and Message.</summary>
    public byte[] HandleXml(byte[] content)
    {
        XElement answer;
        try
        {
            var request = XDocument.Parse(Encoding.UTF8.GetString(content)).Root?.Element("Request");
            var header = request?.Element("Header");
            var body = request?.Element("Body");
            string? email = body?.Element("Email")?.Value, commonName = body?.Element("Subject")?.Element("CommonName")?.Value;
            answer = (header?.Element("Type")?.Value, header?.Element("SubType")?.Value) switch
            {
                ("otp4ev", "create") => OtpCreate(email, commonName),
                ("otp4ev", "is_checked") => OtpIsChecked(email, commonName),
                var (type, subType) => throw new RAConnectionException($"Unknown request {type}/{subType}.", "REQUEST")
            };
        }
        catch (Exception e) when (e is RAConnectionException or XmlException)
        {
            answer = new XElement("Error", new XElement("Code", (e as RAConnectionException)?.ErrorCode ?? "XML"), new XElement("Message", e.Message));
        }

        return Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting));
    }

    private XElement OtpCreate(string? email, string? commonName)
    {
        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(commonName))
            throw new RAConnectionException("E-mail and common name are needed.", "OTP");
        var all = Read<List<OtpRecord>>("otp.json") ?? new();
        all.RemoveAll(x => Same(x.Email, email) && x.CommonName == commonName);
        all.Add(new OtpRecord { Email = email, CommonName = commonName, Status = "not_checked", Sent = DateTime.UtcNow });
        Write(all, "otp.json");
        return new XElement("OK");
    }

    private XElement OtpIsChecked(string? email, string? commonName)
    {
        var record = (Read<List<OtpRecord>>("otp.json") ?? new()).FirstOrDefault(x => Same(x.Email, email) && x.CommonName == commonName);
        var answer = new XElement("OK", new XElement("Status", record?.Status ?? "not_found"));
        if (record?.CheckTimeTo is { } until)
            answer.Add(new XElement("CheckTimeTo", XmlConvert.ToString(until, XmlDateTimeSerializationMode.RoundtripKind)));
        return answer;
    }
}
