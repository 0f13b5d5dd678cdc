/*
 * Adds a nullable TEXT column PayParentName to the Requests table on upgrade and drops it on
 * rollback, matching the model snapshot kept beside it.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZALBERIO.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class PayParentName : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Requests rows remain valid without needing a default value.
            migrationBuilder.AddColumn<string>(
                name: "PayParentName",
                table: "Requests",
                type: "TEXT",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any PayParentName values stored since the upgrade.
            migrationBuilder.DropColumn(
                name: "PayParentName",
                table: "Requests");
        }
    }
}
