namespace ZALBERIO.Abstractions.Models.PayParent;

/// <summary>
/// Amount and AmountWithVat are strings, not numbers, beside a WithVat flag.
/// </summary>
public record PriceInfo(string Currency, string CurrencySymbol, string Amount, string AmountWithVat, bool WithVat);
