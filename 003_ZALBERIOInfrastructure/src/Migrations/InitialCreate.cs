/*
 * Up builds the first SQLite schema: a self-linked certificate history table, a Requests table
 * with an autoincrement key, and detail tables that each point at Requests.Id. Tables are created
 * principal first, so Requests exists before its children, and Applicants and
 * OrganizationsBillingData exist before the address tables that point at them. Indexes come last.
 * Details keyed by the request id itself allow at most one row per request, while
 * AdditionalHardwares and SlaveRequests have their own Id and allow many. Every request link
 * cascades on delete, and Down drops each dependent table before its principal.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZALBERIO.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DateTime columns are stored as TEXT and RawData as BLOB because SQLite has no date
            // type. Only SlaveThumbprint and AdditionTime may be null, so an insert must supply
            // every other certificate field.
            migrationBuilder.CreateTable(
                name: "AuthCertificateHistory",
                columns: table => new
                {
                    Thumbprint = table.Column<string>(type: "TEXT", nullable: false),
                    SlaveThumbprint = table.Column<string>(type: "TEXT", nullable: true),
                    AdditionTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Issuer = table.Column<string>(type: "TEXT", nullable: false),
                    NotAfter = table.Column<DateTime>(type: "TEXT", nullable: false),
                    NotBefore = table.Column<DateTime>(type: "TEXT", nullable: false),
                    RawData = table.Column<byte[]>(type: "BLOB", nullable: false),
                    SerialNumber = table.Column<string>(type: "TEXT", nullable: false),
                    Subject = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // The thumbprint string is the key, so adding a certificate whose thumbprint
                    // is already present fails instead of creating a second row.
                    table.PrimaryKey("PK_AuthCertificateHistory", x => x.Thumbprint);
                    // SlaveThumbprint points at another row of this same table, so a row can name
                    // one other certificate or hold null for none. No onDelete is given, so
                    // removing a named row does not delete the rows that name it.
                    table.ForeignKey(
                        name: "FK_AuthCertificateHistory_AuthCertificateHistory_SlaveThumbprint",
                        column: x => x.SlaveThumbprint,
                        principalTable: "AuthCertificateHistory",
                        principalColumn: "Thumbprint");
                });

            // Requests is the principal for every other table in this schema except
            // AuthCertificateHistory, so it must exist before them. Its bool columns are stored as
            // INTEGER 0 or 1, and only CommonName among the text columns is required.
            migrationBuilder.CreateTable(
                name: "Requests",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ActualRequestMpsv = table.Column<bool>(type: "INTEGER", nullable: false),
                    AdditionalData = table.Column<string>(type: "TEXT", nullable: true),
                    CertSendType = table.Column<int>(type: "INTEGER", nullable: true),
                    CertificateProfile = table.Column<int>(type: "INTEGER", nullable: true),
                    CommonName = table.Column<string>(type: "TEXT", nullable: false),
                    CopyEmailToCertificate = table.Column<bool>(type: "INTEGER", nullable: false),
                    DortelorCardNumber = table.Column<string>(type: "TEXT", nullable: true),
                    ErrorsJson = table.Column<string>(type: "TEXT", nullable: true),
                    Language = table.Column<string>(type: "TEXT", nullable: true),
                    OverrideIkMpsv = table.Column<bool>(type: "INTEGER", nullable: false),
                    PayParentId = table.Column<string>(type: "TEXT", nullable: true),
                    PaymentType = table.Column<int>(type: "INTEGER", nullable: true),
                    PublishCertificate = table.Column<bool>(type: "INTEGER", nullable: true),
                    RenewalSigningCertificateSerialNumber = table.Column<string>(type: "TEXT", nullable: true),
                    RenewingCertificateSerialNumber = table.Column<string>(type: "TEXT", nullable: true),
                    RequestMpsv = table.Column<bool>(type: "INTEGER", nullable: false),
                    RevocationPassword = table.Column<string>(type: "TEXT", nullable: true),
                    State = table.Column<int>(type: "INTEGER", nullable: false),
                    Validity = table.Column<int>(type: "INTEGER", nullable: true),
                    WebCertificateTransparency = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // SQLite assigns Id on insert through the autoincrement annotation, and every
                    // child table's request column must hold one of these values.
                    table.PrimaryKey("PK_Requests", x => x.Id);
                });

            // TalnevoRequestEntityId is both the key and the link, so a request has at most one
            // ActingOnBehalfPersons row, and that row carries the request's id instead of getting
            // its own.
            migrationBuilder.CreateTable(
                name: "ActingOnBehalfPersons",
                columns: table => new
                {
                    TalnevoRequestEntityId = table.Column<int>(type: "INTEGER", nullable: false),
                    BirthNumber = table.Column<string>(type: "TEXT", nullable: true),
                    CompleteAddress = table.Column<string>(type: "TEXT", nullable: true),
                    FirstName = table.Column<string>(type: "TEXT", nullable: true),
                    LastName = table.Column<string>(type: "TEXT", nullable: true),
                    PrimaryIdentityDocumentIssuingCountry = table.Column<string>(type: "TEXT", nullable: true),
                    PrimaryIdentityDocumentNumber = table.Column<string>(type: "TEXT", nullable: true),
                    PrimaryIdentityDocumentType = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActingOnBehalfPersons", x => x.TalnevoRequestEntityId);
                    // Cascade means that deleting a Requests row also deletes its row here.
                    table.ForeignKey(
                        name: "FK_ActingOnBehalfPersons_Requests_TalnevoRequestEntityId",
                        column: x => x.TalnevoRequestEntityId,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Unlike the tables keyed by the request id, rows here get their own autoincrement Id,
            // so one request may have any number of them. Name is required and HwNumber is not.
            migrationBuilder.CreateTable(
                name: "AdditionalHardwares",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    HwNumber = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    TalnevoRequestEntityId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The key is independent of the request, so the request link below is an
                    // ordinary column that may repeat.
                    table.PrimaryKey("PK_AdditionalHardwares", x => x.Id);
                    // Because the link column is not the key, it gets its own index once all
                    // tables exist; without that index, lookups by request would scan the table.
                    table.ForeignKey(
                        name: "FK_AdditionalHardwares_Requests_TalnevoRequestEntityId",
                        column: x => x.TalnevoRequestEntityId,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Applicants uses the request's id as its key, so a request has at most one applicant
            // row. Every personal column here is nullable, so a row can exist with only the key
            // filled.
            migrationBuilder.CreateTable(
                name: "Applicants",
                columns: table => new
                {
                    TalnevoRequestEntityId = table.Column<int>(type: "INTEGER", nullable: false),
                    BirthNumber = table.Column<string>(type: "TEXT", nullable: true),
                    Email = table.Column<string>(type: "TEXT", nullable: true),
                    FirstName = table.Column<string>(type: "TEXT", nullable: true),
                    LastName = table.Column<string>(type: "TEXT", nullable: true),
                    OtherDocuments = table.Column<string>(type: "TEXT", nullable: true),
                    Phone = table.Column<string>(type: "TEXT", nullable: true),
                    PrimaryIdentityDocumentIssuingCountry = table.Column<string>(type: "TEXT", nullable: true),
                    PrimaryIdentityDocumentNumber = table.Column<string>(type: "TEXT", nullable: true),
                    PrimaryIdentityDocumentType = table.Column<int>(type: "INTEGER", nullable: true),
                    SecondaryIdentificationDocument = table.Column<string>(type: "TEXT", nullable: true),
                    TitleAfter = table.Column<string>(type: "TEXT", nullable: true),
                    TitleBefore = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Applicants", x => x.TalnevoRequestEntityId);
                    // Deleting the request cascades here, and from here on to ApplicantsAddresses,
                    // whose key points at this table.
                    table.ForeignKey(
                        name: "FK_Applicants_Requests_TalnevoRequestEntityId",
                        column: x => x.TalnevoRequestEntityId,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Id has no autoincrement annotation because it is not generated here. It must equal
            // an existing Requests.Id, which makes each row a one-to-one extension of a request.
            // KeyLength and KeyType are the only required value columns.
            migrationBuilder.CreateTable(
                name: "MasterRequests",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    BillingType = table.Column<int>(type: "INTEGER", nullable: true),
                    CaRequestId = table.Column<string>(type: "TEXT", nullable: true),
                    CertificationPolicy = table.Column<string>(type: "TEXT", nullable: true),
                    KeyAlgorithmOid = table.Column<string>(type: "TEXT", nullable: true),
                    KeyLength = table.Column<int>(type: "INTEGER", nullable: false),
                    KeyType = table.Column<int>(type: "INTEGER", nullable: false),
                    Pkcs10 = table.Column<string>(type: "TEXT", nullable: true),
                    RequestSignatureAlgorithm = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MasterRequests", x => x.Id);
                    // The key itself is the foreign key, so deleting the request removes this row
                    // with it.
                    table.ForeignKey(
                        name: "FK_MasterRequests_Requests_Id",
                        column: x => x.Id,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This table is created before OrganizationsAddresses, which points at its key. Name
            // is the only required column besides the key.
            migrationBuilder.CreateTable(
                name: "OrganizationsBillingData",
                columns: table => new
                {
                    TalnevoRequestEntityId = table.Column<int>(type: "INTEGER", nullable: false),
                    CinNumber = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    RegistrationCountry = table.Column<string>(type: "TEXT", nullable: true),
                    VatNumber = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Keyed by the request id, so a request has at most one billing row.
                    table.PrimaryKey("PK_OrganizationsBillingData", x => x.TalnevoRequestEntityId);
                    table.ForeignKey(
                        name: "FK_OrganizationsBillingData_Requests_TalnevoRequestEntityId",
                        column: x => x.TalnevoRequestEntityId,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Like Applicants, this table is keyed by the request id. The four Psp flags and
            // OrganizationType are required, so an insert must supply each of them, while the Nca
            // columns may stay null.
            migrationBuilder.CreateTable(
                name: "Psd2Data",
                columns: table => new
                {
                    TalnevoRequestEntityId = table.Column<int>(type: "INTEGER", nullable: false),
                    NcaCode = table.Column<string>(type: "TEXT", nullable: true),
                    NcaName = table.Column<string>(type: "TEXT", nullable: true),
                    OrganizationType = table.Column<int>(type: "INTEGER", nullable: false),
                    PspAi = table.Column<bool>(type: "INTEGER", nullable: false),
                    PspAs = table.Column<bool>(type: "INTEGER", nullable: false),
                    PspIc = table.Column<bool>(type: "INTEGER", nullable: false),
                    PspPi = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // A second Psd2Data row for the same request fails on this key.
                    table.PrimaryKey("PK_Psd2Data", x => x.TalnevoRequestEntityId);
                    table.ForeignKey(
                        name: "FK_Psd2Data_Requests_TalnevoRequestEntityId",
                        column: x => x.TalnevoRequestEntityId,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SlaveRequests repeats the key and algorithm columns of MasterRequests, but it has
            // its own autoincrement Id and a separate, indexed request column. A request may
            // therefore own many SlaveRequests rows but only one MasterRequests row.
            migrationBuilder.CreateTable(
                name: "SlaveRequests",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BillingType = table.Column<int>(type: "INTEGER", nullable: true),
                    CaRequestId = table.Column<string>(type: "TEXT", nullable: true),
                    CertificationPolicy = table.Column<string>(type: "TEXT", nullable: true),
                    KeyAlgorithmOid = table.Column<string>(type: "TEXT", nullable: true),
                    KeyLength = table.Column<int>(type: "INTEGER", nullable: false),
                    KeyType = table.Column<int>(type: "INTEGER", nullable: false),
                    Pkcs10 = table.Column<string>(type: "TEXT", nullable: true),
                    RequestSignatureAlgorithm = table.Column<string>(type: "TEXT", nullable: true),
                    TalnevoRequestEntityId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SlaveRequests", x => x.Id);
                    // Cascade removes every slave row of a request when the request is deleted.
                    table.ForeignKey(
                        name: "FK_SlaveRequests_Requests_TalnevoRequestEntityId",
                        column: x => x.TalnevoRequestEntityId,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Address rows hang off Applicants rather than Requests and are keyed by the
            // applicant's key. Each applicant therefore has at most one address, and the address
            // goes when the applicant goes.
            migrationBuilder.CreateTable(
                name: "ApplicantsAddresses",
                columns: table => new
                {
                    ApplicantEntityTalnevoRequestEntityId = table.Column<int>(type: "INTEGER", nullable: false),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    Country = table.Column<string>(type: "TEXT", nullable: true),
                    HouseNumber = table.Column<string>(type: "TEXT", nullable: true),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: true),
                    Street = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The key equals the applicant's key, which in turn equals the request id.
                    table.PrimaryKey("PK_ApplicantsAddresses", x => x.ApplicantEntityTalnevoRequestEntityId);
                    table.ForeignKey(
                        name: "FK_ApplicantsAddresses_Applicants_ApplicantEntityTalnevoRequestEntityId",
                        column: x => x.ApplicantEntityTalnevoRequestEntityId,
                        principalTable: "Applicants",
                        principalColumn: "TalnevoRequestEntityId",
                        onDelete: ReferentialAction.Cascade);
                });

            // This table has the same shape as ApplicantsAddresses but is linked to
            // OrganizationsBillingData. That gives a two-step cascade: deleting a request deletes
            // its billing row, which then deletes this address.
            migrationBuilder.CreateTable(
                name: "OrganizationsAddresses",
                columns: table => new
                {
                    OrganizationEntityTalnevoRequestEntityId = table.Column<int>(type: "INTEGER", nullable: false),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    Country = table.Column<string>(type: "TEXT", nullable: true),
                    HouseNumber = table.Column<string>(type: "TEXT", nullable: true),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: true),
                    Street = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrganizationsAddresses", x => x.OrganizationEntityTalnevoRequestEntityId);
                    table.ForeignKey(
                        name: "FK_OrganizationsAddresses_OrganizationsBillingData_OrganizationEntityTalnevoRequestEntityId",
                        column: x => x.OrganizationEntityTalnevoRequestEntityId,
                        principalTable: "OrganizationsBillingData",
                        principalColumn: "TalnevoRequestEntityId",
                        onDelete: ReferentialAction.Cascade);
                });

            // These indexes cover the non-key link columns. The key-based links need none, since a
            // primary key is already indexed.
            migrationBuilder.CreateIndex(
                name: "IX_AdditionalHardwares_TalnevoRequestEntityId",
                table: "AdditionalHardwares",
                column: "TalnevoRequestEntityId");

            // This index speeds finding the rows that name a given certificate through
            // SlaveThumbprint.
            migrationBuilder.CreateIndex(
                name: "IX_AuthCertificateHistory_SlaveThumbprint",
                table: "AuthCertificateHistory",
                column: "SlaveThumbprint");

            // This is a non-unique index on three columns in this order. It helps lookups by
            // Subject, by Subject and SerialNumber, or by all three, but not by SerialNumber
            // alone.
            migrationBuilder.CreateIndex(
                name: "IX_AuthCertificateHistory_Subject_SerialNumber_Thumbprint",
                table: "AuthCertificateHistory",
                columns: new[] { "Subject", "SerialNumber", "Thumbprint" });

            migrationBuilder.CreateIndex(
                name: "IX_SlaveRequests_TalnevoRequestEntityId",
                table: "SlaveRequests",
                column: "TalnevoRequestEntityId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes tables leaf first. The address tables go before Applicants and
            // OrganizationsBillingData, and Requests goes last once nothing references it. The
            // rows in every dropped table are lost.
            migrationBuilder.DropTable(
                name: "ActingOnBehalfPersons");

            migrationBuilder.DropTable(
                name: "AdditionalHardwares");

            migrationBuilder.DropTable(
                name: "ApplicantsAddresses");

            // AuthCertificateHistory references only itself, so its place in this order does not
            // matter.
            migrationBuilder.DropTable(
                name: "AuthCertificateHistory");

            migrationBuilder.DropTable(
                name: "MasterRequests");

            migrationBuilder.DropTable(
                name: "OrganizationsAddresses");

            migrationBuilder.DropTable(
                name: "Psd2Data");

            migrationBuilder.DropTable(
                name: "SlaveRequests");

            // Applicants can go only after ApplicantsAddresses, whose foreign key targets its key.
            migrationBuilder.DropTable(
                name: "Applicants");

            migrationBuilder.DropTable(
                name: "OrganizationsBillingData");

            // Requests is dropped last because every table dropped above that had a request link
            // pointed at it.
            migrationBuilder.DropTable(
                name: "Requests");
        }
    }
}
