/*
 * Parses PKCS#10 certificate requests from PEM text or DER bytes into a full model or a property
 * set. It can also render either input as an ASN.1 format string.
 */
using ZALBERIO.Abstractions.Models.Request.Pkcs10;
using ZALBERIO.Abstractions.Models;

namespace ZALBERIO.Core.Services.Request.Parsers;

public interface IPKCS10Parser
{
    PKCS10Model ParsePEM(string data);

    PKCS10Model ParseDER(byte[] data);

    string GetAsn1FormatString(string pkcs10, string headerType = "CERTIFICATE REQUEST");

    string GetAsn1FormatString(byte[] der);

    Pkcs10Properties GetPropertiesPEM(string data);

    Pkcs10Properties GetPropertiesDER(byte[] data);
}
