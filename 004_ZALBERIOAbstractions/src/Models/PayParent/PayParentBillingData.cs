/*
 * Billing details for a pay parent; only FirmName is required.
 */
namespace ZALBERIO.Abstractions.Models.PayParent;

public record PayParentBillingData(
    string FirmName,
    string? FirmNameComplement = null,
    string? OrganizationIdentifier = null,
    string? VatNumber = null,
    string? Street = null,
    string? StreetNumber = null,
    string? City = null,
    string? Country = null,
    string? PostalCode = null);
