using Riok.Mapperly.Abstractions;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;

namespace ZALBERIO.Core.Mappers.Request;

[Mapper]
public static partial class RequestValidationErrorMapper
{
    /// <summary>
    /// Builds a non-critical error and marks ErrorMessage as a resource key to look up,
    /// not text to show as is.
    /// </summary>
    public static RequestValidationError ToValidationErorr(this ErrorItem errorItem)
        => new RequestValidationError(errorItem.Name, errorItem.ErrorMessage, isCritical: false)
        {
            ErrorMessageIsResxKey = true
        };

    public static partial IReadOnlyList<RequestValidationError> ToValidationErrors(
        this IReadOnlyCollection<ErrorItem> errorItems);
}
