/*
 * The same four PSP roles as the TALNEVO enum, with XML names equal to the member names and values
 * 0 to 3.
 */
namespace ZALBERIO.Abstractions.Models.Request.V12;

public enum RoleOfPSP
{
    [System.Xml.Serialization.XmlEnum(Name = "PSP_AS")]
    PSP_AS,
    [System.Xml.Serialization.XmlEnum(Name = "PSP_PI")]
    PSP_PI,
    [System.Xml.Serialization.XmlEnum(Name = "PSP_AI")]
    PSP_AI,
    [System.Xml.Serialization.XmlEnum(Name = "PSP_IC")]
    PSP_IC
}
