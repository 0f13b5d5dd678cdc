/*
 * Treats null, empty, or a bracket pair holding only whitespace, such as " [ ] ", as an empty JSON
 * array.
 */
using System.Text.RegularExpressions;

namespace ZALBERIO.Infrastructure.Utils;

public static partial class RegexUtils
{
    [GeneratedRegex(@"^\s*\[\s*\]\s*$")]
    private static partial Regex EmptyJsonRegex();

    public static bool IsNullEmptyJsonArray(string? input)
    {
        if (input.IsNullOrEmpty())
            return true;

        return EmptyJsonRegex().IsMatch(input);
    }
}
