using System.Windows.Forms;

namespace IxroRo
{
    public enum ExpandButtonState
    {
        /// <summary>
        /// Explicit values keep Expanded as the default of zero, with Collapsed as one.
        /// </summary>
        Expanded = 0,
        Collapsed = 1,
        /// <summary>
        /// Names an info label uses for the same two states: Simple shows the text (expanded),
        /// Extended shows only the button (collapsed).
        /// </summary>
        Simple = Expanded,
        Extended = Collapsed
    }
}
