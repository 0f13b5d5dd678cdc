/*
 * Provides one assembly-internal constant naming a client configurations folder.
 */
namespace NewCertCreateRequestPlugin.Utils
{
    internal static class Constants
    {
        public const string FOLDER_CLIENT_CONFIGURATIONS = "ClientConfigurations";
    }
}
