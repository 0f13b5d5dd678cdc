/*
 * Holds a pay parent's optional flags; the record's generated equality compares all six values.
 */
namespace ZALBERIO.Abstractions.Models.PayParent;

public record PayParentOptionals(
    bool? PublishCert,
    bool? SendCert,
    bool EmailRequired,
    bool? InsertIntoStorageRequired,
    bool UsesElectronicEmploymentConfirmation,
    bool AllowsPaperEmployementConfirmation)
{
    /// <summary>
    /// Compares every flag except InsertIntoStorageRequired, so optionals differing only there, for
    /// example null versus true, count as equal here.
    /// </summary>
    public bool IsEqualWithoutInsertIntoStorageRequired(PayParentOptionals other) =>
        this.PublishCert == other.PublishCert &&
        this.SendCert == other.SendCert &&
        this.EmailRequired == other.EmailRequired &&
        this.UsesElectronicEmploymentConfirmation == other.UsesElectronicEmploymentConfirmation &&
        this.AllowsPaperEmployementConfirmation == other.AllowsPaperEmployementConfirmation;
}
