/*
 * Two-value enum without XML attributes: StreetNo is 0 and StreetNumber is 1.
 */
namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum StreetNameVoiceType
{
    StreetNo,
    StreetNumber
}
