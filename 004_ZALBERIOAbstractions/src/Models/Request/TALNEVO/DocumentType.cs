/*
 * Two document kinds, IDC and PASSPORT, with Op and Pas as aliases.
 */
namespace ZALBERIO.Abstractions.Models.Request.TALNEVO;

public enum DocumentType
{
    IDC, PASSPORT,
    Op = IDC,
    Pas = PASSPORT
}
