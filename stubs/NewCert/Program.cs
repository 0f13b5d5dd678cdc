// Stand-in for NewCert, the outside key-and-request generator program that the RaIn plug-ins start through
// NewCert:ApplicationExecutablePath (001 NewCertGeneratorService). It makes an RSA key in a new key container on
// the card in a reader of the software card store (DalneVo.CardStore, the store that the program set, handed on
// in SOFTCARD_STORE), keeps key and request there (<container>/AtSignature.key and .req) and writes the request
// (with the key usage of a signature key, digitalSignature and nonRepudiation; a new request also with the card's
// number in its card-number attribute):
//   new request: SpecificConfigPath="config.json" [DefaultConfigPath="config.json"] reqfile="out.req"
//                cardreader="reader" (or reader="reader" mandates="ID;Name|")
//     config: { "subject": { "O": "...", ... }, "qualified": true }; where the subject has no CN, the card's name
//     (name.txt, else its number) is the common name; "qualified" asks for the QcCompliance statement. reqfile
//     gets the request as PEM.
//   renewal: --use-named-args --renewal --environment ENV --renewal-reader READER [--renewal-operator]
//            [--renewal-change-card] --renewal-request-file FILE [--renewal-cert-sn DECIMAL] --card-restrictions-file FILE
//     refuses a card whose number starts with a prefix listed in the restrictions file; a new request has the
//     subject of the certificate renewed (with a card change it may be on another card of the store) and of its
//     twin, and FILE gets the renewal JSON that 004's Newcert3RenewalRequest reads (caType 1: qualified).
// Exit code 0 when the request is written; otherwise the reason goes to stderr.
using System.Formats.Asn1;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using DalneVo;

const string QC_STATEMENTS = "1.3.6.1.5.5.7.1.3";

try
{
    return args.Contains("--renewal") ? Renew(Named(args)) : NewRequest(KeyValues(args));
}
catch (Exception e)
{
    Console.Error.WriteLine(e.Message);
    return 1;
}

static int NewRequest(Dictionary<string, string> a)
{
    var subject = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    bool qualified = false;
    foreach (string? path in new[] { a.GetValueOrDefault("DefaultConfigPath"), a["SpecificConfigPath"] })
    {
        if (string.IsNullOrEmpty(path))
            continue;
        var config = JsonNode.Parse(File.ReadAllText(path))!;
        foreach (var (attribute, value) in config["subject"]?.AsObject() ?? [])
            subject[attribute] = value!.GetValue<string>();
        qualified |= config["qualified"]?.GetValue<bool>() ?? false;
    }

    var card = Card(a.GetValueOrDefault("cardreader") ?? a["reader"]);
    if (!subject.ContainsKey("CN"))
        subject["CN"] = File.Exists(Path.Combine(card.Directory, "name.txt")) ? card.Name : card.Number;

    // The string form names the last RDN first: the request's subject keeps the config's order.
    var name = new X500DistinguishedName(string.Join(", ", subject.Reverse().Select(x => $"{x.Key}=\"{x.Value.Replace("\"", "\"\"")}\"")));
    File.WriteAllText(a["reqfile"], MakeKeyAndRequest(card, name, qualified ? QcCompliance() : null, CardNumber(card)));
    return 0;
}

