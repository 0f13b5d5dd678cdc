/*
 * Opens web pages: a raw URL, an RA info page, or monthly statistics.
 */
namespace ZALBERIO.Abstractions;
public interface IWebLinkHelper
{
    void OpenWebLink(string url);
    void OpenRaInfo(RaInfoPageType page, string id);
    void OpenBicaStatistics(string raCode, int month, int year);
}

public enum RaInfoPageType
{
    Guidelines
}
