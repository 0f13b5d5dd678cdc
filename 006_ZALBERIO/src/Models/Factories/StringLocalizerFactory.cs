/*
 * Creates a string localizer for a resource dictionary name in a given assembly, returning the
 * localization library's StringLocalizer behind the interface.
 */
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions;
using System.Reflection;

namespace ZALBERIO.Models.Factories;

public class StringLocalizerFactory : IStringLocalizerFactory
{
    /// <inheritdoc />
    public IStringLocalizer Create(string dictionaryName, Assembly assembly)
    {
        return new ValleTra.AvaloniaUI.Localization.Internal.StringLocalizer(dictionaryName, assembly);
    }
}
