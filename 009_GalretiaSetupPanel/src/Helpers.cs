/*
 * Turns scanner sizes, scale percentages and folder plus file paths into display text, and copies
 * setting values into combo box menus, sliders and a palette property. Every member is a static
 * method with no shared state, so they can be called in any order. CompressedFileNameString
 * repeatedly measures text in the host control's font to shorten a path until it fits the
 * control's width. The FillMenuEntries overloads clear a menu, refill it, and then pick the
 * selected index by matching text. UpdateRanges copies a limited number's bounds, step and value
 * onto a slider.
 */
using IxroRo;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.ExtensionMethods;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Remoting;
using IxnoRel.Features;
using ComboBox = IxroRo.ComboBox;

namespace Galretia.SetupPanel
{
    public static class Helpers
    {
        /// <summary>
        /// returns a size string for scanner units (inch, mm or pixels) based on size and precision/unit
        /// </summary>
        /// <param name="size"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string SizeString(double size, unitType unit)
        {
            // Pixels use the culture's default decimal count, millimetres use one decimal, and
            // inches become a whole number. Any other unit value falls through to the empty
            // string.
            switch (unit)
            { 
                case unitType.pixels:
                    return string.Format("{0:F} {1}", size, unit.Text());
                case unitType.mm:
                    return string.Format("{0:F1} {1}", size, unit.Text());
                case unitType.inch:
                    // Convert.ToInt32 rounds half to even, so 2.5 shows as 2 and 3.5 shows as 4.
                    return string.Format("{0} {1}", Convert.ToInt32(size), unit.Text());
            }
            return "";
        }

        /// <summary>
        /// returns a size string for scanner sizes (inch, mm or pixels)
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="unit"></param> 
        /// <returns></returns>
        public static string SizeString(double width, double height, unitType unit)
        {
            // Uses the same per-unit precision as the single-value overload, applied to both
            // dimensions, for example "210.0 x 297.0" followed by the unit text for mm.
            switch (unit)
            {
                case unitType.pixels:
                    return string.Format("{0:F} x {1:F} {2}", width, height, unit.Text());
                case unitType.mm:
                    return string.Format("{0:F1} x {1:F1} {2}", width, height, unit.Text());
                case unitType.inch:
                    return string.Format("{0} x {1} {2}", Convert.ToInt32(width), Convert.ToInt32(height), unit.Text());
            }
            return "";
        }

        /// <summary>
        /// returns a percent string, without decimals when the value is close to a whole number
        /// </summary>
        public static string SizeString(double dScale)
        {
            // The test reduces to being less than 0.05 from the nearest whole number. For 99.97
            // the distance is 0.03, so F0 prints "100 %"; for 99.94 the distance is 0.06, so F1
            // prints "99.9 %".
            if (Math.Abs(dScale - Math.Round(dScale)) + 0.05 < 0.1)
                return string.Format("{0:F0} %", dScale);
            return string.Format("{0:F1} %", dScale);
        }

