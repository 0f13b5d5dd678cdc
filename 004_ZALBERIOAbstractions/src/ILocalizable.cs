/*
 * Exposes resource keys and the resource location a localizable element needs.
 */
namespace ZALBERIO.Abstractions;

public interface ILocalizable
{
    string UiActionResxKey { get; }
    string ResxAssemblyName { get; }
    string ResxDictionaryName { get; }
    string UiDescriptionResxKey { get; }
}
