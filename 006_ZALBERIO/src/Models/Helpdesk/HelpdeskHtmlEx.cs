using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;

namespace ZALBERIO.Models.Helpdesk;

/// <summary>
/// Builds the HTML fragments for helpdesk reports. Every cell value is HTML-encoded, so callers
/// pass raw text, not markup.
/// </summary>
internal static class HelpdeskHtmlEx
{
    /// <summary>
    /// Generates a TH element from the specified string. Adds indentation of four blank spaces for each value, if indent is true
    /// </summary>
    /// <param name="builder"></param>
    /// <param name="value"></param>
    /// <param name="indent"></param>
    /// <returns></returns>
    private static StringBuilder Th(
        this StringBuilder builder, 
        string value,
        bool indent = true)
    {
        // Each cell line gets four spaces so that it nests under the row tag, which is indented by
        // two.
        if (indent)
        {
            builder.Append("    ");
        }

        // A null value encodes to nothing and produces an empty element.
        return builder.Append("<th>").Append(HttpUtility.HtmlEncode(value)).Append("</th>").AppendLine();
    }

    /// <summary>
    /// Generates a TD element from the specified string. Adds indentation of four blank spaces for each value, if indent is true
    /// </summary>
    /// <param name="builder"></param>
    /// <param name="value"></param>
    /// <param name="indent"></param>
    /// <returns></returns>
    private static StringBuilder Td(
        this StringBuilder builder, 
        string value,
        bool indent = true)
    {
        if (indent)
        {
            builder.Append("    ");
        }

        return builder.Append("<td>").Append(HttpUtility.HtmlEncode(value)).Append("</td>").AppendLine();
    }


    /// <summary>
    /// SimpleName with false reads the subject's name. The same call with true reads the issuer's
    /// name.
    /// </summary>
    public static string GetSubjectString(this X509Certificate2 cert)
    {
        return cert.GetNameInfo(X509NameType.SimpleName, false);
    }

    public static string GetIssuerSubjectString(this X509Certificate2 cert)
    {
        return cert.GetNameInfo(X509NameType.SimpleName, true);
    }


    /// <summary>
    /// Rows are not checked against the header count. A short or long row is written exactly as
    /// given.
    /// </summary>
    public static StringBuilder AppendHtmlTable(
        this StringBuilder sb, 
        IEnumerable<string> headers,
        IEnumerable<string[]> rows)
    {
        sb
            .AppendLine("<table width=\"100%\">")
            .AppendLine("  <tr>");

        foreach (var head in headers)
        {
            sb.Th(head);
        }

        sb.AppendLine("  </tr>");

        foreach (var row in rows)
        {
            sb.AppendLine("  <tr>");

            foreach (var cell in row)
            {
                sb.Td(cell);
            }

            sb.AppendLine("  </tr>");
        }

        sb.AppendLine("</table>");
        return sb;
    }
}