        /// <summary>
        /// compose a path string that fits to the available width
        /// </summary>
        public static string CompressedFileNameString(string folderOrg, string fileNameOrg, Control hostControl)
        {
            // Only a non-empty folder gets a trailing backslash, so an empty folder adds no
            // separator in front of the file name.
            if (folderOrg.Length > 0)
                if (folderOrg[folderOrg.Length - 1] != '\\')
                    folderOrg = folderOrg + "\\";

            // If any measurement or substring fails, the catch returns the uncompressed path.
            try
            {
               // file name width
                Size FileNameSize = TextRenderer.MeasureText(fileNameOrg, hostControl.Font);

                // folder width
                Size FolderSize = TextRenderer.MeasureText(folderOrg, hostControl.Font);

                // use complete width of folder
                if (hostControl.Bounds.Width > FolderSize.Width + FileNameSize.Width + 10)
                {
                    // A 10 pixel margin is reserved here and in every fitting loop below.
                    return folderOrg + fileNameOrg;
                }

                // RightPart starts as the whole folder and is only narrowed in the UNC case; in
                // the drive case it still begins with the drive.
                string RightPart = folderOrg;
                string LeftPart = string.Empty;

                string EndPart = "...";

                bool RootFound = false;

                // set left part
                if (folderOrg.IndexOf(":\\") == 1)
                {
                    // keep drive letter
                    LeftPart = folderOrg.Substring(0, 3) + EndPart;
                    RootFound = true;
                }

                // unc name
                else if (folderOrg.IndexOf("\\\\") == 0)
                {
                    // For "\\server\share\rest\" the first search finds the backslash after the
                    // server, and the second finds the one after the share.
                    int slashIndex = folderOrg.IndexOf("\\", 2);
                    if (slashIndex > 0)
                    {
                        slashIndex = folderOrg.IndexOf("\\", slashIndex + 1);
                        if (slashIndex > 0)
                        {
                            if (fileNameOrg.Length == 0)
                            {
                                // With no file name the whole folder becomes the head, which the
                                // second loop below shows from its start.
                                LeftPart = folderOrg;
                                RightPart = string.Empty;
                            }
                            else
                            {
                                // With a file name, LeftPart becomes "\\server\share\" and
                                // RightPart the remaining folders.
                                LeftPart = folderOrg.Substring(0, slashIndex + 1);
                                RightPart = folderOrg.Substring(slashIndex + 1);
                            }
                        }
                    }
                }

                // The width reserved for the prefix is either the drive prefix or just the
                // ellipsis.
                Size LeftSize;

                if (RootFound)
                {
                    LeftSize = TextRenderer.MeasureText(LeftPart, hostControl.Font);
                }
                else
                {
                    LeftSize = TextRenderer.MeasureText(EndPart, hostControl.Font);
                }

                string sResult = string.Empty;
                string sHead = string.Empty;

                // FileNameSize is reset to the width of the empty string, so it now tracks the
                // text built so far rather than the full file name.
                FileNameSize = TextRenderer.MeasureText(sResult, hostControl.Font);

                char[] chFileNameParts = fileNameOrg.ToCharArray();

                int charIndex = chFileNameParts.GetUpperBound(0);

                // Adds file name characters from the end until the width is used up or the name is
                // exhausted. The file name therefore keeps its tail, such as the extension.
                while (hostControl.Width > FileNameSize.Width + LeftSize.Width + 10 && charIndex >= 0)
                {
                    sResult = chFileNameParts[charIndex--].ToString() + sResult;

                    FileNameSize = TextRenderer.MeasureText(sResult, hostControl.Font);
                }

                // This runs only without a drive prefix. For a UNC path it keeps leading
                // characters of "\\server\share\" as sHead; for other paths LeftPart is empty and
                // nothing is added.
                if (!RootFound)
                {
                    char[] chLeftParts = LeftPart.ToCharArray();

                    charIndex = 0;
                    while (hostControl.Width > FileNameSize.Width + LeftSize.Width + 10 && charIndex <= chLeftParts.GetUpperBound(0))
                    {
                        sHead = sHead + chLeftParts[charIndex++].ToString();
                        FileNameSize = TextRenderer.MeasureText(sHead + sResult, hostControl.Font);
                    }
                }

                char[] chRightParts = RightPart.ToCharArray();

                charIndex = chRightParts.GetUpperBound(0);

                // Fills any remaining width with folder characters taken from the end, so the
                // nearest folders stay visible. For "C:\data\scans\" plus "page.tif" the result
                // can look like "C:\...scans\page.tif".
                while (hostControl.Width > FileNameSize.Width + LeftSize.Width + 10 && charIndex >= 0)
                {
                    sResult = chRightParts[charIndex--].ToString() + sResult;

                    FileNameSize = TextRenderer.MeasureText(sHead + sResult, hostControl.Font);
                }

                if (RootFound)
                {
                    sResult = LeftPart + sResult;
                }
                else
                {
                    // Without a drive prefix, the ellipsis always sits between the kept head and
                    // the kept tail, even when the head is empty.
                    sResult = sHead + EndPart + sResult;
                }

                return sResult;
            }
            catch (Exception)
            {
                return folderOrg + fileNameOrg;
            }
        }
      
        /// <summary>
        /// Updates the menu with the list of items
        /// and selects the entry that matches the selected value
        /// </summary>
        /// <param name="menu">the desired menu</param>
        /// <param name="entries">entries that update the menu</param>
        /// <param name="selected">value whose entry is selected</param>
        public static void FillMenuEntries(ComboBox menu, String[] entries, LimitedInt selected)
        {
            menu.MenuItemsClear();
            menu.MenuItemsAddRange(entries);
            // Selection compares the entries with the value's ToString text; List.IndexOf yields
            // -1 when no entry matches.
            string sEntry = selected.Value.ToString();            
            menu.SelectedIndex = entries.ToList().IndexOf(sEntry);
        }

