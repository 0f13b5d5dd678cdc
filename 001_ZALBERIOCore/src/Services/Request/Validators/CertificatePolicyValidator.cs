/*
 * Checks a certificate request against its certification policy. It first makes sure the billing
 * type and policy OID are set, then passes the PKCS#10 with both values to the external validation
 * service and maps the service's errors into request validation errors. Each missing field gives
 * one critical error and the service is not called.
 */
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Core.Mappers.Request;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace ZALBERIO.Core.Services.Request.Validators;

public class CertificatePolicyValidator(ILogger<CertificatePolicyValidator> logger, DorteLorForRaService caForRaService) : ICertificateRequestValidator
{
    private const string NAME = "CertificatePolicyValidator_WithCaForRa";
    private readonly ILogger<CertificatePolicyValidator> _logger = logger;
    private readonly DorteLorForRaService _caForRaService = caForRaService;

    public string Name => NAME;

    public IReadOnlyList<RequestValidationError> Validate(CertificateRequestModel certificateRequest)
    {
        _logger.LogInformation("Validating certificate request by certificate policy");

        // Billing type is checked first, so a request missing both values reports only the billing
        // type error.
        if (!certificateRequest.BillingType.HasValue)
        {
            _logger.LogError("Certificate request does not have billing type set");
            return [RequestValidationError.Critical("BillingType", "Není nastaven typ certifikátu.")];
        }

        if (certificateRequest.CertificationPolicyOid is null)
        {
            _logger.LogError("Could not find certificate policy for request, request key info: {KeyInfo}", certificateRequest.KeyInfo);
            return [RequestValidationError.Critical("CertificationPolicy", "Nepodařilo se uričt certifikační politiku.")];
        }

        // BillingType.Value is safe here because the HasValue check above already returned for the
        // empty case.
        var certificateManagerErrors = _caForRaService.ValidatePkcs10(certificateRequest.Pkcs10, certificateRequest.CertificationPolicyOid, certificateRequest.BillingType.Value);
        _logger.LogInformation("Certificate request validated by certificate policy, found {Errors} errors", certificateManagerErrors.Count);
        return RequestValidationErrorMapper.ToValidationErrors(certificateManagerErrors);
    }
}
