/*
 * Holds a card number and an optional reader name, derives AppId from the number, and defines
 * equality over those two fields; ==, Equals for exact SmartCardInfo objects and GetHashCode use
 * nothing else.
 */
using ZALBERIO.Guard;
using System.Diagnostics;

namespace ZALBERIO.Abstractions.Models.SmartCards;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class SmartCardInfo
{
    public SmartCardInfo(string cardNumber, string? readerName)
    {
        // The card number goes through ThrowHelper.NotEmpty before it is stored; the reader name
        // is kept as given, and null is allowed.
        CardNumber = ThrowHelper.NotEmpty(cardNumber, nameof(cardNumber));
        ReaderName = readerName;
    }

    public string CardNumber { get; }
    public string? ReaderName { get;  }
    /// <summary>
    /// Fifth character minus ASCII '0': for 12345 this gives '5' - 48 = 5, and a number shorter
    /// than five characters throws IndexOutOfRangeException.
    /// </summary>
    public int AppId => CardNumber[4] - 48;

    protected string GetDebuggerDisplay()
    {
        // Falls back to ToString when either field is null or empty; otherwise it shows, e.g., R1,
        // 12345.
        if (CardNumber.IsNullOrEmpty() || ReaderName.IsNullOrEmpty())
        {
            return ToString();
        }
        return ReaderName + ", " + CardNumber;
    }

#pragma warning disable S101
    public override string ToString() => $"{nameof(ReaderName)}: \"{ReaderName}\", {nameof(CardNumber)}: \"{CardNumber}\"";

    #region Opeartor definitions

    public static bool operator ==(SmartCardInfo? left, SmartCardInfo? right)
    {
        // A null on one side only compares unequal; two nulls are equal.
        if (left is null || right is null) return left is null && right is null;

        return left.CardNumber == right.CardNumber
               && left.ReaderName == right.ReaderName;
    }

    public static bool operator !=(SmartCardInfo? left, SmartCardInfo? right)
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
        // Subclasses such as SmartCard go to object.Equals, which compares references.
        if (obj.GetType() != typeof(SmartCardInfo))
        {
            return base.Equals(obj);
        }
        var info = (SmartCardInfo)obj;
        return this == info;
    }

    public override int GetHashCode()
    {
        return CardNumber.GetHashCode() ^ (ReaderName?.GetHashCode() ?? 0);
    }

    #endregion;


}
#pragma warning restore S101;
