/*
 * Reads PKCS#10 certificate requests from PEM or DER and pulls out the common name, the business
 * category, the subject, the SANs, the key usage and the EKUs. PEM input is first turned into DER
 * by PemToDer. The DER is then deserialized into an fASN1 tag tree. Subject and EKU data are
 * reached by walking fixed child-index paths with GetInsideTag, following the PKCS#10 layout
 * (CertificationRequestInfo, then subject or attributes). SAN and key usage come from the
 * library's extension helpers. GetAsn1FormatString returns a text dump of the same tree for
 * inspection.
 */
using fASN1.NET;
using fASN1.NET.ContentParsing;
using fASN1.NET.Oid;
using fASN1.NET.Tags.San;
using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Models.Request.Pkcs10;

using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;

using C = fASN1.NET.Tags;

namespace ZALBERIO.Core.Services.Request.Parsers;

public class PKCS10Parser : IPKCS10Parser
{
    private readonly ILogger<PKCS10Parser> _logger;
    /// <summary>
    /// Attribute type OID looked up in the subject to fill BusinessCategory.
    /// </summary>
    private const string BUSINESS_CATEGORY_OID = "2.5.4.15";
    private const string HEADER_TYPE_CERTIFICATE_REQUEST = "CERTIFICATE REQUEST";

    public PKCS10Parser(ILogger<PKCS10Parser> logger)
    {
        _logger = logger;
    }

    /// <inheritdoc/>
    public PKCS10Model ParsePEM(string data)
        => ParseDER(PemToDer(data, HEADER_TYPE_CERTIFICATE_REQUEST));

    /// <inheritdoc/>
    public PKCS10Model ParseDER(byte[] data)
    {
        using (MemoryStream ms = new(data))
        {
            var parsedData = Asn1Serializer.Deserialize(ms);

            PKCS10Model output = new();
            // A failed TryDeserialize raises Asn1DeserializationException carrying the library's
            // error message.
            if (!Asn1Serializer.TryDeserialize(data, out var tag, out var errorMsg))
            {
                throw new Asn1DeserializationException(errorMsg);
            }

            if (parsedData.TryGetCertificateRequestSubjectItem(SubjectItemKind.CommonName, out var commonNames))
            {
                // When the subject holds several common names, only the first is used.
                output.CommonName = commonNames[0];
            }

            if (parsedData.TryGetCertificateRequestSubjectItem(BUSINESS_CATEGORY_OID, out var businessCategories))
            {
                // Spaces are removed from the value, e.g. "Private Organization" becomes
                // "PrivateOrganization".
                output.BusinessCategory = businessCategories[0].Replace(" ", "");
            }

            return output;
        }
    }

    /// <inheritdoc/>
    public string GetAsn1FormatString(string pkcs10, string headerType = HEADER_TYPE_CERTIFICATE_REQUEST)
    {
        var data = PemToDer(pkcs10, headerType);
        return GetAsn1FormatString(data);
    }

    /// <inheritdoc/>
    public string GetAsn1FormatString(byte[] der)
    {
        using (MemoryStream ms = new(der))
        {
            var parsedData = Asn1Serializer.Deserialize(ms);
            return Asn1Serializer.TagToString(parsedData);
        }
    }

    /// <inheritdoc/>
    public Pkcs10Properties GetPropertiesPEM(string data)
        => GetPropertiesDER(PemToDer(data, HEADER_TYPE_CERTIFICATE_REQUEST));

    /// <inheritdoc/>
    public Pkcs10Properties GetPropertiesDER(byte[] data)
    {
        _logger.LogInformation("Parsing pkcs10 for Pkcs10Properties object");

        using (MemoryStream ms = new(data))
        {
            var tag = Asn1Serializer.Deserialize(ms);
            // Each getter walks the same tag tree on its own; a missing key usage throws from
            // GetKeyUsage, while a missing SAN or EKU gives an empty list.
            Pkcs10Properties properties = new()
            {
                SubjectName = GetSubjectName(tag),
                SubjectAlternativeName = GetSAN(tag),
                KeyUsage = GetKeyUsage(tag),
                ExtendedKeyUsage = GetExtendKeyUsage(tag),
            };
            _logger.LogInformation("Parsed pkcs10 for Pkcs10Properties object");
            _logger.LogDebugJson<Pkcs10Properties>("Pkcs10Properties: {Properties}", properties);

            return properties;
        }
    }

