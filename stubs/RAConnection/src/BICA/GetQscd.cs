// Stand-in for the RAConnection CA client: BICA's QSCD (qualified signature/seal creation device) list.
namespace RAConnection.BICA.GetQSCD;

public class GetQscdResp
{
    public List<QscdObject> QscdCollection { get; set; } = new();
}

public class QscdObject
{
    public string? Id { get; set; }
    public string? Name { get; set; }
    public bool HaveProofKeyBool { get; set; }
    public QscdPropsObject? QSigCD { get; set; }
    public QscdPropsObject? QSealCD { get; set; }
}

/// <summary>A device's certification for signatures or seals; From and To are dates as text.</summary>
public class QscdPropsObject
{
    public bool IsCertified { get; set; }
    public string? From { get; set; }
    public string? To { get; set; }
}
