/*
 * Schema migration that adds a nullable Language text column to Settings and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace ScannerWebRemoteControl.Migrations
{
    public partial class Language : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive en-US as their value when the column is added.
            migrationBuilder.AddColumn<string>(
                name: "Language",
                table: "Settings",
                nullable: true,
                defaultValue: "en-US");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Language",
                table: "Settings");
        }
    }
}
