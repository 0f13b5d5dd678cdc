// Stand-in for the RAConnection CA client: the XML message a request travels in.
using System.Xml.Serialization;

namespace RAConnection.Abstraction.Models;

/// <summary>A request: header (what is asked) and body (its data).</summary>
public class Request<THeader, TBody>
{
    public THeader? Header { get; set; }
    public TBody? Body { get; set; }
    public string? ProductName { get; set; }
    public string? ProductVersion { get; set; }
}

/// <summary>The root element around a serialized request.</summary>
[XmlRoot("Message")]
public class RequestRoot<T>
{
    public T? Request { get; set; }
}
