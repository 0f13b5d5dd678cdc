/*
 * Carries startup settings: a default config path, an optional specific config name (empty by
 * default) and a reader name.
 */
namespace NewCertCreateRequestPlugin.Models
{
    public class NewCertStartupConfigData
    {
        public string DefaultConfigFullFileName { get; set; }

        //optional can be empty
        public string SpecificConfigFileName { get; set; } = "";

        public string CardReaderName { get; set; }
    }
}
