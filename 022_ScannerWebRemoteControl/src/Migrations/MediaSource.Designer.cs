using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using ScannerWebRemoteControl.Database;

namespace ScannerWebRemoteControl.Migrations
{

    [DbContext(typeof(SettingsContext))]
    [Migration("20180405123800_MediaSource")]
    partial class MediaSource
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.1-rtm-125");

            modelBuilder.Entity("ScannerWebRemoteControl.Database.Settings", b =>
                {
                    b.Property<int>("SettingsID")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("Copies");

                    b.Property<string>("InputSize");

                    b.Property<string>("Media");

                    b.Property<string>(PageNames.MediaSource);

                    b.Property<string>("Pinned");

                    b.Property<int>("PositionAfterScan");

                    b.Property<string>("Preset");

                    b.Property<bool>(PageNames.PrintPreview);

                    b.Property<string>("Printer");

                    b.Property<string>("Quality");

                    b.Property<int>("Resolution");

                    b.Property<bool>("SoftHandling");

                    b.HasKey("SettingsID");

                    b.ToTable("Settings");
                });
#pragma warning restore 612, 618
        }
    }
}
