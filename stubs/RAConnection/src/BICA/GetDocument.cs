// Stand-in for the RAConnection CA client: BICA's GetDocument (documents a request needs).
namespace RAConnection.BICA.GetDocument;

public class GetDocumentResp
{
    public List<DocumentItem> Documents { get; set; } = new();
    public int OptionalFieldCount { get; set; }
    public long MaxDocumentSize { get; set; }
}

public class DocumentItem
{
    public string Type { get; set; } = "";
    public string Description { get; set; } = "";
    public bool IsRequired { get; set; }
}
