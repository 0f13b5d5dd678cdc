using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using Microsoft.EntityFrameworkCore;

namespace ZALBERIO.Infrastructure.Entities.Certificates;
/// <summary>
/// Represents a Certificate stored in CertificateRepository.
/// </summary>
/// <remarks>
/// Constructor with parameters must always be used when creating instances of <see cref="CertificateEntity"/>.
/// </remarks>

[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
[Index(nameof(Subject), nameof(SerialNumber), nameof(Thumbprint))]
public class CertificateEntity
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CertificateEntity"/> class.
    /// </summary>
    /// <param name="subject">The subject.</param>
    /// <param name="issuer">The issuer.</param>
    /// <param name="serialNumber">The serial number.</param>
    /// <param name="thumbprint">The thumbprint.</param>
    /// <param name="rawData">The raw data.</param>
    /// <param name="notBefore">The Not before.</param>
    /// <param name="notAfter">The Not after.</param>
    /// <param name="additionTime">The addition time.</param>
    /// <param name="slave">The slave.</param>
    public CertificateEntity(string subject, string issuer, string serialNumber, string thumbprint, byte[] rawData, DateTime notBefore, DateTime notAfter, DateTime? additionTime, CertificateEntity? slave = null)
    {
        this.Subject = subject;
        this.Issuer = issuer;
        this.SerialNumber = serialNumber;
        this.Thumbprint = thumbprint;
        // The array is stored by reference, so changing the caller's array afterwards also changes
        // RawData.
        this.RawData = rawData;
        this.NotBefore = notBefore;
        this.NotAfter = notAfter;
        this.AdditionTime = additionTime;
        this.Slave = slave;
        // The foreign key is copied from the slave's Thumbprint, so the slave must be built first
        // and the navigation and key agree from the start. A null slave leaves both null.
        this.SlaveThumbprint = slave?.Thumbprint;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CertificateEntity"/> class.
    /// </summary>
    /// <param name="subject">The subject.</param>
    /// <param name="issuer">The issuer.</param>
    /// <param name="serialNumber">The serial number.</param>
    /// <param name="thumbprint">The thumbprint.</param>
    /// <param name="rawData">The raw data.</param>
    /// <param name="notBefore">The Not before.</param>
    /// <param name="notAfter">The Not after.</param>
    /// <param name="slave">The slave.</param>
    public CertificateEntity(string subject, string issuer, string serialNumber, string thumbprint, byte[] rawData, DateTime notBefore, DateTime notAfter, CertificateEntity? slave = null)
    {
        // Unlike the constructor above, this one never sets AdditionTime, so it stays null until
        // assigned. AdditionTime is the only property with a public setter, so it can be filled in
        // later.
        this.Subject = subject;
        this.Issuer = issuer;
        this.SerialNumber = serialNumber;
        this.Thumbprint = thumbprint;
        this.RawData = rawData;
        this.NotBefore = notBefore;
        this.NotAfter = notAfter;
        this.Slave = slave;
        this.SlaveThumbprint = slave?.Thumbprint;
    }



    /// <summary>
    /// Initializes a new instance of the <see cref="CertificateEntity"/> class.
    /// </summary>
    /// <param name="subject">The subject.</param>
    /// <param name="issuer">The issuer.</param>
    /// <param name="serialNumber">The serial number.</param>
    /// <param name="thumbprint">The thumbprint.</param>
    /// <param name="rawData">The raw data.</param>
    /// <param name="notBefore">The no before.</param>
    /// <param name="notAfter">The no after.</param>
    /// <param name="additionTime">The addition time.</param>
    /// <param name="slaveThumbprint">The slave thumbprint.</param>
    protected CertificateEntity(string subject, string issuer, string serialNumber, string thumbprint, byte[] rawData, DateTime notBefore, DateTime notAfter, DateTime? additionTime, string? slaveThumbprint)
    {
        // This constructor takes the slave thumbprint without the slave object, so Slave stays
        // null and only the foreign key is set. Every parameter maps to a scalar property and none
        // maps to a navigation, which is the shape EF Core can use to construct entities when
        // reading rows.
        this.Subject = subject;
        this.Issuer = issuer;
        this.SerialNumber = serialNumber;
        this.Thumbprint = thumbprint;
        this.RawData = rawData;
        this.NotBefore = notBefore;
        this.NotAfter = notAfter;
        this.AdditionTime = additionTime;
        this.SlaveThumbprint = slaveThumbprint;
    }

    /// <summary>
    /// Gets the certificate subject
    /// </summary>
    public string Subject { get; init; }

    /// <summary>
    /// Gets the certificate issuer
    /// </summary>
    public string Issuer { get; init; }

    /// <summary>
    /// Gets the serial number of the certificate.
    /// </summary>
    public string SerialNumber { get; init; }

    /// <summary>
    /// Gets the thumbprint (sha256) of the certificate.
    /// </summary>
    [Key]
    public string Thumbprint { get; init; }


    /// <summary>
    /// Gets the raw data content of this instance. A byte array representing the certificate.
    /// </summary>
    public byte[] RawData { get; init; }

    /// <summary>
    /// Gets the earliest date and time that the certificate is valid.
    /// </summary>
    public DateTime NotBefore { get; init; }

    /// <summary>
    /// Gets the latest date and time that the certificate is valid.
    /// </summary>
    public DateTime NotAfter { get; init; }

    /// <summary>
    /// Gets the date and time that the certificate was added to CertificateRepository.
    /// </summary>
    public DateTime? AdditionTime { get; set; }

    /// <summary>
    /// Stores slave certificate
    /// </summary>
    [ForeignKey("SlaveThumbprint")]
    public CertificateEntity? Slave { get; init; }

    /// <summary>
    /// Gets the thumbprint (sha256) of the slave certificate pair.
    /// </summary>
    public string? SlaveThumbprint { get; init; }

    /// <summary>
    /// Backs the DebuggerDisplay attribute on this class.
    /// </summary>
    private string GetDebuggerDisplay()
    {
        // Falls back to ToString when Subject is null, which the non-nullable annotation does not
        // rule out at run time.
        return this.Subject ?? this.ToString()!;
    }
}
