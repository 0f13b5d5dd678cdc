/*
 * Runs certificate request validators: the required set, one given validator, or the billing-type
 * checks. ValidateRequests checks a master request and its slaves together, and returns the
 * master's errors apart from a dictionary keyed by each slave request.
 */
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Abstractions.Services.Request;

public interface ICertificateRequestValidationService
{
    /// <summary>
    ///     Collection of all registered validators
    /// </summary>
    IReadOnlyList<ICertificateRequestValidator> AllValidators { get; }

    /// <summary>
    ///     Collection of all required validators, for each RA in the software
    /// </summary>
    IReadOnlyList<ICertificateRequestValidator> RequiredValidators { get; }

    IReadOnlyList<RequestValidationError> ValidateRequired(CertificateRequestModel certificateRequest);

    /// <summary>
    /// Runs only the given validator, which may come from the name indexer below or from
    /// AllValidators.
    /// </summary>
    IReadOnlyList<RequestValidationError> Validate(ICertificateRequestValidator validator,
        CertificateRequestModel certificateRequest);

    IReadOnlyList<RequestValidationError> ValidateRequestForBillingType(CertificateRequestModel request);

    (IReadOnlyList<RequestValidationError> masterErrors,
            Dictionary<CertificateRequestModel, IReadOnlyList<RequestValidationError>> slaveErrors) ValidateRequests(
            CertificateRequestModel master, IEnumerable<CertificateRequestModel> slaves);

    IReadOnlyList<RequestValidationError> ValidateSingle(CertificateRequestModel request);

    ICertificateRequestValidator this[string validatorName] { get; }
}
