// Stand-in for the RAConnection CA client: the e-mail verification (OTP) requests to SICA, in XML.
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using RAConnection.Exceptions;

namespace RAConnection.Server;

/// <summary>
/// An e-mail verification (otp.json). A request sets Status "not_checked" and mails the Token in a
/// confirmation link; when the applicant has opened it, Status is "checked" and CheckTimeTo the end of
/// that confirmation.
/// </summary>
internal sealed class OtpRecord
{
    public string Email { get; set; } = "";
    public string CommonName { get; set; } = "";
    public string Status { get; set; } = "";
    public DateTime? CheckTimeTo { get; set; }
    public DateTime Sent { get; set; }
    public string Token { get; set; } = "";
}

internal sealed partial class ServerFolder
{
    /// <summary>How long a confirmed e-mail stays confirmed.</summary>
    private static readonly TimeSpan OtpConfirmationValidity = TimeSpan.FromDays(30);

    /// <summary>The address of the HTTP side (stubs/Otp4evServer) that serves this folder, for the links in the mails.</summary>
    public void OtpListening(string url) => File.WriteAllText(PathOf("otp4ev.url"), url);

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
        string url = File.Exists(PathOf("otp4ev.url"))
            ? File.ReadAllText(PathOf("otp4ev.url"))
            : throw new RAConnectionException($"No e-mail verification server serves {Root}: start stubs/Otp4evServer on it.", "OTP");
        var all = Read<List<OtpRecord>>("otp.json") ?? new();
        all.RemoveAll(x => Same(x.Email, email) && x.CommonName == commonName);
        var record = new OtpRecord { Email = email, CommonName = commonName, Status = "not_checked", Sent = DateTime.UtcNow, Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)) };
        all.Add(record);
        Write(all, "otp.json");
        // The e-mail to the applicant: a file in mail/.
        Directory.CreateDirectory(PathOf("mail"));
        File.WriteAllText(PathOf("mail", record.Token + ".txt"),
            $"To: {email}\nSubject: Confirm your e-mail address for the certificate of {commonName}\n\nOpen this link to confirm it:\n{url}confirm?token={record.Token}\n");
        return new XElement("OK");
    }

    /// <summary>The confirmation link of a mail: its e-mail is confirmed from now on; null for an unknown link.</summary>
    public string? OtpConfirm(string? token)
    {
        var all = Read<List<OtpRecord>>("otp.json") ?? new();
        if (string.IsNullOrEmpty(token) || all.FirstOrDefault(x => x.Token == token) is not { } record)
            return null;
        record.Status = "checked";
        record.CheckTimeTo = DateTime.UtcNow + OtpConfirmationValidity;
        Write(all, "otp.json");
        return $"{record.Email} is confirmed for the certificate of {record.CommonName} until {record.CheckTimeTo:u}.";
    }

    private XElement OtpIsChecked(string? email, string? commonName)
    {
        var record = (Read<List<OtpRecord>>("otp.json") ?? new()).FirstOrDefault(x => Same(x.Email, email) && x.CommonName == commonName);
        // A confirmation past its CheckTimeTo has to be confirmed again.
        string status = record is null ? "not_found" : record.Status == "checked" && record.CheckTimeTo < DateTime.UtcNow ? "not_checked" : record.Status;
        var answer = new XElement("OK", new XElement("Status", status));
        if (record?.CheckTimeTo is { } until)
            answer.Add(new XElement("CheckTimeTo", XmlConvert.ToString(until, XmlDateTimeSerializationMode.RoundtripKind)));
        return answer;
    }
}
