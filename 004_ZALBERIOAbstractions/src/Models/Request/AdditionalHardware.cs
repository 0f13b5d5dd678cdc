/*
 * Immutable record of a named hardware item whose Id is 0 when omitted.
 */
namespace ZALBERIO.Abstractions.Models.Request;

public record AdditionalHardware(string Name, string HardwareNumber, int Id = 0);
