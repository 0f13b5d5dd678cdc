/*
 * Copies the signer and RA code from the session and options into a connector, and maps the UI
 * language to an answer language.
 */
using ValleTra.Abstractions.Localization;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Guard;
using RAConnection;
using RAConnection.Abstraction;
using RAConnection.Common;
using System.Security.Cryptography.X509Certificates;


namespace ZALBERIO.Abstractions.Services.CA;

public static class ConnectorExtensions
{
    public static void SetAuthenticatedData(this IConnector con, AuthenticationState session, RaOptions raOptions)
    {
        // Without authentication both values are cleared, so nothing from an earlier session
        // remains.
        if (!session.IsAuthenticated)
        {
            con.OperatorSigner = null;
            con.RaCode = null;
            return;
        }

        // The commercial certificate is cast to X509Certificate2 for the signer.
        con.OperatorSigner = new DefaultOperatorSigner((X509Certificate2) session.CertificatePair.CommercialCertificate);
        // Through Let, an empty or null configured code gives null; otherwise the integer form
        // from CodeRA is used.
        con.RaCode = raOptions.CodeRa.Let(x => x.IsNullOrEmpty() ? null : (int?)new CodeRA(x).CodeInt);
    }


    public static AnswerFormatLanguages GetLanguage(this IStringLocalizer loc)
    {
        // Czech, Slovak and English map directly; any other language gets English.
        return loc.GetCurrentLanguage() switch
        {
            Language.Cs => AnswerFormatLanguages.AnswerFormatLanguage_CZ,
            Language.Sk => AnswerFormatLanguages.AnswerFormatLanguage_SK,
            Language.En => AnswerFormatLanguages.AnswerFormatLanguage_EN,
            _ => AnswerFormatLanguages.AnswerFormatLanguage_EN
        };
    }
}