    /// <summary>
    /// Follows lastIndexes as a path of child positions from tag, e.g. (0, 1) takes the first child
    /// and then that child's second child. A position past the end stops the walk and calls
    /// ThrowMissingContentInAsn1 with the path and the failing step j.
    /// </summary>
    private fASN1.NET.Tags.ITag GetInsideTag(fASN1.NET.Tags.ITag tag, params int[] lastIndexes)
    {
        _logger.LogTrace("Searching for tag");
        for (int j = 0; j < lastIndexes.Length; j++)
        {
            int i = lastIndexes[j];
            // An index i needs at least i + 1 children, e.g. index 3 fails when only three
            // children exist.
            if (tag.Children.Count < i + 1)
            {
                _logger.LogError("Error while searching tag:");
                _logger.LogError(fASN1.NET.Asn1Serializer.TagToString(tag));

                ZALBERIO.Guard.ThrowHelper.ThrowMissingContentInAsn1(lastIndexes, j);
            }
            tag = tag[i];
        }
        return tag;
    }

    private System.Collections.Generic.List<SubjectItem> GetSubjectName(C.ITag tag)
    {
        _logger.LogTrace("Getting SubjectName");
        // Path 0, 1 is CertificationRequestInfo and then its second element, the subject Name, a
        // sequence of relative distinguished names.
        var sequence = GetInsideTag(tag, 0, 1);

        System.Collections.Generic.List<SubjectItem> value = new(sequence.Children.Count);
        foreach (var item in sequence.Children)
        {
            _logger.LogTrace("SubjectName: {TagName}", item.TagName);

            // In each name entry, path 0, 0 is the attribute type OID and path 0, 1 is its value
            // inside the first attribute of that entry.
            var oid = OID.GetOrCreate(GetInsideTag(item, 0, 0).Content);
            var oidValue = ContentToString(GetInsideTag(item, 0, 1));
            value.Add(new(oid.Value, oidValue));
        }
        return value;
    }

    private System.Collections.Generic.List<SANItem> GetSAN(fASN1.NET.Tags.ITag tag)
    {
        _logger.LogTrace("Getting SAN");
        // A request without a SAN extension gives an empty list, not null.
        if (tag.TryGetSubjectAlternativeName(out var sanItems))
        {
            System.Collections.Generic.List<SANItem> value = new(sanItems.Count);
            foreach (var sanItem in sanItems)
            {
                string sanType = sanItem.Kind.ToString();
                // Stays null for kinds with no string form here (X400Address, DirectoryName,
                // EdiPartyName), for unknown kinds, and when the cast fails; the item is still
                // added with a null value.
                string sanValue = null;

                try
                {
                    _logger.LogDebug("Trying to cast SAN type: {Kind}", sanType);
                    switch (sanItem.Kind)
                    {
                        case SanItemKind.OtherName:
                            sanValue = (sanItem as Rfc822Name)?.Content;
                            break;
                        case SanItemKind.Rfc822Name:
                            sanValue = (sanItem as Rfc822Name)?.Content;
                            break;
                        case SanItemKind.DnsName:
                            sanValue = (sanItem as DnsName)?.Content;
                            break;
                        case SanItemKind.X400Address:
                            sanValue = null;
                            break;
                        case SanItemKind.DirectoryName:
                            sanValue = null;
                            break;
                        case SanItemKind.EdiPartyName:
                            sanValue = null;
                            break;
                        case SanItemKind.UniformResourceIdentifier:
                            sanValue = (sanItem as UniformResourceIdentifier)?.Content;
                            break;
                        case SanItemKind.IPAddress:
                            sanValue = (sanItem as IPAddress)?.Content;
                            break;
                        case SanItemKind.RegisteredID:
                            sanValue = (sanItem as RegisteredID)?.Content.Value;
                            break;
                        default:
                            _logger.LogWarning("Unknown SAN type: {Kind}", sanType);
                            break;
                    }
                    _logger.LogTrace("Casted value is: {SanValue}", sanValue);
                }
                catch (Exception ex)
                {
                    // A cast failure is logged and does not stop the loop, so the remaining SAN
                    // items are still read.
                    _logger.LogError(ex, "Error while casting SAN type: {Kind}", sanType);
                }

                if (sanValue == null)
                {
                    _logger.LogWarning("Value for SAN type {Kind} is null", sanType);
                }

                value.Add(new SANItem(sanType, sanValue));
            }
            return value;
        }
        else
        {
            _logger.LogTrace("SAN is empty");
            return [];
        }
    }

    private fASN1.NET.KeyUsage GetKeyUsage(fASN1.NET.Tags.ITag tag)
    {
        _logger.LogTrace("Getting KeyUsage");
        
        // A request without a key usage extension cannot be turned into properties, so this throws
        // instead of returning a default.
        if (tag.TryGetKeyUsage(out var result))
        {
            return result;
        }
        else
        {
            ZALBERIO.Guard.ThrowHelper.ThrowNotSupported("Missing KeyUsage");
            return default;
        }
    }

