/*
 * Adds a nullable text column to the Settings table, named by the PageNames.MediaSource constant,
 * and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ScannerWebRemoteControl.Migrations
{
    public partial class MediaSource : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows that already exist need no default and read back as null. Up and
            // Down share the constant, so changing it changes which column a rollback drops.
            migrationBuilder.AddColumn<string>(
                name: PageNames.MediaSource,
                table: "Settings",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: PageNames.MediaSource,
                table: "Settings");
        }
    }
}
