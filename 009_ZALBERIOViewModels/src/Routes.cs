using ELRIVO;
using ValleTra.Routing;
using ZALBERIO.Abstractions.Services.CA;
using ValleTra.Abstractions;

namespace ZALBERIO.ViewModels
{
    /// <summary>
    /// Provides methods and properties for managing route paths for different screens within the application.
    /// </summary>
    public static class Routes
    {
        /// <summary>
        /// IsScreenRoute compares this word against the third parsed token. Screens.SCREEN_TOKEN
        /// repeats the same word with a leading slash, so the two must change together.
        /// </summary>
        private const string SCREEN_TOKEN = "screen";

        /// <summary>
        /// A single parser instance is shared by every FromString call.
        /// </summary>
        private static readonly RouteParser _routeParser = new();

        /// <summary>
        /// Prefix token used to identify request-related routes.
        /// </summary>
        public const string REQUEST_PREFIX_TOKEN = "request";

        /// <summary>
        /// Prefix token used to identify settings-related routes.
        /// </summary>
        public const string SETTINGS_PREFIX_TOKEN = "settings";

        /// <summary>
        /// Prefix token used to identify startup routes.
        /// </summary>
        public const string STARTUP_PREFIX_TOKEN = "startup";

        /// <summary>
        /// Prefix token used to identify client certificate-related routes.
        /// </summary>
        public const string CLIENT_CERTIFICATE_PREFIX_TOKEN = "clientCertificate";

        /// <summary>
        /// Converts a string route into a <see cref="Route"/> object using the <see cref="RouteParser"/>.
        /// </summary>
        /// <param name="route">The string representation of the route.</param>
        /// <returns>A <see cref="Route"/> object corresponding to the provided string route.</returns>
        public static Route FromString(string route) => _routeParser.ParseRoute(route);

        /// <summary>
        /// Determines whether the specified route is a screen route based on its third token.
        /// </summary>
        /// <param name="route">The route to check.</param>
        /// <returns><c>true</c> if the route is a screen route; otherwise, <c>false</c>.</returns>
        public static bool IsScreenRoute(Route route) => route.Tokens.ThirdOrDefault()?.Token == SCREEN_TOKEN;

        /// <summary>
        /// Provides screen-specific routes for navigating to different screens within the application.
        /// </summary>
        public static class Screens
        {
            /// <summary>
            /// Inside Screens this hides the outer SCREEN_TOKEN. It carries its own leading slash
            /// because it is appended straight after the prefix token.
            /// </summary>
            private const string SCREEN_TOKEN = "/screen";

            /// <summary>
            /// Each screen route has the form "/{prefix}/screen/{prefix}", for example
            /// "/request/screen/request". The area token is repeated at the end, and the middle
            /// "screen" word is the one IsScreenRoute checks.
            /// </summary>
            public const string REQUEST = $"/{REQUEST_PREFIX_TOKEN}{SCREEN_TOKEN}/{REQUEST_PREFIX_TOKEN}";
            public const string SETTINGS = $"/{SETTINGS_PREFIX_TOKEN}{SCREEN_TOKEN}/{SETTINGS_PREFIX_TOKEN}";
            public const string STARTUP = $"/{STARTUP_PREFIX_TOKEN}{SCREEN_TOKEN}/{STARTUP_PREFIX_TOKEN}";
            public const string CLIENT_CERTIFICATE = $"/{CLIENT_CERTIFICATE_PREFIX_TOKEN}{SCREEN_TOKEN}/{CLIENT_CERTIFICATE_PREFIX_TOKEN}";

            /// <summary>
            /// Gets the route to the request screen.
            /// </summary>
            /// <returns>The string representation of the request screen route.</returns>
            public static string Request() => REQUEST;

            /// <summary>
            /// Gets the route to the settings screen.
            /// </summary>
            /// <returns>The string representation of the settings screen route.</returns>
            public static string Settings() => SETTINGS;

            /// <summary>
            /// Gets the route to the startup screen.
            /// </summary>
            /// <returns>The string representation of the startup screen route.</returns>
            public static string Startup() => STARTUP;

            /// <summary>
            /// Gets the route to the client certificate screen.
            /// </summary>
            /// <returns>The string representation of the client certificate screen route.</returns>
            public static string ClientCertificate() => CLIENT_CERTIFICATE;
        }

        /// <summary>
        /// Provides routes related to request-specific screens and actions.
        /// </summary>
        public static class Request
        {
            /// <summary>
            /// The nested Renewal class builds its own prefix from this value.
            /// </summary>
            private const string PREFIX = $"/{REQUEST_PREFIX_TOKEN}";

