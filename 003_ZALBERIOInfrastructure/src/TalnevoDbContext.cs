/*
 * Defines the EF Core model for the SQLite store: request data with its certificates, applicants,
 * documents, organizations, hardware, attachments and PSD2 data, plus cache, RA settings and
 * global settings tables. Options come from the caller, so the same context serves both the
 * runtime registration and the design-time factory.
 */
using Microsoft.EntityFrameworkCore;
using ZALBERIO.Infrastructure.Entities.Cache;
using ZALBERIO.Infrastructure.Entities.Certificates;
using ZALBERIO.Infrastructure.Entities.GlobalSettings;
using ZALBERIO.Infrastructure.Entities.Request;
using ZALBERIO.Infrastructure.Entities.UserSettings;

namespace ZALBERIO.Infrastructure;

public class TalnevoDbContext(DbContextOptions<TalnevoDbContext> options) : DbContext(options)
{
    #region Request entities

    public DbSet<TalnevoRequestEntity> Requests { get; set; }
    public DbSet<CertificateEntity> AuthCertificateHistory { get; set; }
    public DbSet<ApplicantEntity> Applicants { get; set; }
    public DbSet<IdpDocumentEntity> IdPDocuments { get; set; }
    public DbSet<SlaveCertificateRequestEntity> SlaveRequests { get; set; }
    public DbSet<MasterCertificateRequestEntity> MasterRequests { get; set; }
    public DbSet<AttachmentEntity> Attachments { get; set; }
    public DbSet<ActingOnBehalfPersonEntity> ActingOnBehalfPersons { get; set; }
    public DbSet<OrganizationEntity> Organizations { get; set; }
    public DbSet<HardwareEntity> Hardware { get; set; }
    public DbSet<Psd2Entity> Psd2Data { get; set; }
    
    #endregion

    /// <summary>
    /// RaSettings is the set that RaSettingsRepository reads and writes by key.
    /// </summary>
    public DbSet<CacheEntity> Cache { get; set; }
    public DbSet<RaSettingsEntity> RaSettings { get; set; }
    public DbSet<GlobalSettingsEntity> GlobalSettings  { get; set; }
    
    #region Model Configuration

    /// <summary>
    /// Without these OwnsOne calls, EF Core would not map the address, error and call data as owned
    /// parts of their entities.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // OwnsOne stores the owned type's properties as columns in the owner's table by default,
        // not in a table of its own, and they load with the owner without an Include.
        modelBuilder.Entity<OrganizationEntity>().OwnsOne(x => x.Address);
        modelBuilder.Entity<ApplicantEntity>().OwnsOne(x => x.Address);
        modelBuilder.Entity<MasterCertificateRequestEntity>().OwnsOne(x => x.Error);
        modelBuilder.Entity<MasterCertificateRequestEntity>().OwnsOne(x => x.CallOpicaRequest);
        modelBuilder.Entity<SlaveCertificateRequestEntity>().OwnsOne(x => x.Error);
        modelBuilder.Entity<SlaveCertificateRequestEntity>().OwnsOne(x => x.CallOpicaRequest);
    }

    #endregion
}
