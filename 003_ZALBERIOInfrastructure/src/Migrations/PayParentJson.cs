/*
 * Adds two nullable TEXT columns, PayParentIdFromRequest and PayParentJson, to the Requests table
 * when applied, and drops the same two columns when rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZALBERIO.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class PayParentJson : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are nullable, so existing Requests rows stay valid and hold null in
            // each new column.
            migrationBuilder.AddColumn<string>(
                name: "PayParentIdFromRequest",
                table: "Requests",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PayParentJson",
                table: "Requests",
                type: "TEXT",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them, so rolling back and
            // reapplying leaves them null.
            migrationBuilder.DropColumn(
                name: "PayParentIdFromRequest",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "PayParentJson",
                table: "Requests");
        }
    }
}
