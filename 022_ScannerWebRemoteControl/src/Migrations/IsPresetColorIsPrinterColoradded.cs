/*
 * Schema migration that adds the IsPresetColor and IsPrinterColor flag columns to Settings and
 * removes both on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace ScannerWebRemoteControl.Migrations
{
    public partial class IsPresetColorIsPrinterColoradded : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are non-nullable bool, so existing rows must be filled, and they
            // receive false.
            migrationBuilder.AddColumn<bool>(
                name: "IsPresetColor",
                table: "Settings",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsPrinterColor",
                table: "Settings",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback drops the two columns in the same order they were added.
            migrationBuilder.DropColumn(
                name: "IsPresetColor",
                table: "Settings");

            migrationBuilder.DropColumn(
                name: "IsPrinterColor",
                table: "Settings");
        }
    }
}
