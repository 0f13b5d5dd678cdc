// Stand-in for the RAConnection CA client: values shared by the Storage calls.
namespace RAConnection.Storage;

public enum StorageFileFormats
{
    Pdf,
    Jpg,
    Jpeg,
    Png,
    Zip
}

/// <summary>A certificate named by its serial number (decimal) and its issuer's key id.</summary>
public class CertificateIdObject
{
    public string? SerialNumber { get; set; }
    public string? AuthorityKeyId { get; set; }
}

/// <summary>A file, Base64, with its format.</summary>
public class StorageFileObject
{
    public string? Data { get; set; }
    public StorageFileFormats Format { get; set; }
}

/// <summary>An attached document; SignatureData is its separate signature, if any.</summary>
public class StorageDocumentObject : StorageFileObject
{
    public string? Type { get; set; }
    public string? SignatureData { get; set; }
}