        public static void FillMenuEntries(ComboBox menu, NotifyingStringMenu entries, bool? visible = null)
        { 
            // An explicit visible argument overrides the menu's own IsVisible flag; null keeps
            // that flag.
            menu.Visible = visible.HasValue ? visible.Value : entries.IsVisible;
            menu.Enabled = entries.IsEnabled;
            menu.MenuItemsClear();
            menu.MenuItemsAddRange(entries.Entries.ToArray());
            // The index is found by comparing entries with the control's Text after the refill,
            // and FindIndex gives -1 when nothing matches.
            menu.SelectedIndex = entries.Entries.FindIndex(x => x == menu.Text);
        }

        public static void FillMenuEntries<T>(ComboBox menu, NotifyingMenu<T> entries)
        {
            menu.Visible = entries.IsVisible;
            menu.Enabled = entries.IsEnabled;
            menu.MenuItemsClear();            
            // Each entry is a tuple whose Item2 is the text shown and used for matching.
            menu.MenuItemsAddRange(entries.Entries.Select(x => x.Item2).ToArray());
            menu.SelectedIndex = entries.Entries.FindIndex(x => x.Item2 == menu.Text);
        }

        /// <summary>
        /// Only replaces the items; Visible, Enabled and SelectedIndex are left as they were.
        /// </summary>
        public static void FillMenuEntries(ComboBox menu, List<String> entries)
        {
            menu.MenuItemsClear();
            menu.MenuItemsAddRange(entries.ToArray());
        }

        public static void FillMenuEntries(ComboBox menu, NotifyingMenu<ColorManagementType> data)
        {
            menu.Visible = data.IsVisible;
            menu.Enabled = data.IsEnabled;
            menu.MenuItemsClear();                       
                        
            foreach(var e in data.Entries)
            {
                // Items are added one at a time so that each can carry the RadioClickable style.
                menu.MenuItemsAdd(e.Item2, true, MenuItemStyle.RadioClickable, null);
            }
            
            menu.SelectedIndex = data.Entries.FindIndex(x => x.Item2 == menu.Text);
           
        }

        public static void UpdatePalette(this ManualNotifyingProperty<IndexedColorMap> indexColorMap, SimpleSetting<IndexedColorMap> settings)
        {
            // Copies the current setting value into the property in a single assignment.
            indexColorMap.Value = settings.Value;
        }

        public static void UpdateRanges(this SliderControl slider, LimitedDouble number)
        {
            // Both small and large steps take the same Increment. Value is assigned last, after
            // Minimum, Maximum and Reset are in place.
            slider.Minimum = number.Min;
            slider.Maximum = number.Max;
            slider.SmallChange = number.Increment;
            slider.LargeChange = number.Increment;
            slider.Reset = number.Default;
            slider.Value = number.Value;   
        }

        public static void UpdateRanges(this SliderControl slider, LimitedInt number)
        {
            slider.Minimum = number.Min;
            slider.Maximum = number.Max;
            slider.SmallChange = number.Increment;
            slider.LargeChange = number.Increment;
            slider.Reset = number.Default;
            slider.Value = number.Value;
        }

        public static Size GetPaperSize(PaperSizesEnums aSize)
        {
            // A0 and any value without its own case keep this 841 by 1189 default. A3, A3L and A0L
            // all return 1189 by 841.
            Size paperSize = new Size(841, 1189);

            switch (aSize)
            {
                //ISO-A3 
                case PaperSizesEnums.A3:
                    paperSize = new Size(1189, 841);
                    break;
                case PaperSizesEnums.A3L:
                    paperSize = new Size(1189, 841);
                    break;
                //ISO-A0
                case PaperSizesEnums.A0L:
                    paperSize = new Size(1189, 841);
                    break;
                //ISO-A4 
                case PaperSizesEnums.A4:
                    paperSize = new Size(210, 297);
                    break;
                case PaperSizesEnums.A4L:
                    paperSize = new Size(297, 210);
                    break;
                case PaperSizesEnums.A0:
                    break;
            }
            return paperSize;
        }
    }
}
