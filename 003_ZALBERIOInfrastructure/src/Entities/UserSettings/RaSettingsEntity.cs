/*
 * Stores RA settings, Location and RaCode, keyed by the OpraCertSn string that the public
 * constructor sets; both settings start null.
 */
using System.ComponentModel.DataAnnotations;

namespace ZALBERIO.Infrastructure.Entities.UserSettings
{
    public class RaSettingsEntity
    {
        public RaSettingsEntity(string opraCertSn)
        {
            OpraCertSn = opraCertSn;
        }

        [Key]
        public string OpraCertSn { get; set; }

        public string? Location { get; set; }

        public string? RaCode { get; set; }

        // Parameterless constructor for EntityFramework Core
        RaSettingsEntity() { }
    }
}
