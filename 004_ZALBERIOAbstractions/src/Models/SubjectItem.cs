/*
 * OID string with its value; items with equal fields compare equal.
 */
namespace ZALBERIO.Abstractions.Models;

public record SubjectItem(string Oid, string Value);
