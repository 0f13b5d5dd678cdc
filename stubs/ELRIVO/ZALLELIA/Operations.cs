// Stand-in for ELRIVO.ZALLELIA.Operations (outside base library): the inputs of the executor's operations.
using ELRIVO.ZALLELIA.Enums;

namespace ELRIVO.ZALLELIA.Operations;

public class GetPresentCardProvidersData
{
    public List<ProviderType> ProviderTypes { get; set; } = [];
}

public class GetPresentCardData
{
    public string? ProviderName { get; set; }
    public string ReaderName { get; set; } = "";
}

public class GetPubKeyHashContainerData
{
    public string? ProviderName { get; set; }
    public string ReaderName { get; set; } = "";
    public string ContainerName { get; set; } = "";
}
