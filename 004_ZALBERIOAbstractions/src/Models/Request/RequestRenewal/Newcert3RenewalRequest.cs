    /*
     * JSON shape of a renewal request. It has one required master certificate and any number of
     * slave certificates. Each certificate carries a PKCS#10 string, the serial number of the
     * certificate it replaces and a CA type. The request adds an id and an optional challenge
     * password and card number. Every required member must be set when the object is created.
     */
    using System;
    using System.Security.Cryptography;
    using System.Text.Json.Serialization;
    using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.Abstractions.Models.Request.RequestRenewal
{

    public class Newcert3RenewalRequest
    {
        public class Certificate
        {
            [JsonPropertyName("pkcs10")]
            public required string Pkcs10 { get; init; }

            [JsonPropertyName("previousCertSn")]
            public required string PreviousCertSn { get; init; }

            [JsonPropertyName("caType")]
            public required int CaType { get; init; }

            /// <summary>
            /// JsonIgnore keeps BillingType out of JSON in both directions. Unlike the init-only
            /// members, its public setter lets it be filled in after deserialization.
            /// </summary>
            [JsonIgnore]
            public string? BillingType { get; set; }

            /// <summary>
            /// Only CaType 1 counts; for example, a CaType of 0 or 2 yields false.
            /// </summary>
            public bool IsQc => CaType == 1;
        }

        [JsonPropertyName("$Id")]
        public Guid Id { get; init; }

        [JsonPropertyName("master")]
        public required Certificate Master { get; init; }

        [JsonPropertyName("challengePassword")]
        public string? ChallengePassword { get; init; }

        [JsonPropertyName("cardNumber")]
        public string? CardNumber { get; init; }

        /// <summary>
        /// Starts as an empty array, so Slaves can be iterated when the JSON has no slaves key.
        /// </summary>
        [JsonPropertyName("slaves")]
        public Certificate[] Slaves { get; init; } = Array.Empty<Certificate>();

        public const string NEW_CERT_REQUEST_TYPE_ID = "4D39CB00-8CD8-4E7A-8534-6C5FF52B2C6E";
    }
}
