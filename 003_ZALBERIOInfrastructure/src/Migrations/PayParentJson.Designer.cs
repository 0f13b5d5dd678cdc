using System;
using ZALBERIO.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ZALBERIO.Infrastructure.Migrations
{
    [DbContext(typeof(TalnevoDbContext))]
    [Migration("20241112135123_PayParentJson")]
    partial class PayParentJson
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "8.0.7");

            modelBuilder.Entity("ZALBERIO.Infrastructure.Entities.Certificates.CertificateEntity", b =>
                {
                    b.Property<string>("Thumbprint")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("AdditionTime")
                        .HasColumnType("TEXT");

                    b.Property<string>("Issuer")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("NotAfter")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("NotBefore")
                        .HasColumnType("TEXT");

                    b.Property<byte[]>("RawData")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.Property<string>("SerialNumber")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("SlaveThumbprint")
                        .HasColumnType("TEXT");

                    b.Property<string>("Subject")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.HasKey("Thumbprint");

                    b.HasIndex("SlaveThumbprint");

                    b.HasIndex("Subject", "SerialNumber", "Thumbprint");

                    b.ToTable("AuthCertificateHistory");
                });

            modelBuilder.Entity("ZALBERIO.Infrastructure.Entities.Request.TalnevoRequestEntity", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("ActualRequestMpsv")
                        .HasColumnType("INTEGER");

                    b.Property<string>("AdditionalData")
                        .HasColumnType("TEXT");

                    b.Property<int?>("CertSendType")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("CertificateProfile")
                        .HasColumnType("INTEGER");

                    b.Property<string>("CommonName")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<bool>("CopyEmailToCertificate")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ErrorsJson")
                        .HasColumnType("TEXT");

                    b.Property<string>("DortelorCardNumber")
                        .HasColumnType("TEXT");

                    b.Property<string>("Language")
                        .HasColumnType("TEXT");

                    b.Property<string>("MandateId")
                        .HasColumnType("TEXT");

                    b.Property<bool>("OverrideIkMpsv")
                        .HasColumnType("INTEGER");

                    b.Property<string>("PayParentId")
                        .HasColumnType("TEXT");

                    b.Property<string>("PayParentIdFromRequest")
                        .HasColumnType("TEXT");

                    b.Property<string>("PayParentJson")
                        .HasColumnType("TEXT");

                    b.Property<string>("PayParentName")
                        .HasColumnType("TEXT");

                    b.Property<int?>("PaymentType")
                        .HasColumnType("INTEGER");

                    b.Property<bool?>("PublishCertificate")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RenewalSigningCertificateSerialNumber")
                        .HasColumnType("TEXT");

                    b.Property<string>("RenewingCertificateSerialNumber")
                        .HasColumnType("TEXT");

                    b.Property<bool>("RequestMpsv")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RevocationPassword")
                        .HasColumnType("TEXT");

                    b.Property<int>("State")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("WebCertificateTransparency")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("Requests");
                });

            modelBuilder.Entity("ZALBERIO.Infrastructure.Entities.Certificates.CertificateEntity", b =>
                {
                    b.HasOne("ZALBERIO.Infrastructure.Entities.Certificates.CertificateEntity", "Slave")
                        .WithMany()
                        .HasForeignKey("SlaveThumbprint");

                    b.Navigation("Slave");
                });

            modelBuilder.Entity("ZALBERIO.Infrastructure.Entities.Request.TalnevoRequestEntity", b =>
                {
                    b.OwnsOne("ZALBERIO.Infrastructure.Entities.Request.ActingOnBehalfPersonEntity", "ActingOnBehfalPerson", b1 =>
                        {
                            b1.Property<int>("TalnevoRequestEntityId")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("BirthNumber")
                                .HasColumnType("TEXT");

                            b1.Property<string>("CompleteAddress")
                                .HasColumnType("TEXT");

                            b1.Property<string>("FirstName")
                                .HasColumnType("TEXT");

                            b1.Property<string>("LastName")
                                .HasColumnType("TEXT");

                            b1.Property<string>("PrimaryIdentityDocumentIssuingCountry")
                                .HasColumnType("TEXT");

                            b1.Property<string>("PrimaryIdentityDocumentNumber")
                                .HasColumnType("TEXT");

                            b1.Property<int?>("PrimaryIdentityDocumentType")
                                .HasColumnType("INTEGER");

                            b1.HasKey("TalnevoRequestEntityId");

                            b1.ToTable("ActingOnBehalfPersons");

                            b1.WithOwner()
                                .HasForeignKey("TalnevoRequestEntityId");
                        });

                    b.OwnsOne("ZALBERIO.Infrastructure.Entities.Request.ApplicantEntity", "Applicant", b1 =>
                        {
                            b1.Property<int>("TalnevoRequestEntityId")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("BirthNumber")
                                .HasColumnType("TEXT");

                            b1.Property<string>("Email")
                                .HasColumnType("TEXT");

                            b1.Property<string>("FirstName")
                                .HasColumnType("TEXT");

                            b1.Property<string>("LastName")
                                .HasColumnType("TEXT");

                            b1.Property<string>("OtherDocuments")
                                .HasColumnType("TEXT");

                            b1.Property<string>("Phone")
                                .HasColumnType("TEXT");

                            b1.Property<string>("PrimaryIdentityDocumentIssuingCountry")
                                .HasColumnType("TEXT");

                            b1.Property<string>("PrimaryIdentityDocumentNumber")
                                .HasColumnType("TEXT");

                            b1.Property<int?>("PrimaryIdentityDocumentType")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("SecondaryIdentificationDocument")
                                .HasColumnType("TEXT");

                            b1.Property<string>("TitleAfter")
                                .HasColumnType("TEXT");

                            b1.Property<string>("TitleBefore")
                                .HasColumnType("TEXT");

                            b1.HasKey("TalnevoRequestEntityId");

                            b1.ToTable("Applicants");

                            b1.WithOwner()
                                .HasForeignKey("TalnevoRequestEntityId");

                            b1.OwnsOne("ZALBERIO.Infrastructure.Entities.Request.AddressEntity", "Address", b2 =>
                                {
                                    b2.Property<int>("ApplicantEntityTalnevoRequestEntityId")
                                        .HasColumnType("INTEGER");

                                    b2.Property<string>("City")
                                        .HasColumnType("TEXT");

                                    b2.Property<string>("Country")
                                        .HasColumnType("TEXT");

                                    b2.Property<string>("HouseNumber")
                                        .HasColumnType("TEXT");

                                    b2.Property<string>("PostalCode")
                                        .HasColumnType("TEXT");

                                    b2.Property<string>("Street")
                                        .HasColumnType("TEXT");

                                    b2.HasKey("ApplicantEntityTalnevoRequestEntityId");

                                    b2.ToTable("ApplicantsAddresses");

                                    b2.WithOwner()
                                        .HasForeignKey("ApplicantEntityTalnevoRequestEntityId");
                                });

                            b1.Navigation("Address")
                                .IsRequired();
                        });

                    b.OwnsMany("ZALBERIO.Infrastructure.Entities.Request.AttachmentEntity", "Attachments", b1 =>
                        {
                            b1.Property<int>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("INTEGER");

                            b1.Property<byte[]>("Data")
                                .IsRequired()
                                .HasColumnType("BLOB");

                            b1.Property<string>("Extension")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.Property<int?>("TalnevoRequestEntityId")
                                .HasColumnType("INTEGER");

                            b1.Property<bool>("IsSeen")
                                .HasColumnType("INTEGER");

                            b1.Property<bool>("IsSigned")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Name")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.Property<byte[]>("SignedData")
                                .HasColumnType("BLOB");

                            b1.Property<int>("Type")
                                .HasColumnType("INTEGER");

                            b1.HasKey("Id");

                            b1.HasIndex("TalnevoRequestEntityId");

                            b1.ToTable("Attachments");

                            b1.WithOwner()
                                .HasForeignKey("TalnevoRequestEntityId");
                        });

                    b.OwnsMany("ZALBERIO.Infrastructure.Entities.Request.HardwareEntity", "AdditionalHardware", b1 =>
                        {
                            b1.Property<int>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("INTEGER");

                            b1.Property<string>("HwNumber")
                                .HasColumnType("TEXT");

                            b1.Property<int>("TalnevoRequestEntityId")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Name")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.HasKey("Id");

                            b1.HasIndex("TalnevoRequestEntityId");

                            b1.ToTable("AdditionalHardwares");

                            b1.WithOwner()
                                .HasForeignKey("TalnevoRequestEntityId");
                        });

                    b.OwnsOne("ZALBERIO.Infrastructure.Entities.Request.OrganizationEntity", "OrganizationBillingData", b1 =>
                        {
                            b1.Property<int>("TalnevoRequestEntityId")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("CinNumber")
                                .HasColumnType("TEXT");

                            b1.Property<string>("Name")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.Property<string>("RegistrationCountry")
                                .HasColumnType("TEXT");

                            b1.Property<string>("VatNumber")
                                .HasColumnType("TEXT");

                            b1.HasKey("TalnevoRequestEntityId");

                            b1.ToTable("OrganizationsBillingData");

                            b1.WithOwner()
                                .HasForeignKey("TalnevoRequestEntityId");

                            b1.OwnsOne("ZALBERIO.Infrastructure.Entities.Request.AddressEntity", "Address", b2 =>
                                {
                                    b2.Property<int>("OrganizationEntityTalnevoRequestEntityId")
                                        .HasColumnType("INTEGER");

                                    b2.Property<string>("City")
                                        .HasColumnType("TEXT");

                                    b2.Property<string>("Country")
                                        .HasColumnType("TEXT");

                                    b2.Property<string>("HouseNumber")
                                        .HasColumnType("TEXT");

                                    b2.Property<string>("PostalCode")
                                        .HasColumnType("TEXT");

                                    b2.Property<string>("Street")
                                        .HasColumnType("TEXT");

                                    b2.HasKey("OrganizationEntityTalnevoRequestEntityId");

                                    b2.ToTable("OrganizationsAddresses");

                                    b2.WithOwner()
                                        .HasForeignKey("OrganizationEntityTalnevoRequestEntityId");
                                });

                            b1.Navigation("Address")
                                .IsRequired();
                        });

                    b.OwnsOne("ZALBERIO.Infrastructure.Entities.Request.Psd2Entity", "Psd2Data", b1 =>
                        {
                            b1.Property<int>("TalnevoRequestEntityId")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("NcaCode")
                                .HasColumnType("TEXT");

                            b1.Property<string>("NcaName")
                                .HasColumnType("TEXT");

                            b1.Property<int>("OrganizationType")
                                .HasColumnType("INTEGER");

                            b1.Property<bool>("PspAi")
                                .HasColumnType("INTEGER");

                            b1.Property<bool>("PspAs")
                                .HasColumnType("INTEGER");

                            b1.Property<bool>("PspIc")
                                .HasColumnType("INTEGER");

                            b1.Property<bool>("PspPi")
                                .HasColumnType("INTEGER");

                            b1.HasKey("TalnevoRequestEntityId");

                            b1.ToTable("Psd2Data");

                            b1.WithOwner()
                                .HasForeignKey("TalnevoRequestEntityId");
                        });

                    b.OwnsMany("ZALBERIO.Infrastructure.Entities.Request.SlaveCertificateRequestEntity", "SlaveRequests", b1 =>
                        {
                            b1.Property<int>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("BillingType")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("CaRequestId")
                                .HasColumnType("TEXT");

                            b1.Property<string>("CertificationPolicy")
                                .HasColumnType("TEXT");

                            b1.Property<int>("TalnevoRequestEntityId")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("KeyAlgorithmOid")
                                .HasColumnType("TEXT");

                            b1.Property<int>("KeyLength")
                                .HasColumnType("INTEGER");

                            b1.Property<int>("KeyType")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Pkcs10")
                                .HasColumnType("TEXT");

                            b1.Property<string>("RequestSignatureAlgorithm")
                                .HasColumnType("TEXT");

                            b1.Property<int?>("Validity")
                                .HasColumnType("INTEGER");

                            b1.HasKey("Id");

                            b1.HasIndex("TalnevoRequestEntityId");

                            b1.ToTable("SlaveRequests");

                            b1.WithOwner()
                                .HasForeignKey("TalnevoRequestEntityId");
                        });

                    b.OwnsOne("ZALBERIO.Infrastructure.Entities.Request.MasterCertificateRequestEntity", "MasterRequest", b1 =>
                        {
                            b1.Property<int>("Id")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("BillingType")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("CaRequestId")
                                .HasColumnType("TEXT");

                            b1.Property<string>("CertificationPolicy")
                                .HasColumnType("TEXT");

                            b1.Property<string>("KeyAlgorithmOid")
                                .HasColumnType("TEXT");

                            b1.Property<int>("KeyLength")
                                .HasColumnType("INTEGER");

                            b1.Property<int>("KeyType")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Pkcs10")
                                .HasColumnType("TEXT");

                            b1.Property<string>("RequestSignatureAlgorithm")
                                .HasColumnType("TEXT");

                            b1.Property<int?>("Validity")
                                .HasColumnType("INTEGER");

                            b1.HasKey("Id");

                            b1.ToTable("MasterRequests");

                            b1.WithOwner()
                                .HasForeignKey("Id");
                        });

                    b.Navigation("ActingOnBehfalPerson");

                    b.Navigation("AdditionalHardware");

                    b.Navigation("Applicant");

                    b.Navigation("Attachments");

                    b.Navigation("MasterRequest")
                        .IsRequired();

                    b.Navigation("OrganizationBillingData");

                    b.Navigation("Psd2Data");

                    b.Navigation("SlaveRequests");
                });
#pragma warning restore 612, 618
        }
    }
}
