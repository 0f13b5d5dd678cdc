/*
 * Certificate send options serialized by name; the aliases map onto No, Yes and Zip, with
 * AsZipEncrypted at 3 and Unknown at 4.
 */
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Request;

[JsonConverter(typeof(JsonStringEnumConverter))]
public enum CertSend 
{
    No,
    Yes,
    Zip,
    Dont = No,
    BySms = No,
    Email = Yes,
    AsPlain = Yes,
    Do = Zip,
    Download = Zip,
    AsZip = Zip,
    ZipFileToEmail = Zip,
    AsZipEncrypted = 3,
    Unknown = 4
}
