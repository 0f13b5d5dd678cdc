// Stand-in for DalneVo (outside smart-card crypto library): readers and cards are devices, so this
// software card store takes their place. Layout (see the README):
//   <Root>/<reader name>/<card number>/            a reader holding one card (its first subfolder)
//       name.txt                                    optional card name
//       *.crt                                       CA certificates on the card (PEM or DER)
//       <container>/<KeySpec>.key                   a key of the container (PKCS#8 PEM), e.g. AtSignature.key
//       <container>/<KeySpec>.req                   a certificate request for that key (as stored, PEM)
//       <container>/<KeySpec>.qscd                  the QSCD certificate for that key (DER)
//       <container>/*.crt                           certificates of the container (PEM or DER)
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace DalneVo;

public static class CardStore
{
    public const string EnvironmentVariable = "SOFTCARD_STORE";

    private static string? _root;

    /// <summary>
    /// The store folder: set by the program, else the environment variable, else LocalApplicationData/SoftCardStore.
    /// A folder set is handed on in the environment variable, so the programs it starts (NewCert) see the same cards.
    /// </summary>
    public static string Root
    {
        get => _root ??= Environment.GetEnvironmentVariable(EnvironmentVariable) is { Length: > 0 } path
            ? path
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SoftCardStore");
        set
        {
            _root = value;
            Environment.SetEnvironmentVariable(EnvironmentVariable, value);
        }
    }

    public static string[] ListReaders()
        => Directory.Exists(Root)
            ? Directory.GetDirectories(Root).Select(x => Path.GetFileName(x)).Order(StringComparer.Ordinal).ToArray()
            : [];

    /// <summary>The card in the reader, or null when the reader is empty or unknown.</summary>
    public static SoftCard? GetCard(string readerName)
    {
        var readerDir = Path.Combine(Root, readerName);
        if (!Directory.Exists(readerDir))
            return null;
        var cardDir = Directory.GetDirectories(readerDir).Order(StringComparer.Ordinal).FirstOrDefault();
        return cardDir is null ? null : new SoftCard(readerName, cardDir);
    }
}

public sealed class SoftCard
{
    private static readonly string[] CertificateExtensions = [".crt", ".cer", ".pem"];

    public SoftCard(string readerName, string directory)
    {
        ReaderName = readerName;
        Directory = directory;
    }

    public string ReaderName { get; }
    public string Directory { get; }
    public string Number => Path.GetFileName(Directory);

    public string Name
    {
        get
        {
            var file = Path.Combine(Directory, "name.txt");
            return File.Exists(file) ? File.ReadAllText(file).Trim() : "Software card";
        }
    }

    public List<string> GetContainers()
        => System.IO.Directory.GetDirectories(Directory).Select(x => Path.GetFileName(x)).Order(StringComparer.Ordinal).ToList();

    public string ContainerPath(string container, string? file = null)
        => file is null ? Path.Combine(Directory, container) : Path.Combine(Directory, container, file);

    public X509Certificate2Collection GetRootCertificates()
        => new(LoadCertificates(Directory).ToArray());

    public List<X509Certificate2> GetContainerCertificates(string container)
        => LoadCertificates(ContainerPath(container)).ToList();

    /// <summary>The keys of a container by key spec; the key spec is the file name.</summary>
    public List<(KeySpec KeySpec, AsymmetricAlgorithm Key)> GetKeys(string container)
        => System.IO.Directory.GetFiles(ContainerPath(container), "*.key").Order(StringComparer.Ordinal)
            .Select(x => (Enum.Parse<KeySpec>(Path.GetFileNameWithoutExtension(x)), LoadKey(File.ReadAllText(x))))
            .ToList();

    /// <summary>Uppercase hex SHA-1 of the key's subjectPublicKey bits (the RFC 5280 key identifier).</summary>
    public static string PublicKeyHash(PublicKey publicKey)
        => Convert.ToHexString(SHA1.HashData(publicKey.EncodedKeyValue.RawData));

    public static bool Matches(AsymmetricAlgorithm key, X509Certificate2 certificate)
        => key.ExportSubjectPublicKeyInfo().AsSpan().SequenceEqual(certificate.PublicKey.ExportSubjectPublicKeyInfo());

    public static X509Certificate2 WithPrivateKey(X509Certificate2 certificate, AsymmetricAlgorithm key)
        => key switch
        {
            RSA rsa => certificate.CopyWithPrivateKey(rsa),
            ECDsa ecdsa => certificate.CopyWithPrivateKey(ecdsa),
            _ => throw new NotSupportedException($"Key type {key.GetType().Name} is not supported.")
        };

    public static AsymmetricAlgorithm LoadKey(string pem)
    {
        try
        {
            var rsa = RSA.Create();
            rsa.ImportFromPem(pem);
            return rsa;
        }
        catch (CryptographicException)
        {
            var ecdsa = ECDsa.Create();
            ecdsa.ImportFromPem(pem);
            return ecdsa;
        }
    }

    private static IEnumerable<X509Certificate2> LoadCertificates(string directory)
        => System.IO.Directory.GetFiles(directory).Order(StringComparer.Ordinal)
            .Where(x => CertificateExtensions.Contains(Path.GetExtension(x), StringComparer.OrdinalIgnoreCase))
            .Select(x => X509CertificateLoader.LoadCertificateFromFile(x));
}
