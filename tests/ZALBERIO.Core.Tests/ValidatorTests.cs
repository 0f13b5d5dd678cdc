/*
 * Runs the core host's required-validator chain, configured with three validators, against
 * certificate requests. A well-formed request must give no errors. A request with a broken
 * signature, no policy and zero validity must give one critical error from each validator, in the
 * order they are configured.
 */
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Request;

namespace ZALBERIO.Core.Tests;

public class ValidatorTests
{
    /// <summary>
    /// The indexes 0 to 2 bind as an ordered list, and the ItemName sequence asserted below follows
    /// that order.
    /// </summary>
    private static CoreHost Host() => new(new()
    {
        ["Validators:RequiredForAllCerts:0"] = "BasicPkcs10Validator",
        ["Validators:RequiredForAllCerts:1"] = "CertificatePolicyValidator_WithCaForRa",
        ["Validators:RequiredForAllCerts:2"] = "ValidityValueValidator",
    });

    private static CertificateRequestModel Request(string pkcs10, string? policy, int? validity) => new(pkcs10, CertificateBillingType.S_PE)
    {
        KeyInfo = PrivateKeyInfo.Rsa(2048, "1.2.840.113549.1.1.11"),
        RequestInfo = new UnsentCaRequest(),
        CertificationPolicyOid = policy,
        Validity = validity
    };

    [Fact]
    public void Request_with_a_good_signature_policy_and_validity_passes()
    {
        using var host = Host();

        var errors = host.Get<ICertificateRequestValidationService>().ValidateRequired(Request(Csr.Pem(), "1.3.6.1.4.1.32473.2.1", 365));

        Assert.Empty(errors);
    }

    [Fact]
    public void Each_validator_reports_its_fault()
    {
        using var host = Host();

        // The broken signature is aimed at the PKCS#10 validator, the null policy at the policy
        // validator and the validity of 0 at the validity validator.
        var errors = host.Get<ICertificateRequestValidationService>().ValidateRequired(Request(Csr.WithBrokenSignature(Csr.Pem()), null, 0));

        Assert.Equal(["Pkcs10", "CertificationPolicy", "Validity"], errors.Select(x => x.ItemName));
        Assert.Equal("BasicPkcs10Validator_Error_InvalidSignature", errors[0].ErrorMessage);
        Assert.All(errors, x => Assert.True(x.IsCritical));
    }
}
