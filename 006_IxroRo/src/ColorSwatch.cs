/*
 * Holds a colour with a selection flag and a corner-marking value, and can copy itself through
 * ICloneable.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class ColorSwatch : ICloneable
    {
        private Color color;
        private Markings marked;
        private bool selected;

        public ColorSwatch()
        {
        }

        public ColorSwatch(Color color)
        {
            this.color = color;
        }

        /// <summary>
        /// Copies all three properties into a new swatch; they are all value types, so the copy
        /// shares no state with the original.
        /// </summary>
        public object Clone()
        {
            return new ColorSwatch
            {
                Selected = this.Selected,
                Marked = this.Marked,
                Color = this.Color
            };
        }

        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        public Markings Marked
        {
            get { return this.marked; }
            set { this.marked = value; }
        }

        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; }
        }

        /// <summary>
        /// Values are powers of two, so corners can be combined bitwise; the default value 0 left
        /// by either constructor matches no named member.
        /// </summary>
        public enum Markings
        {
            NE = 1,
            NW = 2,
            SE = 4,
            SW = 8
        } ;
    }
}
