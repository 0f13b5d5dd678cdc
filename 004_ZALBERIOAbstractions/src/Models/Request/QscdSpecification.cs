/*
 * QSCD settings: None, Auto, No and Yes take 0 to 3, WithSscd adds 4, and the other names are
 * aliases.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public enum QscdSpecification
{
    None,
    Auto,
    No,
    Yes,
    NotApplicable = None,
    NotUsed = None,
    StandardCypto = No,
    WithoutQscd = No,
    QSCD = Yes,
    User = Yes,
    WithQscd = Yes,
    WithSscd = 4,
}
