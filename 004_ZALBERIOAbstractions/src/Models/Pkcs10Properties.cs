/*
 * Groups key usage, subject and alternative-name entries, extended key usage OIDs and a card
 * number; the lists start empty and the rest start null.
 */
using fASN1.NET;
using fASN1.NET.Oid;
using System.Collections.Generic;

namespace ZALBERIO.Abstractions.Models;

public class Pkcs10Properties
{
    public KeyUsage? KeyUsage { get; set; }
    public List<SubjectItem> SubjectName { get; set; } = [];
    public List<SANItem> SubjectAlternativeName { get; set; } = [];
    public List<OID> ExtendedKeyUsage { get; set; } = [];
    public string? CardNumber { get; set; }
}
