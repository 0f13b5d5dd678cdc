/*
 * Parses one input string into a single SolveTo object.
 */
using ZALBERIO.Abstractions.Models.Request.V12;

namespace ZALBERIO.Core.Services.Request.Parsers;

public interface IXmlRequestParser
{
    SolveTo Parse(string data);
}
