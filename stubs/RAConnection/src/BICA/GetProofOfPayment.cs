// Stand-in for the RAConnection CA client: BICA's GetProofOfPayment (price and invoice of a request).
namespace RAConnection.BICA.GetProofOfPayment;

public class GetProofOfPaymentResp
{
    public bool ShouldHaveProof { get; set; }
    public ProofPriceObject Price { get; set; } = new();
    public ProofObject? Proof { get; set; }
}

public class ProofPriceObject
{
    public bool WithVat { get; set; }
    public string WithVatPrice { get; set; } = "0";
    public string WithoutVatPrice { get; set; } = "0";
    public string CurrencySign { get; set; } = "";
}

/// <summary>Data: the invoice document (PDF).</summary>
public class ProofObject
{
    public byte[] Data { get; set; } = [];
}
