/*
 * Builds an IStringLocalizer for a named dictionary inside a given assembly.
 */
using System.Reflection;
using ValleTra.Abstractions.Localization;

namespace ZALBERIO.Abstractions;
public interface IStringLocalizerFactory
{
    IStringLocalizer Create(string dictionaryName, Assembly assembly);
}
