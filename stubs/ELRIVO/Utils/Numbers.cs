// Stand-in for ELRIVO.Utils (outside base library): number helpers that the parts call.
using System.Globalization;
using System.Numerics;

namespace ELRIVO.Utils;

public static class Numbers
{
    /// <summary>Reads a hexadecimal string (as X509Certificate.SerialNumber gives it) as a non-negative number.</summary>
    public static bool TryHexToDec(string? hex, out BigInteger value)
    {
        value = BigInteger.Zero;
        if (string.IsNullOrWhiteSpace(hex))
            return false;
        return BigInteger.TryParse("0" + hex.Trim(), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
    }
}
