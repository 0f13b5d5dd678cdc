/*
 * Carries one certificate request: the PKCS#10 string, CA request info, billing type, key
 * description, and optional policy, validity and QSCD settings. Callers create it with the
 * constructor plus an object initializer, which must set the required RequestInfo and KeyInfo.
 * PrivateKeyInfo describes the key through its Rsa and Ecc factories. The debugger view condenses
 * the model into one line.
 */
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace ZALBERIO.Abstractions.Models.Request
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public record CertificateRequestModel
    {
        /// <summary>
        /// QscdUsageSpecification starts as Auto here. An initializer can still override it,
        /// because init-only setters run after the constructor.
        /// </summary>
        public CertificateRequestModel(string pkcs10, CertificateBillingType? billingType)
        {
            Pkcs10 = pkcs10;
            BillingType = billingType;
            QscdUsageSpecification = QscdSpecification.Auto;
        }

        public int Id { get; init; }

        public string Pkcs10 { get; init; }

        public required CaRequestInfo RequestInfo { get; init; }

        public CertificateBillingType? BillingType { get; init; }

        public required PrivateKeyInfo KeyInfo { get; init; }

        public string? CertificationPolicyOid { get; init; }

        public int? Validity { get; init; }

        public QscdSpecification QscdUsageSpecification { get; init; }

        public string? QscdDeviceId { get; init; }

        public bool QscdAutoSpecified { get; init; }

        /// <summary>
        /// Builds a one-line summary. For example, CaRequestId "42" with a 2048-bit RSA key gives
        /// "CaRequestId: 42, " followed by the billing string and ", RSA 2048". An empty id leaves
        /// out the first part.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (RequestInfo.CaRequestId.IsNullOrEmpty().Not())
            {
                stringBuilder.Append("CaRequestId: ").Append(RequestInfo.CaRequestId).Append(", ");
            }
            // A null BillingType prints "<NoBillingType>". A null KeyInfo prints "NoKeyInfo"
            // followed by an empty length. Any key type other than RSA is labelled ECC.
            stringBuilder.Append(BillingType == null ? "<NoBillingType>" : BillingType.ToBillingTypeString()).Append(", ")
                .Append(KeyInfo?.IsRsa is { } isRsa ? isRsa ? "RSA" : "ECC" : "NoKeyInfo").Append(' ')
                .Append(KeyInfo?.Length);
            return stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Length holds the RSA key size or the curve length. AlgorithmOid holds either the fixed RSA
    /// OID or the curve OID, depending on which factory built the record.
    /// </summary>
    public record PrivateKeyInfo(int Length, string AlgorithmOid, string RequestSignatureAlgorithm, KeyType Type)
    {
        private const string RSA_ENCRYPTION_OID = "1.2.840.113549.1.1.1";

        public bool IsRsa => Type == KeyType.RSA;

        public bool IsEcc => Type == KeyType.ECDSA;

        /// <summary>
        /// Always pairs the given length with RSA_ENCRYPTION_OID and KeyType.RSA.
        /// </summary>
        public static PrivateKeyInfo Rsa(int length, string signatureAlgorithm)
        {
            return new PrivateKeyInfo(length, RSA_ENCRYPTION_OID, signatureAlgorithm, KeyType.RSA);
        }

        public static PrivateKeyInfo Ecc(int curveLength, string curveOid, string signatureAlgorithm)
        {
            return new PrivateKeyInfo(curveLength, curveOid, signatureAlgorithm, KeyType.ECDSA);
        }
    }
}
