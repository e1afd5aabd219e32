/*
 * Adds the non-null PrintPreview flag to the Settings table and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ScannerWebRemoteControl.Migrations
{
    public partial class PrintPreview_Introduced : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills the new NOT NULL column for rows that already exist,
            // which adding such a column to a populated table requires. The bool is stored as
            // INTEGER as in SQLite.
            migrationBuilder.AddColumn<bool>(
                name: "PrintPreview",
                table: "Settings",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "PrintPreview",
                table: "Settings");
        }
    }
}
