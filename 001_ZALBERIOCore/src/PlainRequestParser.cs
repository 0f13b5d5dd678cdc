/*
 * Turns a plain-text enrollment document made of KEY=value lines into one or more TALNEVORequest
 * objects. Parse first strips a UTF-8 byte order mark. ExtractPems then flattens the text into
 * trimmed, non-empty lines and collapses each certificate request block into a single
 * PEM_CERTIFICATE entry. Each line is split at its first '=' with the key uppercased, and
 * AddToRequest writes it onto the last request in the list; the Check helpers create nested
 * objects on first use. A new request starts when an ENROLLTYPE line, or a PEM entry not directly
 * after one, appears after the first line.
 */
using System.Text;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Request.TALNEVO;
using Applicant = ZALBERIO.Abstractions.Models.Request.TALNEVO.Applicant;
using Renewal = ZALBERIO.Abstractions.Models.Request.TALNEVO.Renewal;
using ZALBERIO.Core.Services.Request.Parsers;

namespace ZALBERIO.Core;

public class PlainRequestParser : IPlainRequestParser
{
    #region Constants

    /// <summary>
    /// BEGIN_CERT and END_CERT are searched in the raw text, and everything from the start of
    /// BEGIN_CERT through the end of END_CERT is kept as one value.
    /// </summary>
    private const string BEGIN_CERT = "-----BEGIN CERTIFICATE REQUEST-----";
    private const string END_CERT = "-----END CERTIFICATE REQUEST-----";
    /// <summary>
    /// Synthetic key that ExtractPems prefixes to each block and AddToRequest maps to Pkcs10; Parse
    /// also uses it to decide where a request ends.
    /// </summary>
    private const string PEM_CERTIFICATE = "PEM_CERTIFICATE";
    private const string ENROLLTYPE = "ENROLLTYPE";

    #endregion

    #region Public methods

    public List<TALNEVORequest> Parse(string data)
    {
        data = RemoveUtf8Bom(data);
        var lines = ExtractPems(data);
        // Seeding the list with an empty request means Parse returns at least one request, even
        // for empty input.
        var requests = new List<TALNEVORequest> { new() };
        foreach (var (line, index) in lines.WithIndex())
        {
            var keyTuple = SplitKeyAndValue(line);
            // Because && binds tighter than ||, an ENROLLTYPE key always qualifies. A PEM key
            // qualifies only when it is not the first line and the previous raw line does not
            // start with "ENROLLTYPE". Example: ENROLLTYPE=a, PEM_CERTIFICATE=..., EMAIL=x,
            // PEM_CERTIFICATE=... gives two requests. The first PEM stays with ENROLLTYPE=a; the
            // second follows EMAIL and so opens a new request.
            if (keyTuple.key.Equals(ENROLLTYPE) || keyTuple.key.StartsWith(PEM_CERTIFICATE) &&
                    index > 0 && !lines[index - 1].StartsWith(ENROLLTYPE))
                if (index != 0)
                    requests.Add(new TALNEVORequest());

            // Fields always go to the newest request, so keys that come before a split stay with
            // the earlier request.
            AddToRequest(requests[^1], keyTuple);
        }

        return requests;
    }

    #endregion

    #region Private methods

