// Stand-in for the RAConnection CA client: BICA's GetProtocol (the protocol document of a request).
namespace RAConnection.BICA.GetProtocol;

/// <summary>The request's data that the protocol document shows, field name to value.</summary>
public class GetProtocolBodyData
{
    public Dictionary<string, object?> Fields { get; set; } = new();
}

/// <summary>The document template.</summary>
public enum TemplateTypes
{
    AFAF,
    AFDF
}

public class GetProtocolBody
{
    public string? PayParentId { get; set; }
    public TemplateTypes Template { get; set; }
    public string? Language { get; set; }
    public string? CertType { get; set; }
    public GetProtocolBodyData? BodyData { get; set; }
}

public class GetProtocolReq
{
    public GetProtocolBody? ProtocolRequest { get; set; }
}

/// <summary>Protocol: the PDF document, Base64.</summary>
public class GetProtocolResp
{
    public string? Protocol { get; set; }
}
