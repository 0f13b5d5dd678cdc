using ZALBERIO.Abstractions.Models.Request.V12;
using ZALBERIO.Core.Services.Request.Parsers;

namespace ZALBERIO.Core.Services.Request;

/// <summary>
/// A null result from FromXmlString becomes an ArgumentException, so callers never receive null.
/// </summary>
public class XmlRequestParser : IXmlRequestParser
{
    /// <summary>
    /// Parses XML request string to <see cref="SolveTo"/> instance.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentException"></exception>
    public SolveTo Parse(string data) =>
        data.FromXmlString<SolveTo>()
        ?? throw new ArgumentException("Provided data is not valid Northwind XML request!", nameof(data));
}
