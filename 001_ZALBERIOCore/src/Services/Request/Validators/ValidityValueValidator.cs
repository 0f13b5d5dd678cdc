/*
 * Rejects requests whose Validity is missing or zero with one critical error; any other value
 * passes.
 */
using ZALBERIO.Abstractions.Models.Request;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace ZALBERIO.Core.Services.Request.Validators;

public class ValidityValueValidator(ILogger<ValidityValueValidator> logger) : ICertificateRequestValidator
{
    private readonly ILogger<ValidityValueValidator> _logger = logger;

    public string Name { get; } = nameof(ValidityValueValidator);
    public bool IsGeneric { get; } = true;

    public IReadOnlyList<RequestValidationError> Validate(CertificateRequestModel request)
    {
        // The pattern matches both null and 0, so negative values still pass.
        if (request.Validity is null or 0)
        {
            _logger.LogError("Certificate request has no validity set, setting it to 365");
            return [RequestValidationError.Critical(nameof(request.Validity), "Validity is not set")];
        }
        return RequestValidationError.Ok;
    }
}
