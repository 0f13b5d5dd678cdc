/*
 * Models a pay parent as an abstract base with an id and a name, plus two concrete forms. The
 * available form carries its operator instructions text, price, billing data, optional flags and
 * sale hardware. The unavailable form carries an error code and message instead. Each form builds
 * a one-line debugger summary.
 */
using System.Diagnostics;

namespace ZALBERIO.Abstractions.Models.PayParent;

public abstract class PayParent
{
    protected PayParent(string payParentId, string name)
    {
        PayParentId = payParentId;
        Name = name;
    }

    public string PayParentId { get; }

    public string Name { get; }
}

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class AvailablePayParent(string payParentId, string name, string operatorInstructions, PriceInfo price, PayParentBillingData billingData, PayParentOptionals optionals, SaleHardwareList availableHardware) :
    PayParent(payParentId, name)
{
    /// <summary>
    /// Kept as the raw string exactly as passed in, not parsed.
    /// </summary>
    public string OperatorInstructions { get; } = operatorInstructions;
    public PriceInfo Price { get; } = price;
    public PayParentBillingData BillingData { get; } = billingData;
    public PayParentOptionals Optionals { get; } = optionals;
    public SaleHardwareList AvailableHardware { get; } = availableHardware;

    /// <summary>
    /// InsertIntoStorageRequired is three-valued here: null shows as "Operator", true as "Yes" and
    /// false as "No", so a null flag reads "Ele: Operator".
    /// </summary>
    private string GetDebuggerDisplay() => $"{{ {this.PayParentId} - {this.Name}, Ele: {this.Optionals.InsertIntoStorageRequired switch
    {
        null => "Operator",
        true => "Yes",
        false => "No"
    }}, ePOZP: {this.Optionals.UsesElectronicEmploymentConfirmation}, allows paper POZP: {this.Optionals.AllowsPaperEmployementConfirmation} }}";
}

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class UnavailablePayParent(string payParentId, string name, string errorCode, string errorMessage) : PayParent(payParentId, name)
{
    public string ErrorCode { get; } = errorCode;

    public string ErrorMessage { get; } = errorMessage;

    private string GetDebuggerDisplay() => $"{{ {this.PayParentId} - {this.Name}: {this.ErrorCode} - {this.ErrorMessage} }}";
}
