/*
 * Email-check states with XML names for values 0 to 3; the later names alias these, except
 * Canceled, which takes 4.
 */
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.EmailVerification;

public enum CheckStatus
{
    [XmlEnum("not_need")]
    NotNeeded,

    [XmlEnum("not_found")]
    NotFound,

    [XmlEnum("not_checked")]
    NotChecked,

    [XmlEnum("checked")]
    Checked,
    None = NotFound,
    Expired = NotChecked,
    Confirmed = Checked,
    Canceled = 4,
}
