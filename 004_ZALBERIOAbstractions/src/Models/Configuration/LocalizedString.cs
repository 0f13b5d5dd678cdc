/*
 * Immutable triple of strings holding the Cs, En and Sk variants.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public sealed record LocalizedString(string CsValue, string EnValue, string SkValue);
