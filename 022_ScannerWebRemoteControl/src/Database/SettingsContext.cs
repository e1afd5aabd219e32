/*
 * EF Core context for the Settings table. Options passed to the constructor take effect;
 * otherwise, as with the parameterless constructor, OnConfiguring falls back to SQLite using
 * Defines.SqliteConn.
 */
using Microsoft.EntityFrameworkCore;

namespace ScannerWebRemoteControl.Database
{
    public class SettingsContext : DbContext
    {
        public DbSet<Settings> Settings { get; set; }

        public SettingsContext() : base() { }

        public SettingsContext(DbContextOptions options) : base(options)
        {
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (!optionsBuilder.IsConfigured)
            {
                optionsBuilder.UseSqlite(Defines.SqliteConn);
            }
        }
    }
}