            /// <summary>
            /// HOME and GET_INPUT_REQUEST are the same path, "/request/get", so Home() and
            /// GetInputRequest() lead to the same place. Changing only one of them separates the
            /// two.
            /// </summary>
            public const string HOME = PREFIX + "/get";
            public const string GET_INPUT_REQUEST = PREFIX + "/get";
            /// <summary>
            /// The helper methods replace the literal text "{requestId:int}", so every template
            /// must spell it exactly this way. For example, ValidateRequest(42) gives
            /// "/request/42/validate". requestId.ToString() uses the current culture, which only
            /// changes how the sign of a negative id is written.
            /// </summary>
            public const string VALIDATE_REQUEST = PREFIX + "/{requestId:int}/validate";
            public const string SELECT_REQUEST_TYPE = PREFIX + "/{requestId:int}/selectRequestType";
            /// <summary>
            /// The fillData steps share the "/fillData/" segment. Their last segments do not follow
            /// the method names: SelectPayParent maps to "selectPayParent", SelectPaymentType to
            /// "payment" and FillAdditionalHardwareData to "sellHardware".
            /// </summary>
            public const string FILL_DATA_PAY_PARENT = PREFIX + "/{requestId:int}/fillData/selectPayParent";
            public const string FILL_DATA_PAYMENT_TYPE = PREFIX + "/{requestId:int}/fillData/payment";
            public const string FILL_DATA_ADDITIONAL_HARDWARE = PREFIX + "/{requestId:int}/fillData/sellHardware";
            public const string FILL_DATA_APPLICANT = PREFIX + "/{requestId:int}/fillData/applicant";
            public const string REQUEST_RECAPITULATION = PREFIX + "/{requestId:int}/recapitulation";
            public const string SIGN_SEND_REQUEST = PREFIX + "/{requestId:int}/printSignSendRequest";
            public const string PRINT_PROTOCOL_REQUEST = PREFIX + "/{requestId:int}/printProtocolRequest";
            public const string CA_WAIT_FOR_CA = PREFIX + "/{requestId:int}/ca/wait";
            public const string SAVE_CERT = PREFIX + "/{requestId:int}/saveCert";
            public const string FINISH = PREFIX + "/{requestId:int}/finish";

            /// <summary>
            /// Gets the route to the request home screen.
            /// </summary>
            /// <returns>The string representation of the request home route.</returns>
            public static string Home() => HOME;

            /// <summary>
            /// Gets the route to the screen for inputting a request.
            /// </summary>
            /// <returns>The string representation of the route for inputting a request.</returns>
            public static string GetInputRequest() => GET_INPUT_REQUEST;

            /// <summary>
            /// Gets the route for selecting the request type based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for selecting the request type.</returns>
            public static string SelectRequestType(int requestId) => SELECT_REQUEST_TYPE.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route to validate the request based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request to validate.</param>
            /// <returns>The string representation of the request validation route.</returns>
            public static string ValidateRequest(int requestId) => VALIDATE_REQUEST.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route for selecting the payment parent for fill data based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for selecting the payment parent.</returns>
            public static string SelectPayParent(int requestId) => FILL_DATA_PAY_PARENT.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route for selecting the payment type based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for selecting the payment type.</returns>
            public static string SelectPaymentType(int requestId) => FILL_DATA_PAYMENT_TYPE.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route for filling in additional hardware data based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for filling additional hardware data.</returns>
            public static string FillAdditionalHardwareData(int requestId) => FILL_DATA_ADDITIONAL_HARDWARE.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route for filling in applicant data based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for filling applicant data.</returns>
            public static string FillApplicantData(int requestId) => FILL_DATA_APPLICANT.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route to the request recapitulation screen based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for the request recapitulation screen.</returns>
            public static string RequestRecapitulation(int requestId) => REQUEST_RECAPITULATION.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route to the screen for signing and sending the request based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for signing and sending the request.</returns>
            public static string SignSendRequest(int requestId) => SIGN_SEND_REQUEST.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route for printing the request protocol based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for printing the request protocol.</returns>
            public static string PrintProtocolRequest(int requestId) => PRINT_PROTOCOL_REQUEST.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route to the screen where the request waits for a CA (Certification Authority) based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for waiting for a CA.</returns>
            public static string WaitForCA(int requestId) => CA_WAIT_FOR_CA.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route for saving the certificate based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for saving the certificate.</returns>
            public static string SaveCert(int requestId) => SAVE_CERT.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Gets the route for finishing the request based on the request ID.
            /// </summary>
            /// <param name="requestId">The ID of the request.</param>
            /// <returns>The string representation of the route for finishing the request.</returns>
            public static string Finish(int requestId) => FINISH.Replace("{requestId:int}", requestId.ToString());

            /// <summary>
            /// Provides routes related to request renewal screens and actions.
            /// </summary>
            public class Renewal
            {
                /// <summary>
                /// This prefix is built from Request.PREFIX, so renewal routes sit under
                /// "/request/renewal" and the id comes after the renewal segment. For example,
                /// PreviousCertificateInfo(7) gives "/request/renewal/7/previousCertificateInfo".
                /// Because Renewal is nested, it can read Request's private PREFIX.
                /// </summary>
                private const string PREFIX = Request.PREFIX + "/renewal";