    private System.Collections.Generic.List<OID> GetExtendKeyUsage(fASN1.NET.Tags.ITag tag)
    {
        _logger.LogTrace("Getting EKU");
        // Path 0, 3, 0, 1, 0 leads from CertificationRequestInfo to its attributes, the first
        // attribute, that attribute's value set, and the first value, which is the extension list.
        var attrValues = GetInsideTag(tag, 0, 3, 0, 1, 0);

        // Null means no EKU extension with content was found, and then an empty list is returned.
        var ekus = FindEkuTag(attrValues);
        if (ekus == null)
        {
            _logger.LogWarning("Returning empty EKU");
            return [];
        }

        _logger.LogTrace("Found {ekuCount} EKU records", ekus.Children.Count);
        System.Collections.Generic.List<OID> output = new(ekus.Children.Count);
        foreach (var eku in ekus.Children)
        {
            // Each child of the EKU sequence holds one key purpose OID; GetOrCreate turns its
            // content into an OID object.
            var ekuOid = OID.GetOrCreate(eku.Content);
            _logger.LogTrace("Found EKU OID: {EkuOid}", $"\"{ekuOid.Value}\"" + (string.IsNullOrEmpty(ekuOid.FriendlyName) ? "" : $" ({ekuOid.FriendlyName})"));

            output.Add(ekuOid);
        }

        return output;
    }

    private fASN1.NET.Tags.ITag FindEkuTag(fASN1.NET.Tags.ITag attrValues)
    {
        _logger.LogTrace("Finding EKU tag");
        foreach (var extension in attrValues.Children)
        {
            // An extension needs at least an OID and a value, so shorter entries are skipped.
            if (extension.Children.Count < 2)
            {
                continue;
            }

            string oid = OID.GetOrCreate(extension[0].Content).Value;
            // 2.5.29.37 je kód pro EKU v CSR
            if (oid.Equals("2.5.29.37"))
            {
                // The value is taken from the last child, so it is found whether or not the
                // optional critical flag sits between the OID and the value, e.g. index 2 for
                // [OID, critical, value].
                var extnValue = extension[extension.Children.Count - 1];
                if (extnValue.Children.Count < 1)
                {
                    _logger.LogWarning("Found EKU tag has no value");
                }
                else
                {
                    // The first EKU extension that has content is returned; one found empty is
                    // logged and the search goes on.
                    return extnValue[0];
                }
            }
        }

        _logger.LogWarning("EKU tag with value was not found");
        return null;
    }

    /// <summary>
    /// Strips the BEGIN and END lines for headerType when they are present and decodes the base64
    /// between them; input with no header or footer is decoded as it is. Other header types build
    /// their markers the same way, e.g. "CERTIFICATE" gives "-----BEGIN CERTIFICATE-----".
    /// </summary>
    private static byte[] PemToDer(string data, string headerType = HEADER_TYPE_CERTIFICATE_REQUEST)
    {
        var normalized = data.AsSpan();

        // Look for the PEM header to determine headerType-specific header and footer, unless the entire input is plain base64
        var header = headerType == HEADER_TYPE_CERTIFICATE_REQUEST
            ? "-----BEGIN CERTIFICATE REQUEST-----".AsSpan()
            : ("-----BEGIN " + headerType + "-----").AsSpan();
        var footer = headerType == HEADER_TYPE_CERTIFICATE_REQUEST
            ? "-----END CERTIFICATE REQUEST-----".AsSpan()
            : ("-----END " + headerType + "-----").AsSpan();

        var headerIndex = normalized.IndexOf(header);
        if (headerIndex >= 0)
        {
            // Everything up to and including the header is dropped, so text before the PEM block
            // is ignored.
            normalized = normalized.Slice(headerIndex + header.Length);
        }

        // and also trim off footers
        var footerIndex = normalized.IndexOf(footer);
        if (footerIndex >= 0)
        {
            normalized = normalized.Slice(0, footerIndex);
        }

        // Compute output size (6 bits per base64 char), fast path for small inputs
        var outLen = (normalized.Length * 3) / 4;
        const int stackLimit = 1024;

        if (outLen <= stackLimit)
        {
            Span<byte> buffer = stackalloc byte[outLen];
            ReadOnlySpan<char> normalizedRO = normalized;
            if (Convert.TryFromBase64Chars(normalizedRO, buffer, out int decodedLength))
            {
                // Only the decodedLength bytes actually written are copied out, since the buffer
                // may be larger than the decoded data.
                return buffer.Slice(0, decodedLength).ToArray();
            }
        }

        // Fallback to managed copy + FromBase64String(string) for large inputs or whitespace handling
        var managed = normalized.ToString();
        return Convert.FromBase64String(managed);
    }

    private static string ContentToString(fASN1.NET.Tags.ITag tag)
    {
        // Non-universal tags, such as context-specific ones, are read as octet strings.
        if (!tag.IsUniversal)
        {
            return OctetStringParsingStrategy.Default.Parse(tag.Content);
        }
        // Only the low five bits of the tag number pick the string strategy, e.g. 44 (0b101100)
        // selects 12.
        var strategy = StrategyLocator.Default.GetStrategy(tag.TagNumber & 0b11111);
        return strategy.Parse(tag.Content);
    }
}
