using System;
using System.Drawing;

namespace IxroRo
{
    /// <summary>
    /// Description of one drop-down list row. The list form builds a MenuItem control from it each
    /// time the list opens, so the adapter itself never needs a handle or a UI thread.
    /// </summary>
    public class MenuItemAdapter
    {
        public MenuItemAdapter(Color foreColor, string text, bool selectable = true, bool enabled = true,
            MenuItemStyle style = MenuItemStyle.TouchModeDependant, EventHandler click = null)
        {
            ForeColor = foreColor;
            Text = text;
            Selectable = selectable;
            Enabled = enabled;
            Style = style;
            Click = click;
        }

        public MenuItemAdapter(string text, bool selectable = true, bool enabled = true,
            MenuItemStyle style = MenuItemStyle.TouchModeDependant, EventHandler click = null)
            : this(Color.Black, text, selectable, enabled, style, click)
        {
        }

        public Color ForeColor { get; set; }

        public string Text { get; set; }

        public bool Selectable { get; set; }

        public bool Selected { get; set; }

        public bool Enabled { get; set; }

        public MenuItemStyle Style { get; set; }

        /// <summary>
        /// Raised by the drop-down button after the row was chosen.
        /// </summary>
        public EventHandler Click { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