    private static string RemoveUtf8Bom(string data)
    {
        // With detectEncodingFromByteOrderMarks set to true, a leading U+FEFF character, encoded
        // as the UTF-8 BOM bytes, is consumed by the reader. Text without a BOM comes back
        // unchanged.
        using var semi = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(data)), true);

        data = semi.ReadToEnd();
        return data;
    }


    private static (string key, string? value) SplitKeyAndValue(string line)
    {
        // A line without '=' yields a null value; flag keys such as HIERARCHICAL only need the key
        // to be present.
        if (!line.Contains('='))
            return (line.ToUpper(), null);

        // Only the first '=' splits, so "email=a=b" gives ("EMAIL", "a=b"), and '=' padding inside
        // a PEM value survives. Only the key is uppercased, so key matching ignores case.
        var index = line.IndexOf('=');
        return (line[..index].ToUpper(), line[(index + 1)..]);
    }

    private static List<string> ExtractPems(string data)
    {
        var searchFrom = 0;
        List<string> outputLines = new List<string>();

        // ReplaceLineEndings normalizes CRLF, LF and CR to Environment.NewLine, so the split works
        // on input with any mix of line endings.
        string[] lines = data.ReplaceLineEndings().Split(Environment.NewLine);

        for (var i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim();

            // The line is trimmed first, so an indented BEGIN marker is still detected.
            if (line.StartsWith(BEGIN_CERT))
            {
                // Positions are looked up in the original data from searchFrom. The stored block
                // therefore keeps its original line endings, and successive blocks are found in
                // document order.
                var beginPemIndex = data.IndexOf(BEGIN_CERT, searchFrom);
                var endPemIndex = data.IndexOf(END_CERT, searchFrom) + END_CERT.Length;
                // Example: a block whose BEGIN line, body line "AB" and END line are separated by
                // newlines becomes one entry: "PEM_CERTIFICATE=" followed by all three lines,
                // newlines included.
                var output = data.Substring(beginPemIndex, endPemIndex - beginPemIndex);
                outputLines.Add(PEM_CERTIFICATE + '=' + output);

                // Moving past this block keeps the next BEGIN search from finding the same block
                // again.
                searchFrom = endPemIndex + 1;
                // Skips the block's lines in the split array so base64 body lines are not emitted
                // as separate keys. The loop stops at a line starting with END_CERT or at the last
                // line.
                while (!line.StartsWith(END_CERT) && i + 1 < lines.Length)
                {
                    line = lines[++i].Trim();
                }
            }
            else if (!line.Equals(""))
            {
                outputLines.Add(line);
            }
        }

        return outputLines;
    }

    /// <summary>
    /// Keys that match no case are ignored. Values are stored as split, with no trimming beyond the
    /// line trim in ExtractPems. A repeated key overwrites the earlier value, except
    /// PSD2_ROLEOFPSP, which accumulates.
    /// </summary>
    private static void AddToRequest(TALNEVORequest request, (string key, string? value) keyTuple)
    {
        string key = keyTuple.key;
        string? value = keyTuple.value;

        switch (key)
        {
            case PEM_CERTIFICATE:
                request.Pkcs10 = value;
                break;

            case ENROLLTYPE:
                request.EnrollType = value;
                break;

            case "PLATNOST":
                // int.Parse throws on a missing or non-numeric value, which aborts the whole Parse
                // call.
                request.Validity = int.Parse(value);
                break;

            case "EMAIL":
                // The Check helper must run before the null-forgiving access so the nested object
                // exists.
                CheckSendCert(request);
                request.SendCert!.Email = value;
                break;

            case "SENDCERTS":
                CheckSendCert(request);
                request.SendCert!.Value = SendCertTypeFromString(value);
                break;

            case "EMAILCOPYTOCERTIFICATE":
                request.EmailCopyToCertificate = ParseBool(value);
                break;

            case "NEZVEREJNIT":
                // The value is inverted: NEZVEREJNIT=1 gives Publish false, and any value
                // ParseBool rejects gives Publish true.
                request.Publish = !ParseBool(value);
                break;

            case "POSILATCRL":
                request.SendCRL = ParseBool(value);
                break;

            case "CHALLENGEPASSWORD":
                request.ChallengePassword = value;
                break;

            case "OP_TITUL":
                CheckApplicant(request);
                request.Applicant!.TitleBefore = value;
                break;

            case "OP_TITUL2":
                CheckApplicant(request);
                request.Applicant!.TitleAfter = value;
                break;

            case "OP_PRIJMENI":
                CheckApplicant(request);
                request.Applicant!.Surname = value;
                break;

            case "OP_JMENO":
                CheckApplicant(request);
                request.Applicant!.GivenName = value;
                break;

            case "OP_ADRESA":
                CheckApplicant(request);
                request.Applicant!.OldAddressFormat = value;
                break;

            case "OP_RDC":
                // OP_RDC and SEKDOKLAD only ensure ApplicantData; they do not create a
                // PrimaryDocument.
                CheckApplicantData(request);
                request.Applicant!.ApplicantData!.BirthNumber = value;
                break;

            case "OP_ULICE":
                CheckAddress(request);
                request.Applicant!.Address!.Street = value;
                break;

            case "OP_CISLOULICE":
                CheckAddress(request);
                request.Applicant!.Address!.StreetNumber = value;
                break;

            case "OP_MESTO":
                CheckAddress(request);
                request.Applicant!.Address!.City = value;
                break;

            case "OP_PSC":
                CheckAddress(request);
                request.Applicant!.Address!.ZipCode = value;
                break;

            case "OP_COUNTRY":
                CheckAddress(request);
                request.Applicant!.Address!.Country = value;
                break;

            case "PHONENUMBER":
                // PHONENUMBER and USERLANG go through CheckIdentityDocument, which also creates an
                // empty PrimaryDocument.
                CheckIdentityDocument(request);
                request.Applicant!.ApplicantData!.PhoneNumber = value;
                break;

            case "USERLANG":
                CheckIdentityDocument(request);
                request.Applicant!.ApplicantData!.Language = value;
                break;

            case "OP_COP":
                CheckIdentityDocument(request);
                request.Applicant!.ApplicantData!.PrimaryDocument!.Value = value;
                break;

            case "PRIMARNIDOKLAD":
                CheckIdentityDocument(request);
                // The comparison is exact and case-sensitive: "op" gives Op, and any other string,
                // including "OP", gives Pas.
                request.Applicant!.ApplicantData!.PrimaryDocument!.Type =
                    value.Equals("op") ? DocumentType.Op : DocumentType.Pas;
                break;

            case "PRIMARNIDOKLAD_ISSUER":
                CheckIdentityDocument(request);
                request.Applicant!.ApplicantData!.PrimaryDocument!.Issuer = value;
                break;

            case "SEKDOKLAD":
                CheckApplicantData(request);
                request.Applicant!.ApplicantData!.SecondaryDocument = value;
                break;

            case "IDPAYPARENT":
                CheckPayParent(request);
                request.PayParent!.PayParentID = value;
                break;

            case "PAYPARENT_INCL_VAT_PREFERRED":
                CheckPayParent(request);
                request.PayParent!.VatPreffered = ParseBool(value);
                break;

            case "FIRMA":
                CheckCompany(request);
                request.Company!.Name = value;
                break;

            case "FICO":
                CheckCompany(request);
                request.Company!.ICO = value;
                break;

            case "FADRESA":
                CheckCompany(request);
                request.Company!.CompanyAddress = value;
                break;

            case "FULICE":
                CheckCompanyAddress(request);
                request.Company!.Address!.Street = value;
                break;

            case "FCISLOULICE":
                CheckCompanyAddress(request);
                request.Company!.Address!.StreetNumber = value;
                break;

            case "FMESTO":
                CheckCompanyAddress(request);
                request.Company!.Address!.City = value;
                break;

            case "FPSC":
                CheckCompanyAddress(request);
                request.Company!.Address!.ZipCode = value;
                break;

            case "FSTAT":
                CheckCompanyAddress(request);
                request.Company!.Address!.Country = value;
                break;

            case "SS":
                request.SS = value;
                break;

            case "TYPE":
                request.CertType = value;
                break;

            case "RENEWAL":
                CheckRenewal(request);
                request.Renewal!.Value = ParseBool(value);
                break;

            case "RENEWALSN":
                CheckRenewal(request);
                request.Renewal!.RenewalSN = value;
                break;

            // Both spellings reach the same property.
            case "PROFIL":
            case "PROFILE":
                request.Profile = ProfileParser.Parse(value);
                break;

            case "CSP":
                CheckCSP(request);
                request.Csp!.Name = value;
                break;

            case "SSCD":
                CheckCSP(request);
                request.Csp!.SSCD = ParseBool(value);
                break;

            case "CISLOKARTY":
                CheckCSP(request);
                request.Csp!.CardNumber = value;
                break;

            case "CSP_STRING":
                CheckCSP(request);
                request.Csp!.IKMPSV = value;
                break;

            case "MPSVIK":
                CheckCSP(request);
                request.Csp!.MPSVIK = ParseBool(value);
                break;

            case "TWINS":
                request.Twins = value;
                break;

            case "ZIP":
                request.Zip = ParseBool(value);
                break;

            case "USERID":
                request.UserId = value;
                break;

            // USERID and IPPID both write UserId, so whichever appears later in the request wins.
            case "IPPID":
                request.UserId = value;
                break;

            case "OLI_ID":
                request.OliId = value;
                break;

            case "ICID_ID":
                request.IcidId = value;
                break;

            case "CERTPOLICY":
                request.CertPolicy = value;
                break;

            case "CERTISSUER":
                request.CertIssuer = value;
                break;

            // The value is ignored here and for the next two flags: the key being present is
            // enough to set the property.
            case "HIERARCHICAL":
                request.Hierarchical = Abstractions.Models.Request.TALNEVO.Hierarchical.HCA;
                break;

            case "WITHOUTDISPLAYID":
                request.WithoutDisplayId = true;
                break;

            case "EMAILVERIFIED":
                request.EmailVerified = true;
                break;

            case "TRIX":
                request.TRIX = value;
                break;

            case "CERTIFICATETRANSPARENCY":
                request.CertificateTransparency = ParseBool(value);
                break;

            case "PSD2_ROLEOFPSP":
                // CheckPSD2Types ensures the roles list exists; each line appends one role, so
                // repeated lines accumulate.
                CheckPSD2Types(request);
                request.Psd2!.RolesOfPSP!.Add(RoleOfPspFromString(value));
                break;

            case "PSD2_REGISTRATNAME":
                CheckPSD2(request);
                request.Psd2!.RegistrarName = value;
                break;

            case "PSD2_NCANAME":
                CheckPSD2(request);
                request.Psd2!.NCAName = value;
                break;

            case "PSD2_NCAID":
                CheckPSD2(request);
                request.Psd2!.NCAId = value;
                break;

            case "REQ_IDINTERCONNECTION":
                request.ReqIdInterconnection = value;
                break;
        }
    }

    /// <summary>
    /// Case-insensitive: "YES", "True" and "1" give true, while "0", "no", any other text and null
    /// give false.
    /// </summary>
    private static bool ParseBool(string? value)
    {
        return value?.ToLower() switch
        {
            "1" => true,
            "yes" => true,
            "true" => true,
            _ => false
        };
    }

    #region Validators

    /// <summary>
    /// Every Check helper uses ??= so it creates an object only when one is missing and keeps
    /// values set by earlier lines. Nested helpers call their parent helper first.
    /// </summary>
    private static void CheckSendCert(TALNEVORequest request)
    {
        request.SendCert ??= new SendCert();
    }

    private static void CheckApplicant(TALNEVORequest request)
    {
        request.Applicant ??= new Applicant();
    }

    private static void CheckAddress(TALNEVORequest request)
    {
        CheckApplicant(request);

        request.Applicant!.Address ??= new Location();
    }

    private static void CheckApplicantData(TALNEVORequest request)
    {
        CheckApplicant(request);

        request.Applicant!.ApplicantData ??= new ApplicantData();
    }

    private static void CheckIdentityDocument(TALNEVORequest request)
    {
        CheckApplicantData(request);

        request.Applicant!.ApplicantData!.PrimaryDocument ??= new IdentityDocument();
    }

    private static void CheckPayParent(TALNEVORequest request)
    {
        request.PayParent ??= new PayParent();
    }

    private static void CheckCompany(TALNEVORequest request)
    {
        request.Company ??= new Company();
    }

    private static void CheckCompanyAddress(TALNEVORequest request)
    {
        CheckCompany(request);

        request.Company!.Address ??= new Location();
    }

    private static void CheckRenewal(TALNEVORequest request)
    {
        request.Renewal ??= new Renewal();
    }

    private static void CheckCSP(TALNEVORequest request)
    {
        request.Csp ??= new CSP();
    }

    private static void CheckPSD2(TALNEVORequest request)
    {
        request.Psd2 ??= new PSD2();
    }

    private static void CheckPSD2Types(TALNEVORequest request)
    {
        CheckPSD2(request);

        request.Psd2!.RolesOfPSP ??= [];
    }

    #endregion

    #region Parsers

    /// <summary>
    /// Matching is case-sensitive and accepts either the digit or the name. An unknown value such
    /// as "send_zip" falls back to DontSend.
    /// </summary>
    private static SendCertType SendCertTypeFromString(string name)
    {
        return name switch
        {
            "0" => SendCertType.DontSend,
            "DONT_SEND" => SendCertType.DontSend,
            "1" => SendCertType.SendMail,
            "SEND_OPEN" => SendCertType.SendMail,
            "2" => SendCertType.SendZip,
            "SEND_ZIP" => SendCertType.SendZip,
            _ => SendCertType.DontSend
        };
    }

    private static RoleOfPSP RoleOfPspFromString(string name)
    {
        // An unrecognized role string falls back to PSP_AS.
        return name switch
        {
            "PSP_AS" => RoleOfPSP.PSP_AS,
            "PSP_PI" => RoleOfPSP.PSP_PI,
            "PSP_AI" => RoleOfPSP.PSP_AI,
            "PSP_IC" => RoleOfPSP.PSP_IC,
            _ => RoleOfPSP.PSP_AS
        };
    }

    #endregion

    #endregion
}
