/*
 * Models a card whose certificates are grouped into containers, plus a set of root certificates,
 * on top of the card number and reader name from SmartCardInfo. Equality and hashing never look at
 * containers or roots. An extension method flattens all container certificates into one sequence.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Linq;

namespace ZALBERIO.Abstractions.Models.SmartCards;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class SmartCard : SmartCardInfo
{
    public SmartCard(
        string cardNumber,
        string? readerName,
        IReadOnlyList<X509Container> containers,
        X509Certificate2Collection rootCertificates) : base(cardNumber, readerName)
    {
        Containers = containers;
        RootCertificates = rootCertificates;
    }


    public IReadOnlyList<X509Container> Containers { get; }

    public X509Certificate2Collection RootCertificates { get; }

#pragma warning disable S101
    /// <summary>
    /// Gives the same text as the base, e.g. ReaderName: "R1", CardNumber: "12345".
    /// </summary>
    public override string ToString() => $"{nameof(ReaderName)}: \"{ReaderName}\", {nameof(CardNumber)}: \"{CardNumber}\"";

    #region Opeartor definitions


    /// <summary>
    /// Compares only card number and reader name, not containers or roots; a null on one side
    /// only gives false, and two nulls are equal.
    /// </summary>
    public static bool operator ==(SmartCard left,SmartCardInfo right)
    {
        if (left is null || right is null)
        {
            return left is null && right is null;
        }

        return left.CardNumber == right.CardNumber && left.ReaderName == right.ReaderName;
    }

    public static bool operator !=(SmartCard left, SmartCardInfo right)
    {
        return !(left == right);
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // Another SmartCard, or any type other than exact SmartCardInfo, goes to
        // SmartCardInfo.Equals, which then compares references.
        if (obj.GetType() != typeof(SmartCardInfo))
        {
            return base.Equals(obj);
        }
        var info = (SmartCardInfo)obj;
        return CardNumber == info.CardNumber
            && ReaderName == info.ReaderName;
    }

    /// <summary>
    /// Uses the base hash over card number and reader name, the same fields that == compares.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    #endregion;
}
#pragma warning restore S101;

public static class SmartCardExtensions
{
    /// <summary>
    /// Deferred: containers are walked in order only when the result is enumerated, and a card with
    /// no containers yields an empty sequence.
    /// </summary>
    public static IEnumerable<X509Certificate2> GetCertificates(this SmartCard card)
    {
        return card.Containers.SelectMany(c => c.Certificates);
    }
}
