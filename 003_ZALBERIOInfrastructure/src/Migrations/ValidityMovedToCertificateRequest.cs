using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ZALBERIO.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class ValidityMovedToCertificateRequest : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing Validity values on Requests are dropped here, not copied into the new
            // per-request columns, so requests migrated by this step carry no validity.
            migrationBuilder.DropColumn(
                name: "Validity",
                table: "Requests");

            // Nullable, so rows already present take null without needing a default value.
            migrationBuilder.AddColumn<int>(
                name: "Validity",
                table: "SlaveRequests",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "Validity",
                table: "MasterRequests",
                type: "INTEGER",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Validity",
                table: "SlaveRequests");

            migrationBuilder.DropColumn(
                name: "Validity",
                table: "MasterRequests");

            // Re-added empty; the per-request values dropped above are not copied back.
            migrationBuilder.AddColumn<int>(
                name: "Validity",
                table: "Requests",
                type: "INTEGER",
                nullable: true);
        }
    }
}
