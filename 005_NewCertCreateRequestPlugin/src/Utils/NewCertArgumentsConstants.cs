/*
 * Lists four internal argument names whose values differ from their identifiers, e.g.
 * DEFAULT_CONFIG is "configfile".
 */
namespace NewCertCreateRequestPlugin.Utils
{
    internal static class NewCertArgumentsConstants
    {
        public const string REQFILE = "reqfile";
        public const string CARD_READER = "cardreader";
        public const string DEFAULT_CONFIG = "configfile";
        public const string CARD_PROVIDER = "csp";
    }
}
