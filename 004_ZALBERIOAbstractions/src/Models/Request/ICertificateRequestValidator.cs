/*
 * A named check over a certificate request that returns a read-only list of validation errors.
 */
using System.Collections.Generic;
using System.Net.Http.Headers;

namespace ZALBERIO.Abstractions.Models.Request;

public interface ICertificateRequestValidator
{
    string Name { get; }
    IReadOnlyList<RequestValidationError> Validate(CertificateRequestModel certificateReuqest);
}
