// Stand-in for the RAConnection CA client: builders of the request header and the request message.
using RAConnection.Abstraction.Models;

namespace RAConnection.Common.Builders;

public class HeaderBuilder
{
    private readonly HeaderObject _header = new();

    public HeaderBuilder SetClient(string client) { _header.Client = client; return this; }
    public HeaderBuilder SetSubtype(HeaderObject.CASubTypes subType) { _header.SubType = subType.ToString().ToLowerInvariant(); return this; }
    public HeaderBuilder SetType(string version, string type) { _header.Version = version; _header.Type = type; return this; }
    public HeaderBuilder SetAnswerFormat(string answerFormat) { _header.AnswerFormat = answerFormat; return this; }
    public HeaderObject Build() => _header;
}

public class RequestBuilder<THeader, TBody>
{
    private readonly Request<THeader, TBody> _request = new();

    public RequestBuilder<THeader, TBody> SetHeader(THeader header) { _request.Header = header; return this; }
    public RequestBuilder<THeader, TBody> SetBody(TBody body) { _request.Body = body; return this; }
    public RequestBuilder<THeader, TBody> SetProductName(string name) { _request.ProductName = name; return this; }
    public RequestBuilder<THeader, TBody> SetProductVersion(string version) { _request.ProductVersion = version; return this; }
    public Request<THeader, TBody> Build() => _request;
}