                public const string PREVIOUS_CERTIFICATE_INFO = PREFIX + "/{requestId:int}/previousCertificateInfo";

                /// <summary>
                /// Gets the route to view the previous certificate information based on the request ID.
                /// </summary>
                /// <param name="requestId">The ID of the request.</param>
                /// <returns>The string representation of the route for viewing the previous certificate information.</returns>
                public static string PreviousCertificateInfo(int requestId) => PREVIOUS_CERTIFICATE_INFO.Replace("{requestId:int}", requestId.ToString());
            }
        }

        /// <summary>
        /// Provides routes related to settings screens and actions.
        /// </summary>
        public static class Settings
        {
            /// <summary>
            /// Settings sub-routes sit directly under "/settings" with no "screen" segment. The
            /// settings screen itself is Screens.SETTINGS, "/settings/screen/settings".
            /// </summary>
            private const string PREFIX = $"/{SETTINGS_PREFIX_TOKEN}";

            public const string CERTIFICATE_MANAGEMENT = PREFIX + "/certificates";
            public const string USED_CERTIFICATES = PREFIX + "/usedCertificates";
            public const string SERVER_CONNECTION_TEST = PREFIX + "/serverConnectionTest";
            public const string STATISTICS = PREFIX + "/statistics";
            public const string PRINT = PREFIX + "/print";

            /// <summary>
            /// Gets the route to the certificate management screen.
            /// </summary>
            /// <returns>The string representation of the certificate management screen route.</returns>
            public static string CertificateManagement() => CERTIFICATE_MANAGEMENT;

            /// <summary>
            /// Gets the route to the used certificates screen.
            /// </summary>
            /// <returns>The string representation of the used certificates screen route.</returns>
            public static string UsedCertificates() => USED_CERTIFICATES;

            /// <summary>
            /// Gets the route to the server connection test screen.
            /// </summary>
            /// <returns>The string representation of the server connection test screen route.</returns>
            public static string ServerConnectionTest() => SERVER_CONNECTION_TEST;

            /// <summary>
            /// Gets the route to the statistics screen.
            /// </summary>
            /// <returns>The string representation of the statistics screen route.</returns>
            public static string Statistics() => STATISTICS;

            /// <summary>
            /// Gets the route to the print screen.
            /// </summary>
            /// <returns>The string representation of the print screen route.</returns>
            public static string Print() => PRINT;
        }

        /// <summary>
        /// Provides routes related to client certificate-specific screens and actions.
        /// </summary>
        public static class ClientCertificate
        {
            /// <summary>
            /// Revocation routes sit under "/clientCertificate". The client certificate screen is
            /// Screens.CLIENT_CERTIFICATE.
            /// </summary>
            private const string PREFIX = $"/{CLIENT_CERTIFICATE_PREFIX_TOKEN}";

            public const string CERTIFICATE_REVOCATION = PREFIX + "/revocation";
            /// <summary>
            /// The PEM goes into a path segment, so it passes through Base64Url.FromDataString
            /// first; raw PEM text holds '/', '+', '=' and line breaks that would split or corrupt
            /// the path. The password is URL-encoded because it goes into the query string. For a
            /// null password, string.Replace drops the placeholder, which leaves
            /// "revocationPassword=" with an empty value instead of leaving the parameter out. Type
            /// and reason are written as enum names, and an enum value with no defined name comes
            /// out as its number, so whatever parses this route must read them the same way.
            /// </summary>
            public const string CERTIFICATE_REVOCATION_INFO =
                PREFIX + "/revocation/{pem}?type={type}" +
                "&revocationPassword={revocationPassword}" +
                "&reason={reason}";

            /// <summary>
            /// Gets the route to the certificate revocation screen.
            /// </summary>
            /// <returns>The string representation of the certificate revocation screen route.</returns>
            public static string CertificateRevocation() => CERTIFICATE_REVOCATION;

            /// <summary>
            /// Gets the route to the certificate revocation details screen based on the provided parameters.
            /// </summary>
            /// <param name="pem">The certificate to be revoked in PEM format.</param>
            /// <param name="type">The type of certificate.</param>
            /// <param name="revocationPassword">The password associated with the certificate revocation (optional).</param>
            /// <param name="reason">The reason for revoking the certificate, which is used as a query parameter.</param>
            /// <returns>The string representation of the certificate revocation info route.</returns>
            public static string CertificateRevocationInfo(string pem, CertificateType type, string? revocationPassword, CertificateRevocationReason reason) =>
                CERTIFICATE_REVOCATION_INFO
                    .Replace("{pem}", $"{Base64Url.FromDataString(pem)}")
                    .Replace("{type}", $"{type}")
                    .Replace("{revocationPassword}", revocationPassword is null ? null : System.Web.HttpUtility.UrlEncode(revocationPassword))
                    .Replace("{reason}", $"{reason}")
                    ;
        }
    }
}
