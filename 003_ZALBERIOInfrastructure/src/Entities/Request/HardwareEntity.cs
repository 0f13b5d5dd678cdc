/*
 * Stores one named piece of hardware with its number, tied to a request through RequestId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Request;

/// <summary>
/// Extra hardware listed on a request, held in TalnevoRequestEntity.AdditionalHardware.
/// </summary>
public class HardwareEntity
{
    /// <summary>
    /// Leaves Id at 0, so EF Core generates the key on insert; RequestId is not set by either
    /// constructor.
    /// </summary>
    public HardwareEntity(string name, string hwNumber)
    {
        Name = name;
        HwNumber = hwNumber;
    }

    /// <summary>
    /// Sets Id explicitly instead of leaving it at 0.
    /// </summary>
    public HardwareEntity(string name, string hwNumber, int id)
    {
        Name = name;
        HwNumber = hwNumber;
        Id = id;
    }

    public string Name { get; set; }

    public string HwNumber { get; set; }

    [Key]
    public int Id { get; set; }

    public int RequestId { get; set; }

    [ForeignKey("RequestId")]
    [DeleteBehavior(DeleteBehavior.NoAction)]
    public TalnevoRequestEntity? Request { get; set; }

    /// <summary>
    /// Parameterless constructor that EF Core uses when reading rows.
    /// </summary>
    private HardwareEntity() { }
}