static int Renew(Dictionary<string, string> a)
{
    var card = Card(a["--renewal-reader"]);
    string? denied = File.ReadAllLines(a["--card-restrictions-file"]).Select(x => x.Trim())
        .FirstOrDefault(x => x.Length > 0 && card.Number.StartsWith(x, StringComparison.Ordinal));
    if (denied is not null)
    {
        Console.Error.WriteLine($"Card {card.Number} may not be used for a renewal (restricted prefix {denied}).");
        return 2;
    }

    var cards = a.ContainsKey("--renewal-change-card")
        ? CardStore.ListReaders().Select(CardStore.GetCard).OfType<SoftCard>().Prepend(card).DistinctBy(c => c.Directory)
        : [card];
    var certificates = cards.SelectMany(c => c.GetContainers().SelectMany(c.GetContainerCertificates)).ToList();
    string? serial = a.GetValueOrDefault("--renewal-cert-sn");
    var old = certificates.Where(x => serial is null || new BigInteger(x.GetSerialNumber(), isUnsigned: true) == BigInteger.Parse(serial))
                  .MaxBy(x => x.NotAfter)
              ?? throw new InvalidOperationException($"The certificate {serial} to renew is not on card {card.Number}.");

    // Twins (issued for a master request and its slave, tied by the interconnection extension) are renewed together;
    // the master's certificate is the qualified one.
    var tie = Interconnection(old);
    var twins = tie is null ? [old] : certificates.Where(x => Interconnection(x)?.MasterRequestId == tie.Value.MasterRequestId).ToList();
    var master = twins.FirstOrDefault(x => Interconnection(x)?.IsMaster == true) ?? old;
    JsonObject Renewal(X509Certificate2 certificate) => new()
    {
        ["pkcs10"] = MakeKeyAndRequest(card, certificate.SubjectName, certificate.Extensions[QC_STATEMENTS]) + "\n",
        ["previousCertSn"] = certificate.SerialNumber,
        ["caType"] = certificate.Extensions[QC_STATEMENTS] is not null || Interconnection(certificate)?.IsMaster == true ? 1 : 0
    };

    var renewal = new JsonObject
    {
        ["master"] = Renewal(master),
        ["slaves"] = new JsonArray(twins.Where(x => x != master).Select(x => (JsonNode)Renewal(x)).ToArray()),
        ["cardNumber"] = card.Number,
        // The revocation password of the new certificate; the operator sees it on the renewal info screen.
        ["challengePassword"] = RandomNumberGenerator.GetString("abcdefghijkmnpqrstuvwxyz23456789", 10)
    };
    File.WriteAllText(a["--renewal-request-file"], renewal.ToJsonString());
    return 0;
}

static SoftCard Card(string reader)
    => CardStore.GetCard(reader) ?? throw new InvalidOperationException($"No card is present in reader \"{reader}\".");

static string MakeKeyAndRequest(SoftCard card, X500DistinguishedName subject, X509Extension? qc, AsnEncodedData? cardNumber = null)
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    // The usage of a signature key (AtSignature); the program reads it from every request.
    request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation, true));
    if (qc is not null)
        request.CertificateExtensions.Add(qc);
    if (cardNumber is not null)
        request.OtherRequestAttributes.Add(cardNumber);
    string pem = request.CreateSigningRequestPem();

    string container = Directory.CreateDirectory(card.ContainerPath(Guid.NewGuid().ToString())).FullName;
    File.WriteAllText(Path.Combine(container, $"{KeySpec.AtSignature}.key"), key.ExportPkcs8PrivateKeyPem());
    File.WriteAllText(Path.Combine(container, $"{KeySpec.AtSignature}.req"), pem);
    return pem;
}

/// <summary>qcStatements with the one statement QcCompliance (ETSI EN 319 412-5).</summary>
static X509Extension QcCompliance()
{
    var writer = new AsnWriter(AsnEncodingRules.DER);
    using (writer.PushSequence())
    using (writer.PushSequence())
        writer.WriteObjectIdentifier("0.4.0.1862.1.1");
    return new X509Extension(QC_STATEMENTS, writer.Encode(), false);
}

/// <summary>The card's number as the request's card-number attribute (CARD_NUMBER_OID of stubs/dortelor_caforra), where the program reads it.</summary>
static AsnEncodedData CardNumber(SoftCard card)
{
    var writer = new AsnWriter(AsnEncodingRules.DER);
    writer.WriteCharacterString(UniversalTagNumber.UTF8String, card.Number);
    return new AsnEncodedData("2.25.202487928745911954302793874274301680014", writer.Encode());
}

/// <summary>The interconnection extension (1.3.6.1.4.1.32473.1.4): SEQUENCE { master request id, "master" | "slave" }.</summary>
static (string MasterRequestId, bool IsMaster)? Interconnection(X509Certificate2 certificate)
{
    if (certificate.Extensions["1.3.6.1.4.1.32473.1.4"] is not { } extension)
        return null;
    var sequence = new AsnReader(extension.RawData, AsnEncodingRules.BER).ReadSequence();
    string Text() => sequence.ReadCharacterString((UniversalTagNumber)sequence.PeekTag().TagValue);
    return (Text(), Text() == "master");
}

/// <summary>Key="value" arguments (the quotes are gone once the command line is split).</summary>
static Dictionary<string, string> KeyValues(string[] args)
    => args.Select(x => x.Split('=', 2)).ToDictionary(x => x[0], x => x.Length > 1 ? x[1] : "", StringComparer.OrdinalIgnoreCase);

/// <summary>--name value arguments; a switch without a value (another --name follows) is present with "".</summary>
static Dictionary<string, string> Named(string[] args)
{
    var result = new Dictionary<string, string>();
    for (int i = 0; i < args.Length; i++)
        result[args[i]] = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : "";
    return result;
}
