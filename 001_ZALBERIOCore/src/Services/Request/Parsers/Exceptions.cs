/*
 * Exception types raised when request parsing fails; InvalidXmlRequestException also keeps the XML
 * text it rejected.
 */
using System;

namespace ZALBERIO.Core.Services.Request.Parsers;

public class MissingContentInPkcs10Exception(string message) : Exception(message)
{
}

public class InvalidXmlRequestException : Exception
{
    /// <summary>
    /// The rejected XML as it was passed in, kept so a handler can log or inspect it.
    /// </summary>
    public string XmlData { get; }

    public InvalidXmlRequestException(string xmlData)
        : base()
    {
        XmlData = xmlData;
    }

    public InvalidXmlRequestException(string message, string xmlData)
        : base(message)
    {
        XmlData = xmlData;
    }

    public InvalidXmlRequestException(string message, string xmlData, Exception innerException)
        : base(message, innerException)
    {
        XmlData = xmlData;
    }
}

public class Asn1DeserializationException(string message) : Exception(message)
{
}
