/*
 * Entity Framework Core migration whose Up adds a nullable TEXT column MandateId to Requests and
 * whose Down drops it.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ZALBERIO.Infrastructure.Migrations
{
    /// <inheritdoc />
    public partial class MandateId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no value.
            migrationBuilder.AddColumn<string>(
                name: "MandateId",
                table: "Requests",
                type: "TEXT",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any MandateId values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "MandateId",
                table: "Requests");
        }
    }
}
