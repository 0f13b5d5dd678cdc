/*
 * Checks that a request's PKCS#10 text is a PEM certification request that BouncyCastle can read
 * and whose signature verifies. Each failure gives one critical error under the Pkcs10 field with
 * a message key. A null request or blank Pkcs10 throws instead of returning an error.
 */
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Org.BouncyCastle.OpenSsl;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZALBERIO.Core.Services.Request.Validators;

public class BasicPkcs10Validator(ILogger<BasicPkcs10Validator> logger) : ICertificateRequestValidator
{
    private readonly ILogger<BasicPkcs10Validator> _logger = logger;

    public string Name { get; } = nameof(BasicPkcs10Validator);
    public bool IsGeneric { get; } = true;

    public IReadOnlyList<RequestValidationError> Validate(CertificateRequestModel request)
    {
        ThrowHelper.EnsureNotNull(request, nameof(request));
        ThrowHelper.ThrowIfStringIsNullOrWhitespace(request.Pkcs10, $"{nameof(request)}.{nameof(request.Pkcs10)}");

        try
        {
            using (var sr = new StringReader(request.Pkcs10))
            {
                // Any PEM object of another type, or no object at all, counts as an invalid
                // format.
                if (new PemReader(sr).ReadObject() is not Org.BouncyCastle.Pkcs.Pkcs10CertificationRequest result)
                {
                    return [RequestValidationError.Critical(nameof(request.Pkcs10), "BasicPkcs10Validator_Error_InvalidFormat")];
                }

                // Verify checks the request's signature against the public key inside the same
                // request.
                if (!result.Verify())
                {
                    return [RequestValidationError.Critical(nameof(request.Pkcs10), "BasicPkcs10Validator_Error_InvalidSignature")];
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while verifying PKCS10");
            // Parse or verify exceptions are logged and turned into a generic error, so Validate
            // does not throw for malformed PEM.
            return [RequestValidationError.Critical(nameof(request.Pkcs10), "BasicPkcs10Validator_Error_Generic")];
        }

        return RequestValidationError.Ok;
    }
}
