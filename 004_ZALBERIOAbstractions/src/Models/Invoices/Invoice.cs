/*
 * Holds invoice bytes and their price text.
 */
namespace ZALBERIO.Abstractions.Models.Invoices;

public class Invoice
{
    public Invoice(byte[] data, string price)
    {
        Data = data;
        Price = price;
    }

    public byte[] Data { get; private set; }
    public string Price { get; private set; }

    /// <summary>
    /// Compares the exact text "0", so a price of "0.00" does not count as zero.
    /// </summary>
    public bool IsZero => Price == "0";
}
