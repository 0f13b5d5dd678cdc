/*
 * Parses one input string into a list of TALNEVORequest objects.
 */
using ZALBERIO.Abstractions.Models.Request.TALNEVO;
using System.Collections.Generic;

namespace ZALBERIO.Core.Services.Request.Parsers;

public interface IPlainRequestParser
{
    List<TALNEVORequest> Parse(string data);
}
