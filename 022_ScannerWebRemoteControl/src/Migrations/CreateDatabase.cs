/*
 * Creates the Settings table, which holds one row per saved set of scan and print options, and
 * drops it again on rollback. Up and Down are exact inverses.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ScannerWebRemoteControl.Migrations
{
    public partial class CreateDatabase : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // String columns are nullable while int and bool columns are not, matching C#
            // reference and value types. SoftHandling is a bool stored as INTEGER because SQLite
            // has no boolean column type.
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    SettingsID = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Copies = table.Column<int>(type: "INTEGER", nullable: false),
                    InputSize = table.Column<string>(type: "TEXT", nullable: true),
                    Media = table.Column<string>(type: "TEXT", nullable: true),
                    Pinned = table.Column<string>(type: "TEXT", nullable: true),
                    PositionAfterScan = table.Column<int>(type: "INTEGER", nullable: false),
                    Preset = table.Column<string>(type: "TEXT", nullable: true),
                    Printer = table.Column<string>(type: "TEXT", nullable: true),
                    Quality = table.Column<string>(type: "TEXT", nullable: true),
                    Resolution = table.Column<int>(type: "INTEGER", nullable: false),
                    SoftHandling = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // SettingsID is the key, and the Sqlite:Autoincrement annotation above makes
                    // SQLite generate it on insert, as ValueGeneratedOnAdd in the model expects.
                    table.PrimaryKey("PK_Settings", x => x.SettingsID);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards every stored settings row along with the schema.
            migrationBuilder.DropTable(
                name: "Settings");
        }
    }
}
