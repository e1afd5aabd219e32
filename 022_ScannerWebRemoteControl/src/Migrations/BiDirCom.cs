/*
 * Schema migration that adds a nullable BiDirCom column to the Settings table and drops it on
 * rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace ScannerWebRemoteControl.Migrations
{
    public partial class BiDirCom : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column's store type is BOOL, and existing rows get false as their default.
            migrationBuilder.AddColumn<string>(
                name: "BiDirCom",
                table: "Settings",
                type: "BOOL",
                nullable: true,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "BiDirCom",
                table: "Settings");
        }
    }
}
