/*
 * Moves the nullable integer Validity column from Requests onto both MasterRequests and
 * SlaveRequests, carrying existing values across in Up; Down removes the new columns and recreates
 * the old one empty.
 */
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
            // Added as nullable so existing rows stay valid before the copy, and rows whose
            // subquery finds no matching request stay null.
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

            // Existing Validity values on Requests are copied into the new per-request columns of
            // the request's master and slave requests before the old column is dropped.
            migrationBuilder.Sql("UPDATE MasterRequests SET Validity = (SELECT Validity FROM Requests WHERE Requests.Id = MasterRequests.Id)");
            // Slave rows find their request through TalnevoRequestEntityId, whereas master rows
            // share their Id with the request.
            migrationBuilder.Sql("UPDATE SlaveRequests SET Validity = (SELECT Validity FROM Requests WHERE Requests.Id = SlaveRequests.TalnevoRequestEntityId)");

            // Dropped only after both updates run, since they read from this column.
            migrationBuilder.DropColumn(
                name: "Validity",
                table: "Requests");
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

            // No SQL copies values back, so this column comes back null in every row.
            migrationBuilder.AddColumn<int>(
                name: "Validity",
                table: "Requests",
                type: "INTEGER",
                nullable: true);
        }
    }
}
