/*
 * Describes one validation finding as an item name, a message and a critical flag.
 * ErrorMessageIsResxKey is init-only, and the other three values come only through the
 * constructor. It offers a full ToString and a compact debugger display.
 */
using System.Text;

namespace ZALBERIO.Abstractions.Models.Request;

[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class RequestValidationError
{
    /// <summary>
    /// A shared empty list that callers can return to report no errors, without allocating.
    /// </summary>
    public static IReadOnlyList<RequestValidationError> Ok { get; } =
        Array.Empty<RequestValidationError>();

    public RequestValidationError(string itemName, string errorMessage, bool isCritical = false)
    {
        ItemName = itemName;
        ErrorMessage = errorMessage;
        IsCritical = isCritical;
    }

    public string ItemName { get; private set; }
    public string ErrorMessage { get; private set; }
    public bool IsCritical { get; private set; }
    public bool ErrorMessageIsResxKey { get; init; }

    /// <summary>
    /// Shorthand for the constructor with isCritical set to true.
    /// </summary>
    public static RequestValidationError Critical(string itemName, string errorMessage)
        => new RequestValidationError(itemName, errorMessage, true);

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("{ ");
        sb.Append("ItemName: ").Append(ItemName);
        sb.Append(", ErrorMessage: ").Append(ErrorMessage);
        sb.Append(", IsCritical: ").Append(IsCritical);
        sb.Append(", ErrorMessageIsResxKey: ").Append(ErrorMessageIsResxKey);
        sb.Append(" }");
        return sb.ToString();
    }

    /// <summary>
    /// For example, item "Email" with message "Missing" and IsCritical set renders as {Email:
    /// Missing, critical}. The doubled braces emit literal braces.
    /// </summary>
    private string GetDebuggerDisplay()
    {
        return $"{{{ItemName}: {ErrorMessage}{(IsCritical ? ", critical" : "")}}}";
    }
}
