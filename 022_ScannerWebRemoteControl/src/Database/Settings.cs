/*
 * Holds the app's scanner and printer settings as one EF Core entity, with defaults for a fresh
 * row. Pinned settings are kept in the Pinned column as enum names joined by semicolons.
 * PinnedAsList converts between that text and a list, and AddPinning and RemovePinning edit the
 * list and write it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LanneVan;
using ScannerWebRemoteControl.ExtensionMethods;

namespace ScannerWebRemoteControl.Database
{
    public class Settings
    {
        [Key]
        public int SettingsID { get; set; } = 0;

        public int Version { get; set; } = 0;

        public string Language { get; set; } = "en-US";

        public string Preset { get; set; } = "B&W Photo";

        public bool IsPresetColor { get; set; } = false;

        public string InputSize { get; set; } = "Auto";

        public int Resolution { get; set; } = 300;

        public bool SoftHandling { get; set; } = false;

        public OriginalMoveType PositionAfterScan { get; set; } = OriginalMoveType.STRAIGHT;

        public string Printer { get; set; } = string.Empty;

        public bool IsPrinterColor { get; set; } = false;

        public string Quality { get; set; } = "Normal";

        public string MediaSource { get; set; } = "Roll 1";

        public string Media { get; set; } = "Coated Paper";

        public int Copies { get; set; } = 1;

        public bool PrintPreview { get; set; } = false;

        public bool CLC { get; set; } = false;

        public bool BiDirCom { get; set; } = false;

        /// <summary>
        /// The default text is "Printer;Quality;Media;Copies", because string.Join writes each enum
        /// value's name.
        /// </summary>
        public string Pinned { get; set; } = string.Join(";", new List<SettingType>() { SettingType.Printer, SettingType.Quality, SettingType.Media, SettingType.Copies });

        [NotMapped]
        public List<SettingType> PinnedAsList
        {
            // Each get builds a new list, so changes reach Pinned only when assigned back to
            // PinnedAsList. An empty string gives an empty list, and an unknown name makes
            // Enum.Parse throw.
            get => string.IsNullOrEmpty(Pinned)
                ? new List<SettingType>()
                : Pinned.Split(new char[] { ';' }).Select(x => (SettingType)Enum.Parse(typeof(SettingType), x)).ToList();
            set => Pinned = string.Join(";", value);
        }

        public bool RemovePinning(SettingType settingType)
        {
            var pinnedSettings = PinnedAsList;
            var removed = pinnedSettings.Remove(settingType);
            // Writing the list back rewrites Pinned, and removing the last pin leaves an empty
            // string.
            PinnedAsList = pinnedSettings;
            return removed;
        }

        public bool AddPinning(SettingType settingType)
        {
            var pinnedSettings = PinnedAsList;
            var isAlreadyPinned = pinnedSettings.Contains(settingType);
            if (isAlreadyPinned)
            {
                // A setting that is already pinned reports success without changing anything.
                return true;
            }

            // Pins are capped at four per group, with input-type and output-type settings counted
            // separately. With four input-type pins, another input-type setting returns false,
            // while an output-type setting can still be added.
            var inputSettingsCount = 0;
            var outputSettingsCount = 0;

            foreach (var setting in pinnedSettings)
            {
                if (setting.IsInputType())
                {
                    inputSettingsCount++;
                }
                else
                {
                    outputSettingsCount++;
                }
            }

            if (settingType.IsInputType())
            {
                if (inputSettingsCount == 4)
                {
                    return false;
                }
            }
            else
            {
                if (outputSettingsCount == 4)
                {
                    return false;
                }
            }

            pinnedSettings.Add(settingType);
            PinnedAsList = pinnedSettings;

            return true;
        }
    }
}
