/*
 * Up reshapes the request schema. Detail tables keyed by the request id get their own
 * autoincrement Id plus a RequestId link, inline Address_ columns and a new Organizations table
 * replace the separate address and billing tables, and tables for attachments, hardware,
 * IdPDocuments, cache, settings and RaSettings are added. Steps follow dependency order: links and
 * indexes naming a changed column are dropped first, then columns are renamed and added, keys are
 * rebuilt, and new indexes and links come last. The new request links carry no onDelete action, so
 * request deletes no longer cascade. Down reverses each step in the opposite order.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZALBERIO.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class RequestEntitiesAndSettings : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each old cascade link names TalnevoRequestEntityId or MasterRequests.Id, which Up
            // renames or repurposes. The links are therefore dropped before any column or key
            // changes and are re-added under new names at the end.
            migrationBuilder.DropForeignKey(
                name: "FK_ActingOnBehalfPersons_Requests_TalnevoRequestEntityId",
                table: "ActingOnBehalfPersons");

            migrationBuilder.DropForeignKey(
                name: "FK_Applicants_Requests_TalnevoRequestEntityId",
                table: "Applicants");

            migrationBuilder.DropForeignKey(
                name: "FK_MasterRequests_Requests_Id",
                table: "MasterRequests");

            migrationBuilder.DropForeignKey(
                name: "FK_Psd2Data_Requests_TalnevoRequestEntityId",
                table: "Psd2Data");

            migrationBuilder.DropForeignKey(
                name: "FK_SlaveRequests_Requests_TalnevoRequestEntityId",
                table: "SlaveRequests");

            // These four tables are dropped with their rows. No step in Up copies those rows into
            // Hardware, the Address_ columns or Organizations, so existing data in them does not
            // carry over.
            migrationBuilder.DropTable(
                name: "AdditionalHardwares");

            // ApplicantsAddresses has to go before PK_Applicants is dropped below, because its
            // foreign key points at that key.
            migrationBuilder.DropTable(
                name: "ApplicantsAddresses");

            // OrganizationsAddresses is dropped before OrganizationsBillingData, the table its key
            // points at.
            migrationBuilder.DropTable(
                name: "OrganizationsAddresses");

            migrationBuilder.DropTable(
                name: "OrganizationsBillingData");

            // This index names TalnevoRequestEntityId, so it is dropped before the rename and
            // replaced by IX_SlaveRequests_RequestId further down.
            migrationBuilder.DropIndex(
                name: "IX_SlaveRequests_TalnevoRequestEntityId",
                table: "SlaveRequests");

            // The old primary keys of these three tables are the request column itself. They are
            // dropped so that column can be renamed and a new Id column can become the key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Psd2Data",
                table: "Psd2Data");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Applicants",
                table: "Applicants");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ActingOnBehalfPersons",
                table: "ActingOnBehalfPersons");

            // Renaming keeps each row's link value, so existing rows stay tied to the same request
            // under the new RequestId name.
            migrationBuilder.RenameColumn(
                name: "TalnevoRequestEntityId",
                table: "SlaveRequests",
                newName: "RequestId");

            migrationBuilder.RenameColumn(
                name: "TalnevoRequestEntityId",
                table: "Psd2Data",
                newName: "RequestId");

            migrationBuilder.RenameColumn(
                name: "TalnevoRequestEntityId",
                table: "Applicants",
                newName: "RequestId");

            migrationBuilder.RenameColumn(
                name: "TalnevoRequestEntityId",
                table: "ActingOnBehalfPersons",
                newName: "RequestId");

            // CaProcessState is added as a long, unlike the int columns, so it can hold values
            // beyond the 32-bit range; SQLite stores both as INTEGER.
            migrationBuilder.AddColumn<long>(
                name: "CaProcessState",
                table: "SlaveRequests",
                type: "INTEGER",
                nullable: true);

            // CallOpicaRequest_Message and the three Error_ columns are nullable TEXT, so rows
            // already in the table read as having no message and no error after this step.
            migrationBuilder.AddColumn<string>(
                name: "CallOpicaRequest_Message",
                table: "SlaveRequests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Error_ErrorCode",
                table: "SlaveRequests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Error_ErrorMessage",
                table: "SlaveRequests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Error_OpicaNote",
                table: "SlaveRequests",
                type: "TEXT",
                nullable: true);

            // IssuedCertificate is a nullable BLOB holding raw bytes, and it stays null for
            // existing rows.
            migrationBuilder.AddColumn<byte[]>(
                name: "IssuedCertificate",
                table: "SlaveRequests",
                type: "BLOB",
                nullable: true);

            // QscdAutoSpecified is required, so its default of false is the value every existing
            // row receives.
            migrationBuilder.AddColumn<bool>(
                name: "QscdAutoSpecified",
                table: "SlaveRequests",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<string>(
                name: "QscdDeviceId",
                table: "SlaveRequests",
                type: "TEXT",
                nullable: true);

            // QscdSpecification is a nullable int, while QscdDeviceId above is free text; both
            // start null for existing rows.
            migrationBuilder.AddColumn<int>(
                name: "QscdSpecification",
                table: "SlaveRequests",
                type: "INTEGER",
                nullable: true);

            // State is the other required addition, and 0 fills it for existing rows.
            // MasterRequests gets the same columns below with the same defaults.
            migrationBuilder.AddColumn<int>(
                name: "State",
                table: "SlaveRequests",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // Making CommonName nullable needs no default, since every existing value already
            // satisfies it. Down has to supply a default when it makes the column required again.
            migrationBuilder.AlterColumn<string>(
                name: "CommonName",
                table: "Requests",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            // ActualRequestMpsv also becomes nullable, so a request can leave the flag unset
            // instead of storing false.
            migrationBuilder.AlterColumn<bool>(
                name: "ActualRequestMpsv",
                table: "Requests",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(bool),
                oldType: "INTEGER");

            // Among the new Requests columns, only ActualState, ProformaInvoiceRequestCounter and
            // ShouldHaveProformaInvoice are required. They get 0, 0 and false for existing rows,
            // and the rest may be null.
            migrationBuilder.AddColumn<int>(
                name: "ActualState",
                table: "Requests",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DocumentationLanguageIsoTwoLetterCode",
                table: "Requests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "EmailVerifications",
                table: "Requests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProformaInvoicePrice",
                table: "Requests",
                type: "TEXT",
                nullable: true);

            // The counter is an unsigned 32-bit value stored in SQLite's signed 64-bit INTEGER,
            // which holds its whole range.
            migrationBuilder.AddColumn<uint>(
                name: "ProformaInvoiceRequestCounter",
                table: "Requests",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0u);

            // This DateTime is kept as TEXT because SQLite has no date type.
            migrationBuilder.AddColumn<DateTime>(
                name: "RenewalRequestAcceptanceTime",
                table: "Requests",
                type: "TEXT",
                nullable: true);

            // RenewingCertificateSerialNumber2 sits beside the existing
            // RenewingCertificateSerialNumber column and, like it, is nullable.
            migrationBuilder.AddColumn<string>(
                name: "RenewingCertificateSerialNumber2",
                table: "Requests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "ShouldHaveProformaInvoice",
                table: "Requests",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Psd2Data gets an autoincrement Id that becomes its key once PK_Psd2Data is re-added
            // on it. Applicants and ActingOnBehalfPersons follow the same pattern below.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "Psd2Data",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0)
                .Annotation("Sqlite:Autoincrement", true);

            // MasterRequests keeps its Id column, but SQLite now generates it, because the row is
            // tied to its request through the new RequestId column instead of sharing the
            // request's id.
            migrationBuilder.AlterColumn<int>(
                name: "Id",
                table: "MasterRequests",
                type: "INTEGER",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "INTEGER")
                .Annotation("Sqlite:Autoincrement", true);

            // MasterRequests receives the same ten columns added to SlaveRequests, with the same
            // types, nullability and defaults, plus RequestId.
            migrationBuilder.AddColumn<long>(
                name: "CaProcessState",
                table: "MasterRequests",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CallOpicaRequest_Message",
                table: "MasterRequests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Error_ErrorCode",
                table: "MasterRequests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Error_ErrorMessage",
                table: "MasterRequests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Error_OpicaNote",
                table: "MasterRequests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<byte[]>(
                name: "IssuedCertificate",
                table: "MasterRequests",
                type: "BLOB",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "QscdAutoSpecified",
                table: "MasterRequests",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<string>(
                name: "QscdDeviceId",
                table: "MasterRequests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "QscdSpecification",
                table: "MasterRequests",
                type: "INTEGER",
                nullable: true);

            // RequestId is required, and its unique index below allows one MasterRequests row per
            // request, just as sharing the key did before.
            migrationBuilder.AddColumn<int>(
                name: "RequestId",
                table: "MasterRequests",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "State",
                table: "MasterRequests",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // Applicants gets its own autoincrement Id for the new key, and the old request
            // column, now RequestId, stays as a plain link.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "Applicants",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0)
                .Annotation("Sqlite:Autoincrement", true);

            // These Address_ columns hold, inside Applicants, the same five fields that the
            // dropped ApplicantsAddresses table held in its own rows.
            migrationBuilder.AddColumn<string>(
                name: "Address_City",
                table: "Applicants",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address_Country",
                table: "Applicants",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address_HouseNumber",
                table: "Applicants",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address_PostalCode",
                table: "Applicants",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Address_Street",
                table: "Applicants",
                type: "TEXT",
                nullable: true);

            // Gender is a nullable int, so existing applicants have none set, while IdpVerified
            // below is required and starts as false.
            migrationBuilder.AddColumn<int>(
                name: "Gender",
                table: "Applicants",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IdpVerified",
                table: "Applicants",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // ActingOnBehalfPersons is re-keyed the same way as Psd2Data and Applicants.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "ActingOnBehalfPersons",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0)
                .Annotation("Sqlite:Autoincrement", true);

            // The three re-keyed tables get their primary key on the new Id. IdPDocuments is
            // created after this step because its foreign key targets Applicants.Id, which must be
            // a key by then.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Psd2Data",
                table: "Psd2Data",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Applicants",
                table: "Applicants",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ActingOnBehalfPersons",
                table: "ActingOnBehalfPersons",
                column: "Id");

            // A request can have many attachments, since RequestId is not unique here. Data and
            // the three flags are required, while SignedData may be null.
            migrationBuilder.CreateTable(
                name: "Attachments",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RequestId = table.Column<int>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Extension = table.Column<string>(type: "TEXT", nullable: false),
                    Data = table.Column<byte[]>(type: "BLOB", nullable: false),
                    Type = table.Column<int>(type: "INTEGER", nullable: false),
                    IsSigned = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsSeen = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsRequired = table.Column<bool>(type: "INTEGER", nullable: false),
                    SignedData = table.Column<byte[]>(type: "BLOB", nullable: true)
                },
                constraints: table =>
                {
                    // This link is declared inside CreateTable, so it exists from the start,
                    // unlike the links on renamed tables, which are added at the end.
                    table.PrimaryKey("PK_Attachments", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Attachments_Requests_RequestId",
                        column: x => x.RequestId,
                        principalTable: "Requests",
                        principalColumn: "Id");
                });

            // Cache has a string primary key, so a second entry under the same Id fails rather
            // than adding a row. ValidUntil may be null, and nothing links this table to another.
            migrationBuilder.CreateTable(
                name: "Cache",
                columns: table => new
                {
                    Id = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: true),
                    ValidUntil = table.Column<DateTime>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Cache", x => x.Id);
                });

            // GlobalSettings is a plain key/value table keyed by Key, so each setting name has at
            // most one row.
            migrationBuilder.CreateTable(
                name: "GlobalSettings",
                columns: table => new
                {
                    Key = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GlobalSettings", x => x.Key);
                });

            // Hardware takes the place of AdditionalHardwares with the link renamed to RequestId.
            // HwNumber is now required as well as Name.
            migrationBuilder.CreateTable(
                name: "Hardware",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    HwNumber = table.Column<string>(type: "TEXT", nullable: false),
                    RequestId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Hardware", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Hardware_Requests_RequestId",
                        column: x => x.RequestId,
                        principalTable: "Requests",
                        principalColumn: "Id");
                });

            // IdPDocuments hangs off Applicants rather than Requests, and the unique index on
            // ApplicantId below allows one row per applicant.
            migrationBuilder.CreateTable(
                name: "IdPDocuments",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ApplicantId = table.Column<int>(type: "INTEGER", nullable: false),
                    DocumentType = table.Column<int>(type: "INTEGER", nullable: true),
                    DocumentIssuer = table.Column<string>(type: "TEXT", nullable: true),
                    DocumentNumber = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The foreign key targets Applicants.Id, the key re-added above, not the
                    // request id.
                    table.PrimaryKey("PK_IdPDocuments", x => x.Id);
                    table.ForeignKey(
                        name: "FK_IdPDocuments_Applicants_ApplicantId",
                        column: x => x.ApplicantId,
                        principalTable: "Applicants",
                        principalColumn: "Id");
                });

            // Organizations holds in one row what OrganizationsBillingData and its address table
            // held in two, with the Address_ columns inline. Name, which was required before, may
            // now be null.
            migrationBuilder.CreateTable(
                name: "Organizations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RequestId = table.Column<int>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    CinNumber = table.Column<string>(type: "TEXT", nullable: true),
                    VatNumber = table.Column<string>(type: "TEXT", nullable: true),
                    Address_Street = table.Column<string>(type: "TEXT", nullable: true),
                    Address_HouseNumber = table.Column<string>(type: "TEXT", nullable: true),
                    Address_City = table.Column<string>(type: "TEXT", nullable: true),
                    Address_PostalCode = table.Column<string>(type: "TEXT", nullable: true),
                    Address_Country = table.Column<string>(type: "TEXT", nullable: true),
                    RegistrationCountry = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Organizations", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Organizations_Requests_RequestId",
                        column: x => x.RequestId,
                        principalTable: "Requests",
                        principalColumn: "Id");
                });

            // RaSettings is keyed by the required string OpraCertSn, with Location and RaCode
            // optional. Like Cache and GlobalSettings, it has no links.
            migrationBuilder.CreateTable(
                name: "RaSettings",
                columns: table => new
                {
                    OpraCertSn = table.Column<string>(type: "TEXT", nullable: false),
                    Location = table.Column<string>(type: "TEXT", nullable: true),
                    RaCode = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RaSettings", x => x.OpraCertSn);
                });

            // Indexes on RequestId are unique for Psd2Data, MasterRequests, Applicants,
            // ActingOnBehalfPersons and Organizations, which allow one row per request. They are
            // non-unique for SlaveRequests, Attachments and Hardware, which allow many rows per
            // request.
            migrationBuilder.CreateIndex(
                name: "IX_SlaveRequests_RequestId",
                table: "SlaveRequests",
                column: "RequestId");

            // Creating a unique index fails if existing rows already share a RequestId. Afterwards
            // it rejects any insert that would give a request a second row.
            migrationBuilder.CreateIndex(
                name: "IX_Psd2Data_RequestId",
                table: "Psd2Data",
                column: "RequestId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_MasterRequests_RequestId",
                table: "MasterRequests",
                column: "RequestId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Applicants_RequestId",
                table: "Applicants",
                column: "RequestId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_ActingOnBehalfPersons_RequestId",
                table: "ActingOnBehalfPersons",
                column: "RequestId",
                unique: true);

            // These non-unique indexes let lookups by RequestId avoid a table scan when a request
            // has many attachments or hardware rows.
            migrationBuilder.CreateIndex(
                name: "IX_Attachments_RequestId",
                table: "Attachments",
                column: "RequestId");

            migrationBuilder.CreateIndex(
                name: "IX_Hardware_RequestId",
                table: "Hardware",
                column: "RequestId");

            // A second IdPDocuments row for the same applicant fails on this index.
            migrationBuilder.CreateIndex(
                name: "IX_IdPDocuments_ApplicantId",
                table: "IdPDocuments",
                column: "ApplicantId",
                unique: true);

            // A request has at most one Organizations row, matching the one billing row per
            // request that OrganizationsBillingData allowed by its key.
            migrationBuilder.CreateIndex(
                name: "IX_Organizations_RequestId",
                table: "Organizations",
                column: "RequestId",
                unique: true);

            // These links come last because each names a RequestId column that exists only after
            // the renames and the MasterRequests add above.
            migrationBuilder.AddForeignKey(
                name: "FK_ActingOnBehalfPersons_Requests_RequestId",
                table: "ActingOnBehalfPersons",
                column: "RequestId",
                principalTable: "Requests",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Applicants_Requests_RequestId",
                table: "Applicants",
                column: "RequestId",
                principalTable: "Requests",
                principalColumn: "Id");

            // MasterRequests now links through RequestId instead of its own Id, so its Id no
            // longer has to match a request.
            migrationBuilder.AddForeignKey(
                name: "FK_MasterRequests_Requests_RequestId",
                table: "MasterRequests",
                column: "RequestId",
                principalTable: "Requests",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Psd2Data_Requests_RequestId",
                table: "Psd2Data",
                column: "RequestId",
                principalTable: "Requests",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_SlaveRequests_Requests_RequestId",
                table: "SlaveRequests",
                column: "RequestId",
                principalTable: "Requests",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down first drops the RequestId links so that the columns and keys they name can be
            // renamed or removed.
            migrationBuilder.DropForeignKey(
                name: "FK_ActingOnBehalfPersons_Requests_RequestId",
                table: "ActingOnBehalfPersons");

            migrationBuilder.DropForeignKey(
                name: "FK_Applicants_Requests_RequestId",
                table: "Applicants");

            migrationBuilder.DropForeignKey(
                name: "FK_MasterRequests_Requests_RequestId",
                table: "MasterRequests");

            migrationBuilder.DropForeignKey(
                name: "FK_Psd2Data_Requests_RequestId",
                table: "Psd2Data");

            migrationBuilder.DropForeignKey(
                name: "FK_SlaveRequests_Requests_RequestId",
                table: "SlaveRequests");

            // The tables Up created are dropped with all their rows. IdPDocuments goes here,
            // before PK_Applicants is dropped below, because its foreign key targets that key.
            migrationBuilder.DropTable(
                name: "Attachments");

            migrationBuilder.DropTable(
                name: "Cache");

            migrationBuilder.DropTable(
                name: "GlobalSettings");

            migrationBuilder.DropTable(
                name: "Hardware");

            migrationBuilder.DropTable(
                name: "IdPDocuments");

            migrationBuilder.DropTable(
                name: "Organizations");

            migrationBuilder.DropTable(
                name: "RaSettings");

            // The indexes on RequestId and the Id primary keys go before those columns are dropped
            // or renamed back.
            migrationBuilder.DropIndex(
                name: "IX_SlaveRequests_RequestId",
                table: "SlaveRequests");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Psd2Data",
                table: "Psd2Data");

            migrationBuilder.DropIndex(
                name: "IX_Psd2Data_RequestId",
                table: "Psd2Data");

            migrationBuilder.DropIndex(
                name: "IX_MasterRequests_RequestId",
                table: "MasterRequests");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Applicants",
                table: "Applicants");

            migrationBuilder.DropIndex(
                name: "IX_Applicants_RequestId",
                table: "Applicants");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ActingOnBehalfPersons",
                table: "ActingOnBehalfPersons");

            migrationBuilder.DropIndex(
                name: "IX_ActingOnBehalfPersons_RequestId",
                table: "ActingOnBehalfPersons");

            // Every column Up added is dropped, and any values stored in those columns are lost.
            migrationBuilder.DropColumn(
                name: "CaProcessState",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "CallOpicaRequest_Message",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "Error_ErrorCode",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "Error_ErrorMessage",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "Error_OpicaNote",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "IssuedCertificate",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "QscdAutoSpecified",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "QscdDeviceId",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "QscdSpecification",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "State",
                table: "SlaveRequests");

            // The Requests columns that Up added are removed here. CommonName and
            // ActualRequestMpsv are handled separately below because Up altered them rather than
            // adding them.
            migrationBuilder.DropColumn(
                name: "ActualState",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "DocumentationLanguageIsoTwoLetterCode",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "EmailVerifications",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "ProformaInvoicePrice",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "ProformaInvoiceRequestCounter",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "RenewalRequestAcceptanceTime",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "RenewingCertificateSerialNumber2",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "ShouldHaveProformaInvoice",
                table: "Requests");

            // The Id columns go only after their primary keys were dropped above.
            migrationBuilder.DropColumn(
                name: "Id",
                table: "Psd2Data");

            migrationBuilder.DropColumn(
                name: "CaProcessState",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "CallOpicaRequest_Message",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "Error_ErrorCode",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "Error_ErrorMessage",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "Error_OpicaNote",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "IssuedCertificate",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "QscdAutoSpecified",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "QscdDeviceId",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "QscdSpecification",
                table: "MasterRequests");

            // MasterRequests loses RequestId here. Its index was dropped above, and the link back
            // to Requests is rebuilt on Id at the end.
            migrationBuilder.DropColumn(
                name: "RequestId",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "State",
                table: "MasterRequests");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "Applicants");

            migrationBuilder.DropColumn(
                name: "Address_City",
                table: "Applicants");

            migrationBuilder.DropColumn(
                name: "Address_Country",
                table: "Applicants");

            migrationBuilder.DropColumn(
                name: "Address_HouseNumber",
                table: "Applicants");

            migrationBuilder.DropColumn(
                name: "Address_PostalCode",
                table: "Applicants");

            migrationBuilder.DropColumn(
                name: "Address_Street",
                table: "Applicants");

            migrationBuilder.DropColumn(
                name: "Gender",
                table: "Applicants");

            migrationBuilder.DropColumn(
                name: "IdpVerified",
                table: "Applicants");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "ActingOnBehalfPersons");

            // Renaming RequestId back keeps each row's link value under the old
            // TalnevoRequestEntityId name, which the primary keys and links re-added below expect.
            migrationBuilder.RenameColumn(
                name: "RequestId",
                table: "SlaveRequests",
                newName: "TalnevoRequestEntityId");

            migrationBuilder.RenameColumn(
                name: "RequestId",
                table: "Psd2Data",
                newName: "TalnevoRequestEntityId");

            migrationBuilder.RenameColumn(
                name: "RequestId",
                table: "Applicants",
                newName: "TalnevoRequestEntityId");

            migrationBuilder.RenameColumn(
                name: "RequestId",
                table: "ActingOnBehalfPersons",
                newName: "TalnevoRequestEntityId");

            // Turning these columns back to required is why each now gives a defaultValue, which
            // the nullable change in Up did not need.
            migrationBuilder.AlterColumn<string>(
                name: "CommonName",
                table: "Requests",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            migrationBuilder.AlterColumn<bool>(
                name: "ActualRequestMpsv",
                table: "Requests",
                type: "INTEGER",
                nullable: false,
                defaultValue: false,
                oldClrType: typeof(bool),
                oldType: "INTEGER",
                oldNullable: true);

            // OldAnnotation removes autoincrement from MasterRequests.Id, so the id must again be
            // supplied and must match a request through the link re-added at the end.
            migrationBuilder.AlterColumn<int>(
                name: "Id",
                table: "MasterRequests",
                type: "INTEGER",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "INTEGER")
                .OldAnnotation("Sqlite:Autoincrement", true);

            // The old keys return on TalnevoRequestEntityId, so each of these tables again allows
            // one row per request by key rather than by unique index.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Psd2Data",
                table: "Psd2Data",
                column: "TalnevoRequestEntityId");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Applicants",
                table: "Applicants",
                column: "TalnevoRequestEntityId");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ActingOnBehalfPersons",
                table: "ActingOnBehalfPersons",
                column: "TalnevoRequestEntityId");

            // The dropped tables come back empty, since no step copies rows from Hardware,
            // Organizations or the Address_ columns back into them.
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
                    // AdditionalHardwares is back with its cascade link and nullable HwNumber.
                    table.PrimaryKey("PK_AdditionalHardwares", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AdditionalHardwares_Requests_TalnevoRequestEntityId",
                        column: x => x.TalnevoRequestEntityId,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // ApplicantsAddresses can be created here because PK_Applicants is back on
            // TalnevoRequestEntityId, the column its foreign key targets.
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
                    table.PrimaryKey("PK_ApplicantsAddresses", x => x.ApplicantEntityTalnevoRequestEntityId);
                    table.ForeignKey(
                        name: "FK_ApplicantsAddresses_Applicants_ApplicantEntityTalnevoRequestEntityId",
                        column: x => x.ApplicantEntityTalnevoRequestEntityId,
                        principalTable: "Applicants",
                        principalColumn: "TalnevoRequestEntityId",
                        onDelete: ReferentialAction.Cascade);
                });

            // OrganizationsBillingData comes before OrganizationsAddresses, whose key points at
            // it.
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
                    // OrganizationsBillingData is keyed by the request id again, so there is one
                    // row per request, and it is removed with the request.
                    table.PrimaryKey("PK_OrganizationsBillingData", x => x.TalnevoRequestEntityId);
                    table.ForeignKey(
                        name: "FK_OrganizationsBillingData_Requests_TalnevoRequestEntityId",
                        column: x => x.TalnevoRequestEntityId,
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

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

            // This index covers the renamed SlaveRequests column and replaces
            // IX_SlaveRequests_RequestId, dropped above.
            migrationBuilder.CreateIndex(
                name: "IX_SlaveRequests_TalnevoRequestEntityId",
                table: "SlaveRequests",
                column: "TalnevoRequestEntityId");

            // The link column of AdditionalHardwares needs its own index because it is not the
            // key.
            migrationBuilder.CreateIndex(
                name: "IX_AdditionalHardwares_TalnevoRequestEntityId",
                table: "AdditionalHardwares",
                column: "TalnevoRequestEntityId");

            // The old links are restored with cascade delete, so deleting a request again removes
            // its rows in these tables.
            migrationBuilder.AddForeignKey(
                name: "FK_ActingOnBehalfPersons_Requests_TalnevoRequestEntityId",
                table: "ActingOnBehalfPersons",
                column: "TalnevoRequestEntityId",
                principalTable: "Requests",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Applicants_Requests_TalnevoRequestEntityId",
                table: "Applicants",
                column: "TalnevoRequestEntityId",
                principalTable: "Requests",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // MasterRequests links by Id again, so its key once more has to equal a request id.
            migrationBuilder.AddForeignKey(
                name: "FK_MasterRequests_Requests_Id",
                table: "MasterRequests",
                column: "Id",
                principalTable: "Requests",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Psd2Data_Requests_TalnevoRequestEntityId",
                table: "Psd2Data",
                column: "TalnevoRequestEntityId",
                principalTable: "Requests",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // SlaveRequests again allows many rows per request, each removed together with the
            // request.
            migrationBuilder.AddForeignKey(
                name: "FK_SlaveRequests_Requests_TalnevoRequestEntityId",
                table: "SlaveRequests",
                column: "TalnevoRequestEntityId",
                principalTable: "Requests",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
