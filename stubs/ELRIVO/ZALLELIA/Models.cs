// Stand-in for ELRIVO.ZALLELIA.Models (outside base library): the results of the executor's operations.
using ELRIVO.ZALLELIA.Enums;

namespace ELRIVO.ZALLELIA.Models;

public class CardProvider
{
    public string ProviderName { get; set; } = "";
    public ProviderType ProviderType { get; set; }
    public string ReaderName { get; set; } = "";
    public string CardName { get; set; } = "";
    public string CardNumber { get; set; } = "";
    public int ContainerCount { get; set; }
}

public class PubKeyHashContainerModel
{
    /// <summary>Uppercase hex SHA-1 of the key's subjectPublicKey bits.</summary>
    public string Hash { get; set; } = "";
    /// <summary>The container's certificate for this key, or null when it has none.</summary>
    public string? X509Pem { get; set; }
}
