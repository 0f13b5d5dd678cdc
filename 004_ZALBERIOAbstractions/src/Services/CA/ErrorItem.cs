/*
 * Pairs a name with an error message, compared by value.
 */
namespace ZALBERIO.Abstractions.Services.CA;

public record ErrorItem(string Name, string ErrorMessage);
