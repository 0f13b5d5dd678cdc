// Stand-in for the RAConnection CA client: BICA's GetMandateConfiguration (mandates for mandate requests).
namespace RAConnection.BICA.GetMandateConfiguration;

public class GetMandateConfigurationResp
{
    public List<MandateObject> Mandates { get; set; } = new();
}

public class MandateObject
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public bool MustNotBeInSubject { get; set; }
    public List<MandatePayParentObject>? MandatePayParents { get; set; }
}

public class MandatePayParentObject
{
    public long Id { get; set; }
    public string Name { get; set; } = "";
    public List<MandateConfigurationObject>? NewCertConfigurations { get; set; }
}

public class MandateConfigurationObject
{
    public string ConfigurationDataInBase64String { get; set; } = "";
    public string Description { get; set; } = "";
}
