/*
 * Builds web addresses from configured base URLs and opens them with the operating system's
 * default handler. Both Open methods read their base URL from UrlOptions on each call, log the
 * parameters and pass the finished link to OpenWebLink.
 */
using System.Diagnostics;
using System.Text;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Configuration;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core;

public class WebLinkHelper : IWebLinkHelper
{
    private readonly ILogger<WebLinkHelper> _logger;
    private readonly IOptionsMonitor<UrlOptions> _urlOptions;

    public WebLinkHelper(ILogger<WebLinkHelper> logger, IOptionsMonitor<UrlOptions> urlOptions)
    {
        _logger = logger;
        _urlOptions = urlOptions;
    }

    public void OpenBicaStatistics(string raCode, int month, int year)
    {
        string url = _urlOptions.CurrentValue.Statistics;
        _logger.LogInformation("Opening BICA statistics: \nurl:{url}\nraCode={raCode}\nmonth={month}\nyear={year}",
            url, raCode, month, year);

        // The month is zero-padded to two digits and appended directly after the year digits:
        // month 3 becomes "03", and month 11 stays "11".
        string link = new StringBuilder()
            .Append(url)
            .Append("?page=IssuedCertStatsRa")
            .Append("&hideMenu=1")
            .Append("&search=true")
            .Append("&raCode=").Append(raCode)
            .Append("&issuedPeriod=").Append(year).Append(month <= 9 ? "0" : "").Append(month)
            .ToString();

        OpenWebLink(link);
    }

    public void OpenRaInfo(RaInfoPageType page, string id)
    {
        var url = _urlOptions.CurrentValue.RAInfo;
        _logger.LogInformation("Opening RA Info: \nurl:{url}\npage:{page}\nid={id}",
            url, page, id);
        OpenWebLink($"{url}?page={page}&id={id}");
    }

    public void OpenWebLink(string url)
    {
        try
        {
            // UseShellExecute set to true lets the shell open the URL with its default registered
            // application instead of trying to run it as an executable.
            Process.Start(new ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            // The failure is logged with the URL, then handed to ThrowHelper together with the
            // original exception.
            _logger.LogError(ex, "Could not open URL {Url}", url);
            Guard.ThrowHelper.ThrowWebLinkOpenedError(url, ex);
        }
    }
}
