/*
 * Holds PSD2-related data for one request, linked through RequestId: NcaName and NcaCode, an
 * integer OrganizationType and four boolean flags, each false unless set.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Request;

public class Psd2Entity
{
    [Key]
    public int Id { get; set; }

    public int RequestId { get; set; }

    [ForeignKey("RequestId")]
    [DeleteBehavior(DeleteBehavior.NoAction)]
    public TalnevoRequestEntity? Request { get; set; }

    public string? NcaName { get; set; }

    public string? NcaCode { get; set; }

    public int OrganizationType { get; set; }

    public bool PspAs { get; set; }

    public bool PspPi { get; set; }

    public bool PspAi { get; set; }

    public bool PspIc { get; set; }
}
