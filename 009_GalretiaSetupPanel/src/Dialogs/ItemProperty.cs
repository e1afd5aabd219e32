/*
 * A value type pairing a display kind, a caption and a browse node, with an icon image derived
 * from the kind. Icon is looked up from Type each time it is read, so changing Type changes the
 * icon at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galretia.SetupPanel;

namespace Galretia.SetupPanel.Dialogs
{
    public struct ItemProperty
    {
        /// <summary>
        /// Home is zero and the rest are powers of two, but Icon only matches single values
        /// exactly.
        /// </summary>
        public enum ItemType
        {
            Home = 0,
            Usb = 1,
            Disc = 2,
            Network = 4,
            Pc = 8,
            Folder = 16,
            Document = 32,
        }

        public ItemType Type { get; set; }
        public string Text { get; set; }
        public TELSALIA.Logic.IO.FileSystem.Browse.BrowseNode Node { get; set; }

        /// <summary>
        /// Chaining to this() zero-fills every field first, which a struct constructor needs before
        /// setting auto-implemented properties.
        /// </summary>
        public ItemProperty(ItemType type, string text, TELSALIA.Logic.IO.FileSystem.Browse.BrowseNode node)
            : this()
        {
            Type = type;
            Text = text;
            Node = node;
        }

        public Image Icon
        {
            get
            {
                switch (Type)
                {
                    case ItemType.Home: return Properties.Resources.Checked_ico;
                    case ItemType.Usb: return Properties.Resources.USB_ico;
                    case ItemType.Disc: return Properties.Resources.HD_ico;
                    case ItemType.Network: return Properties.Resources.Network_ico;
                    case ItemType.Pc: return Properties.Resources.PC_ico;
                    case ItemType.Folder: return Properties.Resources.Folder_ico;
                    case ItemType.Document: return Properties.Resources.File_ico;
                    // Any value with no case gets the same image as Home, for example a combined
                    // (ItemType)3 (Usb | Disc).
                    default: return Properties.Resources.Checked_ico;
                }
            }
        }
    }
}
