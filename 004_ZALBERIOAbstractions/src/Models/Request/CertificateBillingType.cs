/*
 * Billing types serialized by name; the first block runs without gaps from 0 to 26 (Company).
 */
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Request;

[JsonConverter(typeof(JsonStringEnumConverter))]
public enum CertificateBillingType
{
    Q_ES_CZ,
    Q_ES_SK,
    Q_ES__PSD2_CZ,
    Q_ES__RS_CZ,
    Q_MA_SK,
    Q_MA__RS_SK,
    Q_PE_CZ,
    Q_PE_SK,
    Q_PE__RS_CZ,
    Q_PE__RS_SK,
    Q_SS_CZ,
    Q_TW_CZ,
    Q_TW_SK,
    Q_WEBL_CZ,
    Q_WEBL__PSD2_CZ,
    QS_SE_CZ,
    QPE_CZ_Unknown,
    QPE_SK_Unknown,
    QTW_CZ_Annually,
    QualifiedSignature,
    QualifiedAuthentication,
    Normal,
    Renewal,
    Staff,
    NonCompliant,
    Person,
    Company,
    /// <summary>
    /// The S_ members restart at 100 and count up to S_TW at 109.
    /// </summary>
    S_AN = 100,
    S_EID,
    S_ES,
    S_HH,
    S_PE,
    S_SE,
    S_SS,
    S_SSL_DV,
    S_SSL_SV,
    S_TW,
    /// <summary>
    /// U_OCSP restarts at 110, so the members after it continue from 111 to 116.
    /// </summary>
    U_OCSP = 110,
    U_TSA,
    PE_Unknown,
    TW_Unknown,
    Twin,
    TwinRenewal,
    NonCompliantTwin
}
