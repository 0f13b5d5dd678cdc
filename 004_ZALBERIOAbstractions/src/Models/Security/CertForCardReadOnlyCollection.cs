/*
 * Exposes CertForCard items as a read-only indexed list alongside a CA certificates string; the
 * source sequence is copied into a private list at construction.
 */
using System.Collections;
using System.Collections.Generic;


namespace ZALBERIO.Abstractions.Models.Security;

public class CertForCardReadOnlyCollection : IReadOnlyList<CertForCard>
{
    private readonly List<CertForCard> _certs;

    public CertForCardReadOnlyCollection()
    {
        CaCertificates = "";
        _certs = new List<CertForCard>();
    }

    public CertForCardReadOnlyCollection(string caCerts, IEnumerable<CertForCard> source)
    {
        CaCertificates = caCerts;
        _certs = new List<CertForCard>(source);
    }

    /// <summary>
    /// One shared instance with no items and an empty CA string; no member here changes the list or
    /// the string after construction.
    /// </summary>
    public static CertForCardReadOnlyCollection Empty { get; } = new();

    public CertForCard this[int index] => _certs[index];

    public int Count => _certs.Count;

    public string CaCertificates { get; }

    public IEnumerator<CertForCard> GetEnumerator()
    {
        return _certs.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
